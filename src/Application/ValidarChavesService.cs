/*
 * Checks whether credentials for each supported e-commerce or ERP platform work, and returns a
 * ValidarChavesViewModel. The simple platforms only call the partner service's key check.
 * TrayCorp, Vtex, LojaIntegrada, WooCommerce and Bling also probe orders, customers, coupons or
 * current accounts, and TrayCorp, Vtex and LojaIntegrada call the partner's add methods with test
 * data to do so. Failed probes are gathered in a list that is joined with ", " into Note, which is
 * an empty string when nothing failed. Only the injected services are shared, so the methods may
 * be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using ConfiguracaoModel = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.ConfiguracaoModel;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using ParameterFilterModels = LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models.ParameterFilterModels;
using CustomerModels = LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models.CustomerModels;
using CurrentAccountAddModels = LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models.CurrentAccountAddModels;
using CupomAddModels = LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models.CupomAddModels;
using ParameterModels = LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models.ParameterModels;
using ParameterAuthModels = LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models.ParameterAuthModels;
using FiltroModels = LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models.FiltroModels;

namespace LordaVio.Shared.Domain.Application
{
    public class ValidarChavesService : IValidarChavesService
    {
        private readonly ITrayCorpService _trayCorpService;
        private readonly IVtexParceiroService _vtexService;
        private readonly ILojaIntegradaService _lojaIntegradaService;
        private readonly INuvemShopService _nuvemService;
        private readonly IDoocaService _doocaService;
        private readonly IWooCommerceService _wooCommerceService;
        private readonly ITrayService _trayService;
        private readonly IBlingService _blingService;
        private readonly ITinyService _tinyService;
        private readonly IWBuyService _wBuyService;
        private readonly IBWCenterService _bwCenterService;

        /// <summary>
        /// Each platform has its own injected service, and none is checked for null here, so a
        /// missing one fails only when its method runs.
        /// </summary>
        public ValidarChavesService(ITrayCorpService trayCorpService,

            IVtexParceiroService vtexService,
            ILojaIntegradaService lojaIntegradaService,
            INuvemShopService nuvemService,
            IDoocaService doocaService,
            IWooCommerceService wooCommerceService,
            ITrayService trayService,
            IBlingService blingService,
            ITinyService tinyService,
            IWBuyService wBuyService,
            IBWCenterService bwCenterService)
        {
            _trayCorpService = trayCorpService;
            _doocaService = doocaService;
            _lojaIntegradaService = lojaIntegradaService;
            _nuvemService = nuvemService;
            _vtexService = vtexService;
            _wooCommerceService = wooCommerceService;
            _trayService = trayService;
            _blingService = blingService;
            _tinyService = tinyService;
            _wBuyService = wBuyService;
            _bwCenterService = bwCenterService;
        }

        /// <summary>
        /// Runs the TrayCorp probes with one shared filter, in this order: order listing, order
        /// status listing, key check, then a customer add followed by a current-account credit and
        /// lookup for that customer.
        /// </summary>
        public ValidarChavesViewModel TrayCorp(string token)
        {
            var random = new Random();
            // The window starts 30 days before the local clock and ends on Util.DataHoraBrasilia.
            // The format strings pin the times to 00:00:00.370 and 23:59:59.370 with a literal Z,
            // so the first and last days are covered whole.
            var startCreationDate = DateTime.Now;
            startCreationDate = startCreationDate.AddDays(-30);
            var parameter = new ParameterFilterModels()
            {
                TokenAuthorization = token,
                Page = 1,
                Filters = new Dictionary<string, string>
                {
                    { "dataInicial", $"{startCreationDate.ToString("yyyy-MM-ddT00:00:00.370Z")}" },
                    { "dataFinal", $"{Util.DataHoraBrasilia.ToString("yyyy-MM-ddT23:59:59.370Z")}" },
                    { "enumTipoFiltroData", "DataCriacao" },
                }
            };

            var validar = new ValidarChavesViewModel();
            var mensagensNote = new List<string>();

            // Each listing runs on the thread pool and .Result blocks until it finishes, so the
            // two calls run one after the other. An exception here arrives wrapped in
            // AggregateException and is not caught by this method.
            validar.Sales = Task.Run(() => _trayCorpService.OrderFilter(parameter).Count > 0).Result;
            validar.Status = Task.Run(() => _trayCorpService.OrderFilterSituations(parameter).Count > 0).Result;

            validar.ValidKey = _trayCorpService.ValidApi(parameter);
            // Customers is not probed separately: it mirrors the key check, and a failed check
            // adds the customer-search note.
            validar.Customers = validar.ValidKey;
            if (!validar.ValidKey)
            {
                mensagensNote.Add("Não foi possível buscar clientes");
            }

            // The test CPF is nine fixed digits plus random.Next(10, 99), which gives 10 to 98.
            // The email suffix is random.Next(20), which gives 0 to 19, so repeated runs may reuse
            // an email or CPF already on the store.
            var customer = new CustomerModels
            {
                Cpf = $"403089938{random.Next(10, 99)}",
                Email = $"suporte{random.Next(20)}@lordavio.example",
                Nome = "Teste LordaVio",
                TipoPessoa = "Fisica",
                TipoSexo = "Undefined",
                OrigemContato = "Google",
                DataNascimento = new DateTime(2002, 2, 28),
                TelefoneResidencial = "(11) 91111-1111",
                TelefoneCelular = "(11) 91111-1111",
                Responsavel = "Teste LordaVio",
            };

            try
            {
                // A positive return counts as a successful add. Otherwise only a note is added,
                // and the current-account steps still run with the same email.
                validar.AddCustomers = _trayCorpService.CustomerAdd(parameter, customer) > 0;
                if (!validar.AddCustomers)
                {
                    mensagensNote.Add("Não foi possível cadastrar cliente para testar conta corrente");
                }

                // Credits 1 to the test customer's current account, found by email. The result is
                // not checked; the filter below is what sets SearchAccounts.
                _trayCorpService.CurrentAccountAdd(parameter, new CurrentAccountAddModels
                {
                    valor = 1,
                    visivelParaCliente = true,
                    observacao = $"teste fidelizar",
                    tipoLancamento = "Credito"
                }, customer.Email);

                // SearchAccounts is true only when the returned Value exceeds 0, for example 1
                // once the credit above is recorded.
                validar.SearchAccounts = _trayCorpService.CurrentAccountFilter(parameter, customer.Email).Value > 0;

            }
            catch (Exception)
            {
                // Any exception from the add, credit or lookup keeps the flags set so far and adds
                // one generic note, so the step that failed is not reported.
                mensagensNote.Add("Ocorreu um erro na conta corrente");
            }

            Task.WaitAll();
            validar.Note = string.Join(", ", mensagensNote);
            return validar;
        }

        /// <summary>
        /// Probes VTEX with the caller's ConfiguracaoModel and changes it in place, so Page,
        /// StartCreationDate and EndCreationDate keep the values set here after the call.
        /// </summary>
        public ValidarChavesViewModel Vtex(ConfiguracaoModel configuracaoModel)
        {
            var validar = new ValidarChavesViewModel();
            var mensagensNote = new List<string>();
            var random = new Random();
            // The key check and the order and customer listings run outside the try block, so
            // their exceptions reach the caller.
            validar.ValidKey = _vtexService.ApiValida(configuracaoModel);

            #region Filtrar Vendas
            //Filtrar vendas
            configuracaoModel.Page = 1;
            // Orders are searched over the five days ending at Util.DataHoraBrasilia, page 1 only.
            configuracaoModel.StartCreationDate = Util.DataHoraBrasilia.AddDays(-5);
            configuracaoModel.EndCreationDate = Util.DataHoraBrasilia;

            // Any order on that page sets Sales; an empty window reads as false even when the key
            // is valid.
            validar.Sales = Task.Run(() => _vtexService.ListarPedidos(configuracaoModel).List.Any()).Result;
            #endregion

            #region Filtrar Clientes
            //Filtrar cliente
            var clientes = Task.Run(() => _vtexService.ListarClientes(configuracaoModel)).Result;
            // Customers is true when the listing's Key is not blank; the list itself is not
            // inspected.
            validar.Customers = !string.IsNullOrWhiteSpace(clientes.Key);
            #endregion

            #region Cadastrar cupom
            //Criar promoção 
            Data.Partners.Ecommerce.Vtex.Models.PromocaoAddModels addPromocao = new Data.Partners.Ecommerce.Vtex.Models.PromocaoAddModels()
            {
                UtmSource = $"testefidelizar{random.Next(10, 99)}",
                Name = "Teste LordaVio",
                Description = "Promoção criada para testar",
                MaxUsagePerClient = 99999,
                MultipleUsePerClient = true,
                UtmCampaign = $"testefidelizar123",
                NominalDiscountValue = 1
            };

            try
            {
                // The promotion's UtmSource gets a random suffix from 10 to 98. The coupon below
                // reuses the same UtmSource and UtmCampaign, which ties it to this promotion.
                var promocao = _vtexService.CadastrarPromocao(configuracaoModel, addPromocao);

                //Criar Cupom
                Data.Partners.Ecommerce.Vtex.Models.CupomAddModels addCupom = new Data.Partners.Ecommerce.Vtex.Models.CupomAddModels()
                {
                    CouponCode = $"testeFIDELIZAR{random.Next(10, 99)}",
                    UtmSource = addPromocao.UtmSource,
                    UtmCampaign = addPromocao.UtmCampaign

                };
                // A blank IdCalculatorConfiguration is read as lacking permission, and the coupon
                // is then not created, so Coupon keeps its default.
                if (string.IsNullOrWhiteSpace(promocao.IdCalculatorConfiguration))
                {
                    mensagensNote.Add("Sem permissão para adicionar promoção");
                }
                else
                {
                    // Coupon is true when the returned coupon carries a non-blank CouponCode.
                    validar.Coupon = !string.IsNullOrWhiteSpace(_vtexService.CadastrarCupom(configuracaoModel, addCupom).CouponCode);
                }
            }
            catch (Exception)
            {
                // A failure in either the promotion call or the coupon call produces this single
                // note.
                mensagensNote.Add("Erro ao adicionar cupom/promoção");
            }

            #endregion

            Task.WaitAll();
            validar.Note = string.Join(", ", mensagensNote);
            return validar;
        }

        /// <summary>
        /// The only LojaIntegrada probe creates a fixed coupon worth 1. The key counts as valid
        /// when the returned coupon has a non-blank Codigo.
        /// </summary>
        public ValidarChavesViewModel LojaIntegrada(string chave)
        {
            var validar = new ValidarChavesViewModel();
            var mensagensNote = new List<string>();

            var random = new Random();
            try
            {
                #region Cadastrar cupom 
                //Criar Cupom 
                CupomAddModels addCupom = new CupomAddModels()
                {
                    codigo = $"FIDELIZAR{random.Next(100).ToString()}",
                    aplicar_no_total = false,
                    descricao = $"cupom teste para testar resgate/integração com a Fidelizar",
                    valor = $"1",
                    tipo = "fixo"
                };
                // The coupon code is FIDELIZAR plus random.Next(100), which gives 0 to 99, so
                // codes can repeat across runs.
                validar.ValidKey = !string.IsNullOrWhiteSpace(_lojaIntegradaService.CupomAdicionar(chave, addCupom).Codigo);
                #endregion
            }
            catch (Exception ex)
            {
                // The exception message itself becomes the note, and ValidKey stays false because
                // this path never assigns it.
                mensagensNote.Add(ex.Message);
            }
            validar.Note = string.Join(", ", mensagensNote);
            return validar;
        }

        /// <summary>
        /// Only the key check runs and Note is left unset; Dooca, TrayCommerce, Tiny, Wbuy and
        /// BwCenter follow the same pattern.
        /// </summary>
        public ValidarChavesViewModel NuvemShop(string apiKey, string chaveSeguranca)
        {
            var validKey = _nuvemService.ValidApi(apiKey, chaveSeguranca);
            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        public ValidarChavesViewModel Dooca(string token)
        {
            var validKey = _doocaService.ValidApi(token);
            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        /// <summary>
        /// ValidKey comes from ValidApi alone; the customer and order listings only decide the
        /// notes.
        /// </summary>
        public ValidarChavesViewModel WooCommerce(string url, string consumerKey, string consumerSecret)
        {
            var mensagensNote = new List<string>();
            var validKey = _wooCommerceService.ValidApi(url, consumerKey, consumerSecret);

            bool customersAny;
            try
            {
                // Any exception counts as no customers, so a failing call and an empty store give
                // the same note.
                customersAny = _wooCommerceService.ClienteListarTodos(url, consumerSecret, consumerKey, "read_write", 100, 0).Any();
            }
            catch (Exception)
            {
                customersAny = false;
            }

            bool ordersAny;
            try
            {
                // Orders follow the same rule: an exception or an empty result both give the sales
                // note.
                ordersAny = _wooCommerceService.PedidoListarTodos(url, consumerSecret, consumerKey, "read_write", 100, 0).Any();
            }
            catch (Exception)
            {
                ordersAny = false;
            }

            if (!customersAny) mensagensNote.Add("Verifique a integração de clientes");
            if (!ordersAny) mensagensNote.Add("Verifique a integração de vendas");

            return new ValidarChavesViewModel {ValidKey = validKey, Note = string.Join(", ", mensagensNote) };
        }

        public ValidarChavesViewModel TrayCommerce(string url, string token)
        {
            // The token is passed as ParameterAuth.Code, with the URL as the API address.
            var validKey = _trayService.ValidApi(new ParameterModels() { ApiAddress = url, ParameterAuth = new ParameterAuthModels() { Code = token } });
            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        public ValidarChavesViewModel Tiny(string token)
        {
            var validKey = _tinyService.ValidApi(token);
            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        public ValidarChavesViewModel Wbuy(string username, string password)
        {
            var validKey = _wBuyService.ValidApi(username, password);
            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        public ValidarChavesViewModel BwCenter(string url, string token)
        {
            // BWCenter is checked through a page 1 filter that carries the token, with the URL as
            // Dominio.
            var validKey = _bwCenterService.ValidarApi(new FiltroModels()
            {
                Token = token,
                Pagina = 1,
                Dominio = url
            });

            return new ValidarChavesViewModel { ValidKey = validKey };
        }

        /// <summary>
        /// ValidApi decides validity, and page 1 of contacts and of orders decides the notes.
        /// Unlike WooCommerce, nothing here is caught, so a failed listing throws to the caller.
        /// </summary>
        public ValidarChavesViewModel Bling(string token)
        {
            var mensagensNote = new List<string>();
            var validKey = _blingService.ValidApi(token);

            var customersAny = _blingService.ClienteListarTodosClientes(token, 1).Retorno.Contatos.Any();
            var ordersAny = _blingService.PedidoListarTodos(token, 1).Retorno.Pedidos.Any();

            if (!customersAny) mensagensNote.Add("Verifique a integração de clientes");
            if (!ordersAny) mensagensNote.Add("Verifique a integração de vendas");

            return new ValidarChavesViewModel { ValidKey = validKey, Note = string.Join(", ", mensagensNote) };
        }
    }
}
