/*
 * Manages a store's subscriptions on the billing side: creating one from a plan code plus extra
 * plan codes, swapping its plan, adding or removing extra products, cancelling, reactivating,
 * cancelling bills, and building a paged history of subscriptions, bills and invoices. Every
 * operation resolves the subscription through Listar, which fills the filter's code and maps it to
 * the billing-side filter, and most operations then throw a localized error when nothing comes
 * back. ObterPlanos merges a base plan list with the plans found for each code in model.PlanIds.
 * That merged list decides which products are attached to the subscription and which are charged
 * on separate one-off bills. Paged reads of items, bills and invoices request page after page
 * until one comes back empty, and Adicionar ends by writing the store's financial record through
 * the repository.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    /// <summary>
    /// Error messages thrown here are localized strings looked up by key from _localizers, which
    /// comes from BaseService.
    /// </summary>
    public class VindiAssinaturaService : BaseService, IVindiAssinaturaService
    {
        private readonly IVindiClienteService _vindiClienteService;
        private readonly IVindiPlanoService _vindiPlanoService;
        private readonly PlanoVindiService _planoVindiService;
        private readonly NotaFiscalService _notaFiscalService;
        /// <summary>
        /// Handles the subscription-side calls: listing, creating, cancelling, reactivating,
        /// adding, updating or removing items, reading periods, adding or removing usages, and
        /// generating bills.
        /// </summary>
        private readonly AssinaturaVindiService _assinaturaVindiService;
        /// <summary>
        /// Lists and cancels bills and creates one-off bills.
        /// </summary>
        private readonly FaturaVindiService _faturaVindiService;
        private readonly ProdutoVindiService _produtoVindiService;
        /// <summary>
        /// Stores the per-store financial record that is written after a subscription is created.
        /// </summary>
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;
        
        /// <summary>
        /// Dependencies arrive by injection and are stored as given, without null checks.
        /// </summary>
        public VindiAssinaturaService(IVindiClienteService vindiClienteService
            , PlanoVindiService planoVindiService
            , ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository
            , AssinaturaVindiService assinaturaVindiService
            , FaturaVindiService faturaVindiService
            , ProdutoVindiService produtoVindiService
            , IVindiPlanoService vindiPlanoService
            , NotaFiscalService notaFiscalService
            )
        {
            _vindiClienteService = vindiClienteService;
            _planoVindiService = planoVindiService;
            _faturaVindiService = faturaVindiService;
            _assinaturaVindiService = assinaturaVindiService;
            _produtoVindiService = produtoVindiService;
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
            _vindiPlanoService = vindiPlanoService;
            _notaFiscalService = notaFiscalService;
        }

        /// <summary>
        /// Replaces the subscription's plan, and the order of steps matters. Active items and
        /// non-canceled bills are captured first, because cancelling changes them. After the
        /// subscription and those bills are cancelled, the subscription is listed again so the
        /// later steps see its state after the cancel. Then the old items are set inactive and the
        /// period usages are cleared. The new products are added, a usage marking the change is
        /// recorded, a bill is generated, and the extra plans are billed on their own.
        /// </summary>
        public void Atualizar(AssinaturaAddVindiViewModel model)
        {
            var assinatura = Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            // Turns an empty subscription list into the localized "no subscription found" error.
            if (!assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["nenhumassinaturaencontrada"]);
            }
            // This snapshot holds the bills of the first subscription's customer that are not
            // canceled. It is taken before Cancelar runs.
            ObterFaturas(assinatura, out List<BillResultadoFaturaVindiModel> bills);
            ObterItemsAssinatura(assinatura, out List<ProductItemItemsAssinaturaModel> assinaturaModels);
            // The already-listed subscription is passed in, so Cancelar does not query again. It
            // cancels only the first subscription.
            Cancelar(model, assinatura);
            // Each bill's cancellation error is swallowed, so a bill that can't be cancelled does
            // not stop the plan change.
            CancelarFaturas(bills);
            // Reativar calls the service only when no listed subscription has the status "active".
            // It therefore needs the status read after the cancel, not the earlier one, which may
            // still say active.
            assinatura = Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Reativar(model, assinatura);
            // Uses the item snapshot taken before the cancel. The items that were active before
            // the change are the ones set inactive, and the current period's usages are removed.
            InativarItems(assinatura, assinaturaModels);

            // This lookup for model.PlanId also becomes the base list that ObterPlanos extends
            // with the model.PlanIds plans.
            var planosInativados = _vindiPlanoService.Listar(new FiltroPlanoViewModel() { Code = model.PlanId });
            Util.IsNullWithException(planosInativados, _localizers, _localizers["nenhumplano"]);
            Util.IsNullWithException(planosInativados.Plans, _localizers, _localizers["nenhumplano"]);
            // planoPrincal is simply the first plan returned, while produtoPrincipal must match
            // model.PlanId exactly. The first supplies the product for the change usage; the
            // second decides which plans GerarFaturaAvulsa leaves out.
            var planoPrincal = planosInativados.Plans.FirstOrDefault();
            Util.IsNullWithException(planoPrincal, _localizers, _localizers["nenhumplano"]);
            var produtoPrincipal = planosInativados.Plans.FirstOrDefault(x => x.Code == model.PlanId);
            Util.IsNullWithException(produtoPrincipal, _localizers, _localizers["lbnenhumproduto"]);
            ObterPlanos(model, planosInativados, out List<PlanPlanoVindiModel> planos);
            // At least one plan item in the merged list must carry a product, otherwise a
            // localized "no product" error is thrown.
            if (!planos.Any(x => x.PlanItems.Any(y => y.Product != null)))
            {
                throw new Exception(_localizers["lbnenhumproduto"]);
            }

            foreach (var item in assinatura.Subscriptions)
            {
                // Items are attached to the first listed subscription's Id. If the same plan code
                // appears both as PlanId and in PlanIds, its products are added twice.
                PopularItemsAssinatura(assinatura, planos);

                // Records one usage of quantity 1 on the current period, dated with
                // Util.DataHoraBrasilia as dd/MM/yyyy. InativarItems already ran, so this usage is
                // not removed.
                _assinaturaVindiService.AdicionarRegistro(new RegistroPeriodoModel()
                {
                    PeriodId = item.CurrentPeriod.Id,
                    ProductItemId = null,
                    Description = $"ATUALIZAÇÃO DE PLANO EM: {Util.DataHoraBrasilia.ToString("dd/MM/yyyy")}",
                    ProductId = planoPrincal.PlanItems.FirstOrDefault().Product.Id,
                    Quantity = 1
                });

                // Runs after the new items and the usage are in place on the period.
                _assinaturaVindiService.GerarFatura(item.CurrentPeriod.Id);

                // Products of plans whose code differs from produtoPrincipal's are charged on a
                // separate one-off bill.
                GerarFaturaAvulsa(item, produtoPrincipal, planos);
            }

        }

        /// <summary>
        /// Tries to cancel each bill in turn. An exception from one cancellation is caught and
        /// ignored, so the remaining bills are still tried.
        /// </summary>
        private void CancelarFaturas(List<BillResultadoFaturaVindiModel> bills)
        {
            foreach (var item in bills)
            {
                try
                {
                    _faturaVindiService.Cancelar(item.Id);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Adds one item for every plan item across all the given plans, with quantity 1 and Cycles
        /// null. Each item goes to the first subscription's Id. Product.Id is read directly, so
        /// every plan item passed here needs a product.
        /// </summary>
        private void PopularItemsAssinatura(AssinaturaVindiModel assinatura, List<PlanPlanoVindiModel> planos)
        {
            foreach (var itemPrincipal in planos)
            {
                foreach (var itemPlano in itemPrincipal.PlanItems)
                {
                    _assinaturaVindiService.AdicionarItem(new ItemsAssinaturaAddVindiModel()
                    {
                        ProductId = itemPlano.Product.Id,
                        SubscriptionId = (long)assinatura.Subscriptions.FirstOrDefault().Id,
                        Cycles = null,
                        Quantity = 1L
                    });
                }
            }
        }

        /// <summary>
        /// Removes subscription items whose product belongs to a plan whose code is in
        /// model.PlanIds. ObterPlanos gets an empty base, so the merged list holds only those plans
        /// and the Where filters again on the same codes.
        /// </summary>
        public void RemoverProdutosExtras(AssinaturaAddVindiViewModel model)
        {
            var assinatura = Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            if (!assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["nenhumassinaturaencontrada"]);
            }

            ObterPlanos(model, new PlanoVindiModel(), out List<PlanPlanoVindiModel> planos);
            // Only active items are fetched, so inactive items are never removed.
            ObterItemsAssinatura(assinatura, out List<ProductItemItemsAssinaturaModel> assinaturas);
            model.PlanIds = model.PlanIds ?? new List<string>(0);
            foreach (var item in planos.Where(x => model.PlanIds.Any(y => y == x.Code)))
            {
                foreach (var itemP in item.PlanItems)
                {
                    // Example: if plan X has products 10 and 11, and the subscription has two
                    // active items with product 10 and one with product 11, all three item Ids are
                    // removed.
                    foreach (var itemA in assinaturas.Where(x => x.Product.Id == itemP.Product.Id))
                    {
                        _assinaturaVindiService.RemoverItem((long)itemA.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the products of every plan in model.PlanIds to the first subscription. It then
        /// charges all of them on one one-off bill to that subscription's customer and payment
        /// method, each line priced at the product's pricing-schema price.
        /// </summary>
        public void AdicionarProdutosExtras(AssinaturaAddVindiViewModel model)
        {
            var assinatura = Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            if (!assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["nenhumassinaturaencontrada"]);
            }

            var item = assinatura.Subscriptions.FirstOrDefault();

            // The base is empty, so only the PlanIds plans are added and billed. With no PlanIds,
            // nothing is added and BillItems is still null when FaturaAvulca is called.
            ObterPlanos(model, new PlanoVindiModel(), out List<PlanPlanoVindiModel> planos);

            PopularItemsAssinatura(assinatura, planos);

            var model_vindia = new FaturaAvulsaFaturaVindiModel() { CustomerId = item.Customer.Id, PaymentMethodCode = item.PaymentMethod.Code };

            foreach (var itemP in planos)
            {
                foreach (var itemPlano in itemP.PlanItems)
                {
                    // BillItems is created when the first line is added.
                    model_vindia.BillItems = model_vindia.BillItems ?? new List<BillItemAvulsaFaturaVindiModel>(0);
                    model_vindia.BillItems.Add(new BillItemAvulsaFaturaVindiModel()
                    {
                        ProductId = (long)itemPlano.Product.Id,
                        Amount = itemPlano.Product.PricingSchema.Price,
                    });
                }
            }
            _faturaVindiService.FaturaAvulca(model_vindia);
        }

        /// <summary>
        /// Bills the extra plans only when the merged list holds more than one plan. Example:
        /// [main, A, B] gives one bill with A's and B's products, and [main] gives no bill. If the
        /// list is [main, main], the call is made with BillItems null.
        /// </summary>
        private void GerarFaturaAvulsa(SubscriptionAssinaturaVindiModel item, PlanPlanoVindiModel produtoPrincipal, List<PlanPlanoVindiModel> planos)
        {
            if (planos.Count > 1)
            {
                var model_vindia = new FaturaAvulsaFaturaVindiModel() { CustomerId = item.Customer.Id, PaymentMethodCode = item.PaymentMethod.Code };

                foreach (var itemP in planos.Where(x => x.Code != produtoPrincipal.Code))
                {
                    foreach (var itemPlano in itemP.PlanItems)
                    {
                        model_vindia.BillItems = model_vindia.BillItems ?? new List<BillItemAvulsaFaturaVindiModel>(0);
                        model_vindia.BillItems.Add(new BillItemAvulsaFaturaVindiModel()
                        {
                            ProductId = (long)itemPlano.Product.Id,
                            Amount = itemPlano.Product.PricingSchema.Price,
                        });
                    }
                }
                _faturaVindiService.FaturaAvulca(model_vindia);
            }
        }

        /// <summary>
        /// Reads the first subscription's items from page 1 until a page is null or empty, keeping
        /// only items with the status "active". A page holding only inactive items does not end the
        /// loop, because the stop test looks at the unfiltered page.
        /// </summary>
        private void ObterItemsAssinatura(AssinaturaVindiModel assinatura, out List<ProductItemItemsAssinaturaModel> assinaturas)
        {
            int page = 1;
            var assinaturaModels = new List<ProductItemItemsAssinaturaModel>(0);

            while (true)
            {
                var filtro = new FiltroAssinaturaVindiModel() { Page = page, Id = (long)assinatura.Subscriptions.FirstOrDefault().Id };
                var items = _assinaturaVindiService.ListarItems(filtro);
                page++;
                if (items == null || !items.ProductItems.Any())
                {
                    break;
                }
                assinaturaModels.AddRange(items.ProductItems.Where(x => x.Status.Equals("active")));
            }
            assinaturas = assinaturaModels;
        }

        /// <summary>
        /// Collects every bill of the first subscription's customer across all pages, not only this
        /// subscription's bills, and drops those with the status "canceled".
        /// </summary>
        private void ObterFaturas(AssinaturaVindiModel assinatura, out List<BillResultadoFaturaVindiModel> bills)
        {
            List<BillResultadoFaturaVindiModel> billsVindi = new List<BillResultadoFaturaVindiModel>(0);
            int pageFatura = 1;
            while (true)
            {
                var filtroFatura = new FiltroFaturaVindiModel() { Page = pageFatura, CustomerId = (long)assinatura.Subscriptions.FirstOrDefault().Customer.Id };
                var faturas = _faturaVindiService.Listar(filtroFatura);
                pageFatura++;
                if (faturas == null || !faturas.Bills.Any())
                {
                    break;
                }
                billsVindi.AddRange(faturas.Bills.Where(x => x.Status != "canceled"));
            }
            bills = billsVindi;
        }

        /// <summary>
        /// Starts from a new list copied from plano.Plans by ToList, so AddRange leaves the input
        /// untouched. It then appends the plans found for each code in model.PlanIds and skips
        /// codes that return none. A null model.PlanIds is replaced with an empty list on the
        /// caller's model. Example: base [P1] with PlanIds ["A","B"], where B matches nothing,
        /// gives [P1, plans of A].
        /// </summary>
        private void ObterPlanos(AssinaturaAddVindiViewModel model, PlanoVindiModel plano, out List<PlanPlanoVindiModel> planos)
        {
            planos = plano.Plans == null ? new List<PlanPlanoVindiModel>(0) : plano.Plans.ToList();
            model.PlanIds = model.PlanIds ?? new List<string>(0);
            foreach (var item in model.PlanIds)
            {
                var items = _vindiPlanoService.Listar(new FiltroPlanoViewModel() { Code = item });
                if (items != null && items.Plans.Any())
                {
                    planos.AddRange(items.Plans);
                }
            }
        }

        /// <summary>
        /// For each listed subscription, sets every active item in the snapshot to "inactive" and
        /// removes every usage on that subscription's current period.
        /// </summary>
        private void InativarItems(AssinaturaVindiModel assinatura, List<ProductItemItemsAssinaturaModel> assinaturaModels)
        {
            foreach (var item in assinatura.Subscriptions)
            {
                foreach (var itemA in assinaturaModels)
                {
                    if (itemA.Status.Equals("active"))
                    {
                        _assinaturaVindiService.Atualizar(new ProdutoItemsAssinaturaAddVindiModel()
                        {
                            Status = "inactive",
                            Id = (long)itemA.Id,
                        });
                    }
                }
                // The period is read fresh from the service, so it holds the usages present at
                // this moment.
                var periodos = _assinaturaVindiService.ObterPeriodo(item.CurrentPeriod.Id);
                foreach (var itemP in periodos.Period.Usages)
                {
                    _assinaturaVindiService.RemoverRegistro(itemP.Id);
                }
            }
        }

        /// <summary>
        /// Lists the subscription when none is passed in. It reactivates the first subscription
        /// only if none has the status "active", so calling it on an active subscription does
        /// nothing.
        /// </summary>
        public void Reativar(AssinaturaAddVindiViewModel model, AssinaturaVindiModel assinatura = null)
        {
            assinatura = assinatura ?? Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            if (!assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["nenhumassinaturaencontrada"]);
            }

            if(!assinatura.Subscriptions.Any(x => x.Status.Equals("active")))
            {
                _assinaturaVindiService.Reativar((long)assinatura.Subscriptions.FirstOrDefault().Id);
            }
        }

        /// <summary>
        /// Lists the subscription when none is passed in, then cancels only the first one, even
        /// when several match the filter. The second argument, true, is passed straight to the
        /// service.
        /// </summary>
        public void Cancelar(AssinaturaAddVindiViewModel model, AssinaturaVindiModel assinatura = null)
        {
            assinatura = assinatura ?? Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            if (!assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["nenhumassinaturaencontrada"]);
            }

            _assinaturaVindiService.Cancelar((long)assinatura.Subscriptions.FirstOrDefault().Id, true);
        }

        /// <summary>
        /// Cancels every bill returned by a single listing filtered by the first subscription's Id,
        /// with no paging. Unlike CancelarFaturas, a failed cancellation is not caught and stops
        /// the rest.
        /// </summary>
        public void CancelarFatura(AssinaturaAddVindiViewModel model, AssinaturaVindiModel assinatura)
        {
            assinatura = assinatura ?? Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            Util.IsNullWithException(assinatura.Subscriptions, _localizers, _localizers["nenhumassinaturaencontrada"]);

            var faturas = _faturaVindiService.Listar(new FiltroFaturaVindiModel() { SubscriptionId = (long)assinatura.Subscriptions.FirstOrDefault().Id });
            foreach (var item in faturas.Bills)
            {
                _faturaVindiService.Cancelar(item.Id);
            }
        }

        /// <summary>
        /// Creates a subscription. It checks that the plan fits the app, fills the code on the
        /// model, and refuses if a subscription with that code already exists. It then finds the
        /// customer by store id, builds items from the plans, creates the subscription and writes
        /// the store record.
        /// </summary>
        public void Adicionar(AssinaturaAddVindiViewModel model)
        {
            var planos = _vindiPlanoService.Listar(new FiltroPlanoViewModel() { Code = model.PlanId });
            Util.IsNullWithException(planos, _localizers, _localizers["nenhumplano"]);
            Util.IsNullWithException(planos.Plans, _localizers, _localizers["nenhumplano"]);
            // Picks the plan whose code equals model.PlanId. Its Id drives both the app check and
            // the new subscription's PlanId.
            var plano = planos.Plans.FirstOrDefault(x => x.Code == model.PlanId);
            IsValid(model.AppId, plano.Id.ToString());

            // The code is filled on the model before the duplicate lookup, which filters by
            // model.Code.
            model.PreencherCodigo();
            var assinatura = Listar(new FiltroAssinaturaViewModel() { Code = model.Code, AppId = model.AppId, StoreId = model.StoreId });
            if (assinatura != null && assinatura.Subscriptions != null && assinatura.Subscriptions.Any())
            {
                throw new Exception(_localizers["lbassinaturajacriada"]);
            }

            // The customer is looked up by a code equal to the store id's string form, and the
            // first customer returned is used.
            var cliente = _vindiClienteService.Listar(new FiltroClienteViewModel() { Code = $"{model.StoreId}" });
            Util.IsNullWithException(cliente, _localizers, _localizers["nenhumalojaencontrada"]);
            var item = cliente.Customers.FirstOrDefault();


            // The base is the whole list returned for model.PlanId, not only the matched plan, so
            // every plan in that list contributes items.
            ObterPlanos(model, planos, out List<PlanPlanoVindiModel> ps);
            if (!ps.Any(x => x.PlanItems.Any(y => y.Product != null)))
            {
                throw new Exception(_localizers["lbnenhumproduto"]);
            }

            var model_vindia = new AssinaturaAddVindiModel()
            {
                CustomerId = item.Id,
                PaymentMethodCode = model.PaymentMethodCode,
                PlanId = plano.Id,
                Code = model.Code,
                ProductItems = new List<ProductItemAssinaturaAddVindiModel>(0),
            };

            foreach (var itemP in ps)
            {
                // Each plan item becomes one product item that sets only ProductId.
                model_vindia.ProductItems.AddRange(itemP.PlanItems.Select(itemPlano => new ProductItemAssinaturaAddVindiModel()
                {
                    ProductId = (long)itemPlano.Product.Id
                }));
            }

            var assinaturas = _assinaturaVindiService.Adicionar(model_vindia);
            // The store record is written only after the subscription has been created on the
            // billing side. If that write fails, the subscription already exists there.
            AtualizarLoja(model, assinaturas, item, plano);
        }

        /// <summary>
        /// Fills the filter's code, converts the filter with Preencher, and returns the raw result.
        /// Callers do their own empty checks.
        /// </summary>
        public AssinaturaVindiModel Listar(FiltroAssinaturaViewModel filtro)
        {
            filtro.PreencherCodigo();
            filtro.Preencher(filtro, out FiltroAssinaturaVindiModel filtroModel);
            return _assinaturaVindiService.Listar(filtroModel);
        }

        /// <summary>
        /// Builds a store's history for one app. It reads subscriptions page by page from the given
        /// page, then each subscription's bills page by page, then every invoice page of each bill,
        /// and each loop stops at its first empty page. A subscription's entry is added to the
        /// result once per non-empty bill page, and a subscription with no bills is not added.
        /// </summary>
        public IEnumerable<HistoricoAsssinaturaVindiViewModel> ListarHistorico(Guid memnbroPaiId, int appId, int page = 1)
        {
            var assinaturaHistorico = new List<HistoricoAsssinaturaVindiViewModel>(0);

            while (true)
            {
                // StoreId takes the parent member id, and AppId is cast from the int.
                var filtroAssinatura = new FiltroAssinaturaViewModel() { Page = page, AppId = (SettingsEnum.App)appId, StoreId = memnbroPaiId };
                var assinaturas = Listar(filtroAssinatura);

                if (!assinaturas.Subscriptions.Any())
                {
                    break;
                }

                foreach (var assinatura in assinaturas.Subscriptions)
                {
                    var historico = new HistoricoAsssinaturaVindiViewModel()
                    {
                        Subscription = assinatura,
                    };

                    var pageBill = 1;
                    while (true)
                    {
                        // Bills here are filtered by subscription id, not by customer as in
                        // ObterFaturas.
                        var filtroBill = new FiltroFaturaVindiModel() { Page = pageBill, SubscriptionId = assinatura.Id };
                        var bills = _faturaVindiService.Listar(filtroBill);

                        if (!bills.Bills.Any())
                        {
                            break;
                        }

                        foreach (var bill in bills.Bills)
                        {
                            var historicoBill = new BillHistoricoAsssinaturaVindiViewModel() { Bill = bill };

                            var pageInvoice = 1;
                            while (true)
                            {
                                var filtroInvoice = new FiltroNotaFiscalViewModel() { Page = pageInvoice, BillId = bill.Id };
                                var notasFiscais = ListarNotasFiscais(filtroInvoice);

                                if (!notasFiscais.Invoices.Any())
                                {
                                    break;
                                }

                                foreach (var invoice in notasFiscais.Invoices)
                                {
                                    historicoBill.Invoice.Add(invoice);
                                }
                                pageInvoice++;
                            }

                            historico.Bills.Add(historicoBill);
                        }


                        pageBill++;
                        assinaturaHistorico.Add(historico);
                    }
                }

                page++;
            }
            return assinaturaHistorico.AsEnumerable();
        }

        /// <summary>
        /// Converts the view filter into the invoice filter and queries the invoice service.
        /// </summary>
        private NotaFiscalVindiModel ListarNotasFiscais(FiltroNotaFiscalViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroNotaFiscalVindiModel model);
            return _notaFiscalService.Listar(model);
        }

        /// <summary>
        /// Loads the store's financial record by store and app. When none is found, a new record is
        /// created and filled from the model, the created subscription, the customer and the plan.
        /// In both cases the app, subscription id, customer id, payment method and account manager
        /// are then overwritten before the record is passed to the repository's Adicionar.
        /// </summary>
        private void AtualizarLoja(AssinaturaAddVindiViewModel model, AssinaturaResultadoVindiModel assinatura, CustomerClienteVindiModel clienteVindiModel, PlanPlanoVindiModel plan)
        {
            var dadosFinanceiros = _lojaDadosFinanceiroRepository.Obter(new LojaDadosFinanceiroPostgreSql() { MembroPaiId = model.StoreId, Aplicativo = model.AppId });

            if (Util.IsNull(dadosFinanceiros))
            {
                dadosFinanceiros = dadosFinanceiros ?? new LojaDadosFinanceiroPostgreSql();
                dadosFinanceiros.Preencher(model, assinatura, clienteVindiModel, plan);
            }

            dadosFinanceiros.Aplicativo = model.AppId;
            dadosFinanceiros.AssinaturaId = assinatura.Subscription.Id.ToString();
            // AssinaturaLojaId stores the customer Id of the created subscription.
            dadosFinanceiros.AssinaturaLojaId = assinatura.Subscription.Customer.Id.ToString();
            dadosFinanceiros.TipoPagamento = model.PaymentMethodCode;
            dadosFinanceiros.ResponsavelAlteracao = model.AccountManager;

            _lojaDadosFinanceiroRepository.Adicionar(dadosFinanceiros);
        }

        /// <summary>
        /// Checks the plan id against the app. Autoatendimento rejects plans for which
        /// IsBufunfaPlan or IsGiraLeadPlan is true. Bufunfa requires IsBufunfaPlan, and
        /// GiraCaptacao requires IsGiraLeadPlan. Any other app value passes without a check.
        /// </summary>
        private void IsValid(SettingsEnum.App appId, string planId)
        {
            if (appId == SettingsEnum.App.Autoatendimento)
            {
                if (_vindiPlanoService.IsBufunfaPlan(planId) || _vindiPlanoService.IsGiraLeadPlan(planId))
                {
                    throw new Exception(_localizers["lbplanoerrado"]);
                }
            }

            if (appId == SettingsEnum.App.Bufunfa)
            {
                if (!_vindiPlanoService.IsBufunfaPlan(planId))
                {
                    throw new Exception(_localizers["lbplanoerrado"]);
                }
            }

            if (appId == SettingsEnum.App.GiraCaptacao)
            {
                if (!_vindiPlanoService.IsGiraLeadPlan(planId))
                {
                    throw new Exception(_localizers["lbplanoerrado"]);
                }
            }
        }
    }
}
