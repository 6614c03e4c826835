// Stand-in for the client of Vindi's API (no Vindi server here): subscriptions, their product items and period usages, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class AssinaturaVindiService
    {
        private readonly string _apiKey;

        public AssinaturaVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>An active subscription of the customer to the plan, billing its products: its first bill is pending.</summary>
        public AssinaturaResultadoVindiModel Adicionar(AssinaturaAddVindiModel model)
        {
            var plano = VindiStore.Listar<PlanPlanoVindiModel>(_apiKey, "plans").First(x => x.Id == model.PlanId);
            var assinatura = VindiStore.Adicionar(_apiKey, "subscriptions", new SubscriptionAssinaturaVindiModel
            {
                Id = PartnerStore.NextId(),
                Code = model.Code,
                Status = "active",
                Customer = VindiStore.Cliente(_apiKey, model.CustomerId),
                Plan = new ReferenciaVindiModel { Id = plano.Id, Code = plano.Code, Name = plano.Name },
                PaymentMethod = VindiStore.MetodoDePagamento(model.PaymentMethodCode),
                CurrentPeriod = new PeriodVindiModel { Id = PartnerStore.NextId(), Usages = new List<UsagePeriodoVindiModel>() },
                ProductItems = model.ProductItems.Select(x => NovoItem(x.ProductId, 1, null)).ToList()
            });

            // The first bill is made at once, whatever the plan's billing trigger type and day,
            // which Vindi follows. Each item costs its price times its quantity here, whatever its
            // pricing schema type and with no discount taken off.
            Faturar(assinatura, assinatura.ProductItems.Select(x => VindiStore.ItemDeFatura(x.Product, x.Quantity, x.Product.PricingSchema.Price * x.Quantity)).ToList());
            return new AssinaturaResultadoVindiModel { Subscription = assinatura };
        }

        /// <summary>Subscriptions with the filter's id, code and customer (when given), one page of them.</summary>
        public AssinaturaVindiModel Listar(FiltroAssinaturaVindiModel filtro)
        {
            var assinaturas = Assinaturas().Where(x => filtro.CustomerId == null || x.Customer.Id == filtro.CustomerId);
            return new AssinaturaVindiModel { Subscriptions = VindiStore.Filtrar(assinaturas, filtro, x => x.Id, x => x.Code) };
        }

        public void Cancelar(long id, bool cancelarFaturasPendentes)
        {
            var assinatura = Assinatura(id);
            assinatura.Status = "canceled";
            if (cancelarFaturasPendentes)
            {
                foreach (var fatura in VindiStore.Listar<BillResultadoFaturaVindiModel>(_apiKey, "bills")
                    .Where(x => x.Status == "pending" && x.Subscription != null && x.Subscription.Id == id))
                {
                    VindiStore.CancelarFatura(fatura);
                }
            }
        }

        public void Reativar(long id)
        {
            Assinatura(id).Status = "active";
        }

        /// <summary>A page of the product items of the subscription whose id the filter gives.</summary>
        public ItemsAssinaturaVindiModel ListarItems(FiltroAssinaturaVindiModel filtro)
        {
            return new ItemsAssinaturaVindiModel { ProductItems = PartnerStore.Page(Assinatura(filtro.Id).ProductItems, filtro.Page, filtro.PerPage) };
        }

        public void AdicionarItem(ItemsAssinaturaAddVindiModel model)
        {
            Assinatura(model.SubscriptionId).ProductItems.Add(NovoItem(model.ProductId, model.Quantity, model.Cycles));
        }

        public void Atualizar(ProdutoItemsAssinaturaAddVindiModel model)
        {
            Assinaturas().SelectMany(x => x.ProductItems).First(x => x.Id == model.Id).Status = model.Status;
        }

        public void RemoverItem(long id)
        {
            Assinaturas().First(x => x.ProductItems.Any(i => i.Id == id)).ProductItems.RemoveAll(x => x.Id == id);
        }

        public void AdicionarRegistro(RegistroPeriodoModel model)
        {
            Periodo(model.PeriodId).Usages.Add(new UsagePeriodoVindiModel
            {
                Id = PartnerStore.NextId(),
                PeriodId = model.PeriodId,
                ProductItemId = model.ProductItemId,
                ProductId = model.ProductId,
                Description = model.Description,
                Quantity = model.Quantity
            });
        }

        public void RemoverRegistro(long id)
        {
            Assinaturas().Select(x => x.CurrentPeriod).First(x => x.Usages.Any(u => u.Id == id)).Usages.RemoveAll(x => x.Id == id);
        }

        /// <summary>The period as it is now (a copy: removing its usages afterwards doesn't change it).</summary>
        public PeriodoVindiModel ObterPeriodo(long id)
        {
            var periodo = Periodo(id);
            return new PeriodoVindiModel { Period = new PeriodVindiModel { Id = periodo.Id, Usages = periodo.Usages.ToList() } };
        }

        /// <summary>A pending bill of the usages recorded on the period, each for its product's price; none when there is none.</summary>
        public void GerarFatura(long periodId)
        {
            var assinatura = Assinaturas().First(x => x.CurrentPeriod.Id == periodId);
            var itens = assinatura.CurrentPeriod.Usages.Select(x =>
            {
                var produto = x.ProductId.HasValue ? VindiStore.Produto(_apiKey, x.ProductId.Value) : assinatura.ProductItems.First(i => i.Id == x.ProductItemId).Product;
                return VindiStore.ItemDeFatura(produto, x.Quantity, produto.PricingSchema.Price * x.Quantity);
            }).ToList();

            if (itens.Any())
            {
                Faturar(assinatura, itens);
            }
        }

        private void Faturar(SubscriptionAssinaturaVindiModel assinatura, List<BillItemFaturaVindiModel> itens)
        {
            VindiStore.NovaFatura(_apiKey, assinatura.Customer.Id, new ReferenciaVindiModel { Id = assinatura.Id, Code = assinatura.Code }, assinatura.PaymentMethod.Code, itens);
        }

        private ProductItemItemsAssinaturaModel NovoItem(long productId, long quantidade, int? ciclos)
        {
            return new ProductItemItemsAssinaturaModel
            {
                Id = PartnerStore.NextId(),
                Status = "active",
                Quantity = quantidade,
                Cycles = ciclos,
                Product = VindiStore.Produto(_apiKey, productId)
            };
        }

        private List<SubscriptionAssinaturaVindiModel> Assinaturas()
        {
            return VindiStore.Listar<SubscriptionAssinaturaVindiModel>(_apiKey, "subscriptions");
        }

        private SubscriptionAssinaturaVindiModel Assinatura(long id)
        {
            return Assinaturas().First(x => x.Id == id);
        }

        private PeriodVindiModel Periodo(long id)
        {
            return Assinaturas().Select(x => x.CurrentPeriod).First(x => x.Id == id);
        }
    }
}
