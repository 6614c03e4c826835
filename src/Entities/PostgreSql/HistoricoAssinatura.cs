/*
 * Records one subscription history row for a parent member: the invoice, plan, status, renewal
 * dates and a suspended flag. It inherits its shared columns from BasePostgreSql, including the
 * Limit that PreencherLimit sets.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;


namespace LordaVio.Shared.Domain.Entities.PostgreSql
{   
    public class HistoricoAssinatura : BasePostgreSql
    {
        public Guid MembroPaiId { get; set; }
        public string LojaId { get; set; }
        public string AssinaturaId { get; set; }
        public string Aplicativo { get; set; }
        public string FaturaId { get; set; }
        public DateTime? DataFatura { get; set; }
        public DateTime DataAssinatura { get; set; }
        public string PlanoId { get; set; }
        public string Status { get; set; }
        public string Link { get; set; }
        public string Total { get; set; }
        public bool Suspensa { get; set; }
        public string Plano { get; set; }
        public DateTime DataRenovacao { get; set; }

        /// <summary>
        /// Reads Limit from the given object, not from this instance, and clamps it. Zero and
        /// values above 100 both become 100, so 250 gives 100, 0 gives 100 and 40 stays 40.
        /// </summary>
        public void PreencherLimit(HistoricoAssinatura obj) => Limit = obj.Limit > 100 || obj.Limit == 0 ? 100 : obj.Limit;
    }
}
