/*
 * Creates or reuses a partner subscription for a store and returns the customer's subscriptions as
 * the partner lists them. Adicionar first pages through the customer's existing subscriptions with
 * Listar and loads the store's financial record into a shared field. Depending on whether an
 * active subscription exists and has the requested plan, Assinatura may create a new one and write
 * its id, invoice and due date onto that same record. The record is then saved through the
 * repository and the subscriptions are listed again. ObterDesconto and ObterDescontoPorCiclo
 * supply the coupon and payment-cycle discounts used when the new subscription is built.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Assinatura
{
    public class AssinaturaParceiroService : IAssinaturaParceiroService
    {
        private readonly AssinaturaService _assinaturaService;
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;
        /// <summary>
        /// Financial record shared by Adicionar and Assinatura. Adicionar loads it before any call
        /// to Assinatura, which fills subscription fields on this same instance and returns it, so
        /// the order of those calls matters. Because it is per-instance state, it carries over
        /// between calls on one service object.
        /// </summary>
        private LojaDadosFinanceiroPostgreSql lojaDadosFinanceiroPostgreSql;

        public AssinaturaParceiroService(AssinaturaService assinaturaService, ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository)
        {
            _assinaturaService = assinaturaService;
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
        }

        public string Tipo { get => "assinatura"; }

        /// <summary>
        /// Returns the list produced by Adicionar, so calling it can create a subscription, suspend
        /// another and save the financial record as side effects.
        /// </summary>
        public object Obter(LojaDadosFinanceiroViewModel viewModel)
        {
            return Adicionar(viewModel);
        }

        private List<ItemAssinaturaListaModels> Adicionar(LojaDadosFinanceiroViewModel viewModel)
        {
            // An empty SubscriptionStoreId yields an empty list without calling the partner, which
            // leads straight to creating a new subscription below.
            var assinaturas = Listar(viewModel.SubscriptionStoreId);
            lojaDadosFinanceiroPostgreSql = Obter(viewModel.StoreId);

            if (assinaturas.Count > 0)
            {
                // Newest subscription that is not suspended; null when every listed one is
                // suspended.
                var assinatura = assinaturas.OrderByDescending(x => x.CreatedAt).FirstOrDefault(x => !x.Suspended);

                // With no active subscription, a new one is created for the requested plan.
                if (assinatura == null)
                {
                    assinatura = assinaturas.OrderByDescending(x => x.CreatedAt).FirstOrDefault();

                    lojaDadosFinanceiroPostgreSql = Assinatura(viewModel);
                }
                else if (assinaturas.Count > 0 && assinaturas.Count(x => x.Suspended) == assinaturas.Count())
                {
                    lojaDadosFinanceiroPostgreSql = Assinatura(viewModel);
                }
                else if (assinatura != null && assinatura.PlanIdentifier != viewModel.PlanId)
                {
                    // planos_ids is read as a comma-separated list of plan ids.
                    string[] planos = RManager.GetEnvironmentVariable("planos_ids").Split(',');

                    // For identifiers containing hyphens only the last segment is compared, as a
                    // substring of each configured id; for example, an identifier ending in "-pro"
                    // matches any configured id that contains "pro".
                    var item = assinaturas
                        .FirstOrDefault(x => !x.Suspended
                            && planos.Any(y => y
                                .Contains(x.PlanIdentifier.Contains("-") ?
                                    x.PlanIdentifier.Split('-').LastOrDefault()
                                    : x.PlanIdentifier)));

                    if (item != null)
                    {
                        // A failed suspension is only written to the console, so the new
                        // subscription is still created.
                        try
                        {
                            _assinaturaService.Suspender(item?.Id);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }

                    lojaDadosFinanceiroPostgreSql = Assinatura(viewModel);
                }

                _lojaDadosFinanceiroRepository.Adicionar(lojaDadosFinanceiroPostgreSql);

                // Relists using the record's AssinaturaLojaId rather than the view model's
                // SubscriptionStoreId.
                return Listar(lojaDadosFinanceiroPostgreSql.AssinaturaLojaId);
            }

            lojaDadosFinanceiroPostgreSql = Assinatura(viewModel);

            _lojaDadosFinanceiroRepository.Adicionar(lojaDadosFinanceiroPostgreSql);

            return Listar(lojaDadosFinanceiroPostgreSql.AssinaturaLojaId);
        }

        /// <summary>
        /// Looks up the financial record by MembroPaiId, which Adicionar fills with the store id;
        /// PreencherResultado runs only on a non-null result.
        /// </summary>
        private LojaDadosFinanceiroPostgreSql Obter(Guid membroPaiId)
        {
            var result = _lojaDadosFinanceiroRepository.Obter(new LojaDadosFinanceiroPostgreSql
            {
                MembroPaiId = membroPaiId
            });

            result?.PreencherResultado(result);

            return result;
        }

        /// <summary>
        /// Builds the partner subscription request from the view model, creates it, and copies the
        /// resulting id, first recent invoice and due date onto the shared record. The custom
        /// variables always carry the store id and company name; coupon and cycle variables and
        /// negative-priced discount subitems are added only when those fields are set.
        /// </summary>
        private LojaDadosFinanceiroPostgreSql Assinatura(LojaDadosFinanceiroViewModel viewModel)
        {
            // Fallback expiry, used when the invoice has no due date.
            var dataValidade = Util.DataHoraBrasilia;
            List<VariavelAssinaturaAdicionarModels> variaveis = new List<VariavelAssinaturaAdicionarModels>(0)
            {
                new VariavelAssinaturaAdicionarModels
                {
                    name = "StoreId",
                    value = viewModel.StoreId.ToString()
                },
                new VariavelAssinaturaAdicionarModels
                {
                    name = "Store",
                    value = viewModel.NameCompany
                }
            };

            // Single-entry map from the discount in cents (key) to the discount value; the key
            // prices the subitems and the value fills the DiscountCoupon variable.
            Dictionary<int, decimal> desconto = ObterDesconto(viewModel);

            if (!string.IsNullOrWhiteSpace(viewModel.CouponCode))
            {
                variaveis.Add(new VariavelAssinaturaAdicionarModels
                {
                    name = "Coupon",
                    value = viewModel.CouponCode
                });

                variaveis.Add(new VariavelAssinaturaAdicionarModels
                {
                    name = "DiscountCoupon",
                    value = desconto.FirstOrDefault().Value.ToString()
                });
            }

            if (!string.IsNullOrWhiteSpace(viewModel.PaymentCycle))
            {
                variaveis.Add(new VariavelAssinaturaAdicionarModels
                {
                    name = "PaymentCycle",
                    value = viewModel.PaymentCycle
                });

                // Records the cycle's percentage, for example "15" for yearly, not a money amount.
                variaveis.Add(new VariavelAssinaturaAdicionarModels
                {
                    name = "DiscountCycle",
                    value = ObterDescontoPorCiclo(viewModel.PaymentCycle).ToString()
                });
            }

            var model = new AssinaturaAdicionarModels
            {
                customer_id = viewModel.SubscriptionStoreId,
                plan_identifier = viewModel.PlanId,
                custom_variables = variaveis,
            };

            // A negative price_cents makes the subitem a deduction; for example, key 1050 gives
            // -1050.
            if (!string.IsNullOrWhiteSpace(viewModel.CouponCode))
            {
                model.subitems.Add(new SubitemAssinaturaAdicionarModels
                {
                    description = "CUPOM DE DESCONTO - (" + viewModel.CouponCode.ToLowerCase() + ")",
                    price_cents = -desconto.FirstOrDefault().Key,
                    recurrent = viewModel.Recurrence,
                    quantity = viewModel.TotalRecurrence
                });
            }

            // The cycle-discount subitem is added only when a coupon is also present.
            if (!string.IsNullOrWhiteSpace(viewModel.CouponCode) &&
                !string.IsNullOrWhiteSpace(viewModel.PaymentCycle))
            {
                model.subitems.Add(new SubitemAssinaturaAdicionarModels
                {
                    description = "DESCONTO POR CICLO - (" + viewModel.PaymentCycle + ")",
                    price_cents = -desconto.FirstOrDefault().Key,
                    recurrent = viewModel.Recurrence,
                    quantity = viewModel.TotalRecurrence
                });
            }

            ItemAssinaturaListaModels result = _assinaturaService.Adicionar(model);

            var assinaturasLoja = new List<AssinaturaLojaPostgreSql>(0);

            var fatura = result.RecentInvoices?.FirstOrDefault();

            // The due date is split into year, month and day parts, which become the DateTime
            // below.
            var data = fatura?.DueDate?.Split('-');

            if (data != null && data.Any())
            {
                dataValidade = new DateTime(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]));
            }

            // Only this new subscription goes into the JSON list, which replaces whatever list the
            // record held before.
            assinaturasLoja.Add(new AssinaturaLojaPostgreSql
            {
                AssinaturaId = result.Id,
                Ativo = true,
                PlanoId = result.PlanIdentifier,
                Data = dataValidade,
                Link = fatura?.SecureUrl,
                FaturaId = fatura?.Id,
                Status = fatura?.Status
            });

            lojaDadosFinanceiroPostgreSql.Assinatura = Newtonsoft.Json.JsonConvert.SerializeObject(assinaturasLoja);
            lojaDadosFinanceiroPostgreSql.AssinaturaId = result.Id;
            lojaDadosFinanceiroPostgreSql.FaturaId = fatura?.Id;
            lojaDadosFinanceiroPostgreSql.DataValidade = dataValidade;

            return lojaDadosFinanceiroPostgreSql;
        }

        /// <summary>
        /// Converts the cycle percentage into an amount of the plan value; for example, PlanValue
        /// 200 on a yearly cycle gives 200 * 15 / 100 = 30. Monthly or unknown cycles give 0.
        /// </summary>
        private decimal ObterDescontoPorCiclo(LojaDadosFinanceiroViewModel viewModel)
        {
            var ciclo = ObterDescontoPorCiclo(viewModel.PaymentCycle);

            decimal valor = 0;

            if (ciclo > 0)
            {
                valor = (viewModel.PlanValue * ciclo / 100);
            }

            return valor;
        }

        /// <summary>
        /// Scales a monthly price to the cycle length; for example, 50 quarterly gives 150. Unknown
        /// cycles return the price unchanged.
        /// </summary>
        private decimal Ciclo(string ciclo, decimal preco)
        {
            if (ciclo == "monthly")
            {
                return preco;
            }
            else if (ciclo == "quarterly")
            {
                return (preco * 3);
            }
            else if (ciclo == "semester")
            {
                return (preco * 6);
            }
            else if (ciclo == "yearly")
            {
                return (preco * 12);
            }

            return preco;
        }

        /// <summary>
        /// Percentage discount per cycle; monthly, null and unrecognized values give 0.
        /// </summary>
        private decimal ObterDescontoPorCiclo(string ciclo)
        {
            if (ciclo == "quarterly")
            {
                return 5;
            }
            else if (ciclo == "semester")
            {
                return 10;
            }
            else if (ciclo == "yearly")
            {
                return 15;
            }

            return 0;
        }

        /// <summary>
        /// Returns one pair of integer cents and a discount. For a fixed discount the key is the
        /// decimal's text with its separators removed and the value stays as given; for example,
        /// 10.50 gives key 1050 and value 10.50, so the key depends on the decimal's stored scale.
        /// </summary>
        public Dictionary<int, decimal> ObterDesconto(LojaDadosFinanceiroViewModel viewModel)
        {
            decimal discount = viewModel.DiscountValue;
            int discountIugu = int.Parse(viewModel.DiscountValue.ToString().Replace(".", "").Replace(",", ""));

            // For a percentage, the amount is cut to two decimals and both key and value become
            // cents; for example, PlanValue 199.90 at 10 percent gives 19.99, then the text
            // "1999", so key 1999 and value 1999.
            if (viewModel.Percentage)
            {
                var resultado = viewModel.PlanValue * viewModel.DiscountValue / 100;

                // Turning "." into "," lets the split below work whichever decimal separator the
                // current culture prints.
                var totalSplit = resultado.ToString().Replace(".", ",");

                var total = totalSplit.Split(',')[0] + totalSplit.Split(',')[1].Substring(0, 2);

                discount = decimal.Parse(total);
                discountIugu = int.Parse(total);
            }

            Dictionary<int, decimal> keyValues = new Dictionary<int, decimal>
            {
                { discountIugu, discount }
            };

            return keyValues;
        }

        /// <summary>
        /// Pages through the partner's list 100 at a time until a page comes back empty; for
        /// example, 230 subscriptions take requests at skip 0, 100, 200 and 300. A blank id returns
        /// an empty list without any request.
        /// </summary>
        private List<ItemAssinaturaListaModels> Listar(string assinaturaLojaId)
        {
            var registros = new List<ItemAssinaturaListaModels>(0);

            if (string.IsNullOrWhiteSpace(assinaturaLojaId))
            {
                return registros;
            }

            var skip = 0;

            while (true)
            {
                var result = _assinaturaService.Listar(assinaturaLojaId, skip);

                if (!result.Items.Any())
                {
                    break;
                }

                registros.AddRange(result.Items);

                skip += 100;
            }

            return registros;
        }
    }
}
