/*
 * Represents a pending dispatch row mapped to public.disparotemporario. PreencherChave derives
 * Chave from the dispatch type, store and document, so the same combination always yields the same
 * key. No property has a JsonProperty attribute, so JSON uses the Portuguese property names.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("disparotemporario", Schema = "public")]
    public class DisparoTemporarioPostgreSql : BasePostgreSql
    {
        public int Tipo { get; set; }

        public string Template { get; set; }

        public string Chave { get; set; }

        public string Documento { get; set; }

        public Guid MembroPaiId { get; set; }

        public bool Enviado { get; set; }

        public long Ordem { get; set; }

        /// <summary>
        /// Builds a dictionary of type, storeId and the document after Util.ToReplaceCpfCnpj,
        /// serializes it to JSON, and hashes that text with Util.GetMd5Hash into Chave. Only Chave
        /// is written: Tipo, MembroPaiId and Documento keep their values and must be set
        /// separately. Reassigning documento changes only the local parameter.
        /// </summary>
        public void PreencherChave(string documento, Guid membroPaiId, int tipo)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var objChave = new Dictionary<string, string>(0);
            objChave.Add("type", tipo.ToString());
            objChave.Add("storeId", membroPaiId.ToString());
            objChave.Add("document", documento);

            Chave = Util.GetMd5Hash(JsonConvert.SerializeObject(objChave));
        }
    }
}
