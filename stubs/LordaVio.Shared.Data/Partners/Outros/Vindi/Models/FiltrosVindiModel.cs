// Stand-in for the client of Vindi's API (no Vindi server here): the filters of the list and fetch requests.
namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>Id and code to look for (none when 0 or empty), and the page asked for; Vindi's first page and page size.</summary>
    public abstract class BaseFiltroVindiModel
    {
        protected BaseFiltroVindiModel()
        {
            Page = 1;
            PerPage = 25;
        }

        public string Code { get; set; }
        public long Id { get; set; }
        public int Page { get; set; }
        public int PerPage { get; set; }
    }

    public class FiltroClienteVindiModel : BaseFiltroVindiModel
    {
    }

    public class FiltroDescontoVindiModel : BaseFiltroVindiModel
    {
    }

    public class FiltroPlanoVindiModel : BaseFiltroVindiModel
    {
    }

    public class FiltroProdutoVindiModel : BaseFiltroVindiModel
    {
    }

    public class FiltroAssinaturaVindiModel : BaseFiltroVindiModel
    {
        public long? CustomerId { get; set; }
    }

    public class FiltroFaturaVindiModel : BaseFiltroVindiModel
    {
        public long CustomerId { get; set; }
        public long SubscriptionId { get; set; }
    }

    public class FiltroNotaFiscalVindiModel : BaseFiltroVindiModel
    {
        public long? CustomerId { get; set; }
        public long? BillId { get; set; }
    }

    public class FiltroPerfilDePagamentoVindiModel : BaseFiltroVindiModel
    {
        public long CustomerId { get; set; }
    }

    public class FiltroTransacaoVindiModel : BaseFiltroVindiModel
    {
        public long? CustomerId { get; set; }
        public long? AuthorizationId { get; set; }
    }
}
