
/*
 * Plain settings for awarding points per purchase: two switches, DinheiroPonto and
 * DinheiroPontoComDobro, and four decimal values paired with them. There is no table mapping and
 * no JSON names.
 */
namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class ConfiguracoesParaPontuarPorCompraPostgreSql
    {
        public bool DinheiroPonto { get; set; }
        public bool DinheiroPontoComDobro { get; set; }
        public decimal ValorReal { get; set; }
        public decimal ValorPonto { get; set; }
        public decimal ValorRealAcimaComDobro { get; set; }
        public decimal ValorPontoAcimaComDobro { get; set; }
    }
}
