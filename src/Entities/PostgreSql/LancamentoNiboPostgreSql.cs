/*
 * Maps the public.lancamentonibo table and fills its Chave by encrypting the Nibo and Iugu ids
 * together with the current year and month, with a fee id added in the fee variant.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lancamentonibo", Schema = "public")]
    public class LancamentoNiboPostgreSql : BasePostgreSql
    {
        public string IdIugu { get; set; }
        public string IdNibo { get; set; }
        public string IdTaxa { get; set; }
        public string Chave { get; set; }
        public int Baixa { get; set; }

        /// <summary>
        /// Both ids are required. The plain text is "yyyy-MM:IdNibo:IdIugu" using local time, so
        /// ids N1 and I1 give the current year-month followed by ":N1:I1", and the same pair yields
        /// a different key in another month. Values are read from obj, but Chave is set on this
        /// instance.
        /// </summary>
        public void PreencherChave(LancamentoNiboPostgreSql obj, IDictionary<string, string> localizers)
        {
            if (string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.IdIugu)) throw new Exception(localizers["msginformeidfatura"]);
            Chave = Util.EncryptOne($"{DateTime.Now:yyyy-MM}:{obj.IdNibo}:{obj.IdIugu}");
        }
        /// <summary>
        /// Same rule as PreencherChave with IdTaxa appended after a colon; IdTaxa is not checked,
        /// and a null value interpolates as empty, which leaves a trailing colon.
        /// </summary>
        public void PreencherChaveTaxa(LancamentoNiboPostgreSql obj, IDictionary<string, string> localizers)
        {
            if (string.IsNullOrWhiteSpace(obj.IdNibo) || string.IsNullOrWhiteSpace(obj.IdIugu)) throw new Exception(localizers["msginformeidfatura"]);
            Chave = Util.EncryptOne($"{DateTime.Now:yyyy-MM}:{obj.IdNibo}:{obj.IdIugu}:{obj.IdTaxa}");
        }
    }
}
