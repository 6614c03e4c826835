/*
 * Manages a store's financial and subscription record and its payment history. Adicionar builds or
 * refreshes the record with PreencherDados, validates it and any coupon, then calls the partner
 * services (customer, payment, plan, subscription) in turn, saving the record after each step that
 * adds partner data. At the end it reconciles payment history and returns the newest subscription
 * link. Suspender runs the other way: it suspends the subscription, marks the stored record and
 * its subscriptions inactive, then finds the matching payment-history entry and suspends it too.
 * Both paths read the stored record through Obter or ObterPor and then call PreencherResultado.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
    using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Domain.ViewModels;
    using Newtonsoft.Json;

    /// <summary>
    /// The partner services arrive as one injected collection and are told apart by their Tipo
    /// string.
    /// </summary>
    public class LojaDadosFinanceiroService : ILojaDadosFinanceiroService
    {
        private readonly AssinaturaService _assinaturaService;
        private readonly IHistoricoPagamentoService _historicoPagamentoService;
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;
        private readonly ICupomInternoService _cupomInternoService;
        private readonly IEnumerable<IAssinaturaParceiroService> _assinaturaParceiroServices;

        public LojaDadosFinanceiroService(ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository,
                                          ICupomInternoService cupomInternoService,
                                          IHistoricoPagamentoService historicoPagamentoService,
                                          IEnumerable<IAssinaturaParceiroService> assinaturaParceiroServices,
                                          AssinaturaService assinaturaService)
        {
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
            _assinaturaParceiroServices = assinaturaParceiroServices;
            _cupomInternoService = cupomInternoService;
            _historicoPagamentoService = historicoPagamentoService;
            _assinaturaService = assinaturaService;
        }

        public void Suspender(LojaDadosFinanceiroViewModel model)
        {
            // The record is looked up by subscription id, not by store, and PreencherResultado
            // runs on it before Assinaturas is read.
            var subscription = _lojaDadosFinanceiroRepository.ObterPor(model.SubscriptionId);
            subscription?.PreencherResultado(subscription);
            if (subscription == null || !subscription.Assinaturas.Any())
                throw new Exception($"Nenhuma assinatura encontrada.");

            // The partner call comes first, so if it throws, nothing local has been changed yet.
            _assinaturaService.Suspender(subscription.AssinaturaId);

            foreach (var item in subscription.Assinaturas)
            {
                item.Status = "suspended";
                item.Ativo = false;
            }
            subscription.Ativo = false;
            subscription.ResponsavelAlteracao = model.AccountManager;
            subscription.DataAlteracao = Util.DataHoraBrasilia;
            _lojaDadosFinanceiroRepository.AtualizarAssinaturas(subscription);

            // Pages through the store's whole payment history 100 rows at a time (offsets 0, 100,
            // 200, …) and stops at the first empty page, so every page is in memory before the
            // search below.
            var items = new List<HistoricoPagamentoPostgreSql>();
            var skip = 0;
            while (true)
            {
                var consulta = _historicoPagamentoService.Listar(new HistoricoPagamentoViewModel { StoreId = model.StoreId, Limit = 100, Offset = skip });
                if (!consulta.Any())
                    break;

                items.AddRange(consulta);
                skip += 100;
            }

            // Only the first history entry with this subscription id is suspended; if none
            // matches, the method ends without error.
            var invoice = items.FirstOrDefault(x => x.AssinaturaId == model.SubscriptionId);
            if (invoice != null)
            {
                invoice.ResponsavelAlteracao = model.AccountManager;
                invoice.DataAlteracao = Util.DataHoraBrasilia;
                invoice.Suspensa = true;
                invoice.Ativo = false;
                foreach (var item in invoice.Assinaturas)
                    item.Status = "suspended";

                // PreencherAssinatura is called after the statuses are changed, so the history
                // call gets the updated subscriptions.
                invoice.PreencherAssinatura(invoice);
                _historicoPagamentoService.Suspender(invoice);
            }
        }

        public string Adicionar(LojaDadosFinanceiroViewModel obj)
        {
            // The plan id gets its cycle prefix before PreencherDados copies it into the record.
            obj.PlanId = Ciclo(obj.PaymentCycle, obj.PlanId);
            var item = PreencherDados(obj);

            // The record is validated before the coupon check and before any write, so a bad
            // record or coupon stops the flow with nothing saved.
            LojaDadosFinanceiroPostgreSqlValidation.Validar(item);
            ValidarCupom(obj);
            _lojaDadosFinanceiroRepository.Adicionar(item);
            // Each lookup takes the first service with that Tipo; a missing type gives null and
            // fails when it is used below.
            var assinaturaParceiroPagamento = _assinaturaParceiroServices.FirstOrDefault(x => x.Tipo == "pagamento");
            var assinaturaParceiroPlano = _assinaturaParceiroServices.FirstOrDefault(x => x.Tipo == "plano");
            var assinaturaParceiroAssinatura = _assinaturaParceiroServices.FirstOrDefault(x => x.Tipo == "assinatura");
            var assinaturaParceiroCliente = _assinaturaParceiroServices.FirstOrDefault(x => x.Tipo == "cliente");

            // The customer step's result must be an ItemClienteModels; its Id becomes
            // AssinaturaLojaId, which the reconciliation call below uses as CustomerId.
            var cliente = assinaturaParceiroCliente.Obter(obj);
            var itemCliente = cliente as ItemClienteModels;
            item.AssinaturaLojaId = itemCliente.Id;
            _lojaDadosFinanceiroRepository.Adicionar(item);

            assinaturaParceiroPagamento.Obter(obj);

            // The plan step returns the final plan, and its identifier, name and price replace the
            // values sent in, both on the record and on obj, which the subscription step receives
            // next.
            var itemAssinatura = assinaturaParceiroPlano.Obter(obj) as ItemPlanoModels;
            item.PlanoId = itemAssinatura.Identifier;

            // PlanoValor keeps the raw cent value, while obj.PlanValue gets the decimal amount
            // from ObterPreco.
            item.PlanoValor = Convert.ToDecimal(itemAssinatura.Prices.FirstOrDefault().ValueCents);
            obj.PlanId = itemAssinatura.Identifier;
            obj.PlanName = itemAssinatura.Name;
            obj.PlanValue = ObterPreco(itemAssinatura);
            _lojaDadosFinanceiroRepository.Adicionar(item);

            assinaturaParceiroAssinatura.Obter(obj);

            // The record is read again so that the returned link comes from whatever is stored
            // after the subscription step.
            item = Obter(obj);
            _historicoPagamentoService.Conciliar(new HistoricoPagamentoViewModel { CustomerId = item.AssinaturaLojaId, StoreId = item.MembroPaiId, DateRegister = item.DataCadastro });
            return item?.Assinaturas?.OrderByDescending(x => x.Data)?.FirstOrDefault()?.Link;
        }

        /// <summary>
        /// Turns a cent amount into a decimal by splitting off its last two digits as the fraction
        /// and parsing with the pt-BR comma separator. Example: ValueCents 4990 becomes "49" + ","
        /// + "90", which parses to 49.90.
        /// </summary>
        private decimal ObterPreco(ItemPlanoModels itemPlano)
        {
            var first = itemPlano.Prices.FirstOrDefault().ValueCents.ToString();
            var decimals = itemPlano.Prices.FirstOrDefault().ValueCents.ToString().Substring(first.Length - 2, 2);
            return decimal.Parse(itemPlano.Prices.FirstOrDefault().ValueCents.ToString().Substring(0, first.Length - 2) + "," + decimals, new System.Globalization.CultureInfo("pt-BR"));
        }

        /// <summary>
        /// Puts the month count in front of the plan id for longer cycles. For example,
        /// ("quarterly", "basic") gives "3-basic" and ("yearly", "basic") gives "12-basic". Any
        /// other cycle, monthly included, leaves the plan id as it is.
        /// </summary>
        private string Ciclo(string ciclo, string plano)
        {
            return ciclo == "quarterly" ? $"3-{plano}" :
                   ciclo == "semester" ? $"6-{plano}" :
                   ciclo == "yearly" ? $"12-{plano}" :
                   plano;
        }

        /// <summary>
        /// With no model or a blank code this does nothing. Otherwise the coupon must pass
        /// CupomValido, exist, be active and still have days left before its expiry date; if not,
        /// it throws.
        /// </summary>
        private void ValidarCupom(LojaDadosFinanceiroViewModel obj)
        {
            if (obj == null)
                return;

            if (string.IsNullOrWhiteSpace(obj.CouponCode))
                return;

            if (!_cupomInternoService.CupomValido(new CupomInternoViewModel { Code = obj.CouponCode }))
                throw new Exception("Cupom inválido.");

            var cupom = _cupomInternoService.Obter(new CupomInternoViewModel { Code = obj.CouponCode });
            if (cupom == null || cupom.Ativo == false || Util.TotalDays(Util.DataHoraBrasilia, cupom.DataValidade) <= 0)
                throw new Exception("Nenhum cupom encontrado.");

            // The coupon's terms are copied onto obj, which the partner calls in Adicionar receive
            // afterwards.
            obj.Recurrence = cupom.Recorrente;
            obj.TotalRecurrence = cupom.TotalRecorrencia;
            obj.ExpirationDate = cupom.DataValidade;
            obj.Percentage = cupom.Porcentagem;
            obj.DiscountValue = cupom.Valor;
        }

        private LojaDadosFinanceiroPostgreSql PreencherDados(LojaDadosFinanceiroViewModel obj)
        {
            var item = Obter(obj);

            // Document, zip code and phone all go through the same helper, and only after the
            // existing record has been read.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);
            obj.ZipCode = Util.ToReplaceCpfCnpj(obj.ZipCode);
            obj.Telephone = Util.ToReplaceCpfCnpj(obj.Telephone);
            obj.Email = obj.Email?.ToLower();
            obj.NameCompany = obj.NameCompany?.ToUpper();
            // An id already on the model takes priority; the stored record only fills in a blank
            // one.
            obj.SubscriptionId = !string.IsNullOrWhiteSpace(obj.SubscriptionId) ? obj.SubscriptionId : item?.AssinaturaId;
            obj.SubscriptionStoreId = !string.IsNullOrWhiteSpace(obj.SubscriptionStoreId) ? obj.SubscriptionStoreId : item?.AssinaturaLojaId;

            item = item ?? new LojaDadosFinanceiroPostgreSql
            {
                Ativo = true,
                Bairro = obj.District,
                Cep = obj.ZipCode,
                Cidade = obj.City,
                Complemento = obj.Complement,
                CpfCnpj = obj.Document,
                ResponsavelCadastro = obj.AccountManager,
                Uf = obj.State,
                Telefone = obj.Telephone,
                DataNascimento = obj.BirthDate,
                Email = obj.Email,
                Logradouro = obj.Address,
                MembroPaiId = obj.StoreId,
                NomeRazaoSocial = obj.NameCompany,
                Numero = obj.Number,
                AssinaturaId = obj.SubscriptionId,
                AssinaturaLojaId = obj.SubscriptionStoreId,
                FaturaId = obj.InvoiceId,
                PlanoId = obj.PlanId,
                CodigoCupom = obj.CouponCode,
                PlanoValor = obj.PlanValue,
                TipoPagamento = obj.PaymentType,
                CicloPagamento = obj.PaymentCycle,
                Assinatura = JsonConvert.SerializeObject(new List<AssinaturaLojaPostgreSql>()),
            };

            // This block runs for a record that was found and for one just created. Found records
            // get the current values, but their subscription ids, invoice id and Assinatura JSON
            // are kept, and an empty coupon code does not clear the stored one.
            if (item != null)
            {
                item.Ativo = true;
                item.Bairro = obj.District;
                item.Cep = obj.ZipCode;
                item.Cidade = obj.City;
                item.Complemento = obj.Complement;
                item.CpfCnpj = obj.Document;
                item.ResponsavelCadastro = obj.AccountManager;
                item.Uf = obj.State;
                item.Telefone = obj.Telephone;
                item.DataNascimento = obj.BirthDate;
                item.Email = obj.Email;
                item.Logradouro = obj.Address;
                item.MembroPaiId = obj.StoreId;
                item.NomeRazaoSocial = obj.NameCompany;
                item.Numero = obj.Number;
                item.PlanoId = obj.PlanId;
                item.PlanoValor = obj.PlanValue;
                item.CodigoCupom = !string.IsNullOrWhiteSpace(obj.CouponCode) ? obj.CouponCode : item.CodigoCupom;
                item.TipoPagamento = obj.PaymentType;
                item.CicloPagamento = obj.PaymentCycle;
            }

            return item;
        }

        /// <summary>
        /// Finds the record by store (MembroPaiId), not by subscription, and returns null when the
        /// store has none.
        /// </summary>
        public LojaDadosFinanceiroPostgreSql Obter(LojaDadosFinanceiroViewModel obj)
        {
            var item = _lojaDadosFinanceiroRepository.Obter(new LojaDadosFinanceiroPostgreSql { MembroPaiId = obj.StoreId });
            item?.PreencherResultado(item);
            return item;
        }
    }
}
