/*
 * Row of public.integracoes holding one int counter per integration platform, seventeen in all.
 * There are no JSON attributes, so the property names serialize unchanged.
 */
namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("integracoes", Schema = "public")]
    public class TotalIntegracoesPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Ints default to 0, so a platform with no value set reads as zero.
        /// </summary>
        public int TotalBetalabs { get; set; }
        public int TotalVtex { get; set; }
        public int TotalDooca { get; set; }
        public int TotalNuvem { get; set; }
        public int TotalTrayCorp { get; set; }
        public int TotalJet { get; set; }
        public int TotalLojaIntegrada { get; set; }
        public int TotalTrayCommerce { get; set; }
        public int TotalEcossys { get; set; }
        public int TotalWBuy { get; set; }
        public int TotalBling { get; set; }
        public int TotalMagento { get; set; }
        public int TotalWooCommerce { get; set; }
        public int TotalVhsys { get; set; }
        public int TotalTiny { get; set; }
        public int TotalBW { get; set; }
        public int TotalIrroba { get; set; }
    }
}
