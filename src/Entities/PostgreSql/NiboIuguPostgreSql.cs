/*
 * Maps the public.niboiugu table, which links an Iugu id, a Nibo id and a CNPJ, with a Chave
 * derived from all three.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("niboiugu", Schema = "public")]
    public class NiboIuguPostgreSql : BasePostgreSql
    {
        public string IdNibo { get; set; }
        public string IdIugu { get; set; }
        public string Cnpj { get; set; }
        public string Chave { get; set; }

        /// <summary>
        /// All three values are required. They are joined with no separator in Iugu, Nibo, CNPJ
        /// order before EncryptTwo, and the key is set on this instance although the inputs come
        /// from obj.
        /// </summary>
        public void PreencherChave(NiboIuguPostgreSql obj, IDictionary<string, string> localizers)
        {
            if (string.IsNullOrWhiteSpace(obj.IdIugu) || string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.Cnpj)) throw new Exception(localizers["msginformedadoscpfcnpj"]);
            Chave = Util.EncryptTwo($"{obj.IdIugu}{obj.IdNibo}{obj.Cnpj}");
        }
    }
}
