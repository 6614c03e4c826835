// Stand-in for the client of Agendor's API (no Agendor server here): the account's metrics, as registered in PartnerStore (kind "metrics").
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class MetricaService : ListaAgendorService<DatumMetricaModel>
    {
        public MetricaService() : base("metrics")
        {
        }
    }
}
