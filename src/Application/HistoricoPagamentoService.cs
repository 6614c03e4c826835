/*
 * Reads payment history records and reconciles them against Iugu subscriptions and their invoices.
 * The listing and lookup methods query the repository and call PreencherAssinaturas on the
 * results. Conciliar pages through the Iugu subscriptions and the local records, then walks the
 * Iugu subscriptions newest first. For each one it finds or builds the matching local record by
 * key, merges the invoices into that record's Assinaturas list, validates it and passes it to the
 * repository's Adicionar. An exception on one page or one subscription is written to the console,
 * and the loop goes on.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class HistoricoPagamentoService : BaseService, Interfaces.Application.IHistoricoPagamentoService
    {
        private readonly IHistoricoPagamentoRepository _historicoPagamentoRepository;
        /// <summary>
        /// Iugu-facing service that Conciliar uses to list subscriptions by customer and to list
        /// each subscription's invoices.
        /// </summary>
        private readonly AssinaturaService _assinaturaService;
        /// <summary>
        /// Used only in Conciliar, to update a store's financial expiry date.
        /// </summary>
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;

        public HistoricoPagamentoService(IHistoricoPagamentoRepository historicoPagamentoRepository, ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository, AssinaturaService assinaturaService)
        {
            _historicoPagamentoRepository = historicoPagamentoRepository;
            _assinaturaService = assinaturaService;
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
        }

        public IEnumerable<HistoricoPagamentoPostgreSql> Listar(HistoricoPagamentoViewModel obj)
        {
            // Only Limit and Offset from the view model reach the repository, and other filter
            // fields are ignored.
            var lst = _historicoPagamentoRepository.Listar(new HistoricoPagamentoPostgreSql { Limit = obj.Limit, Offset = obj.Offset });

            foreach (var item in lst)
                item.PreencherAssinaturas(item);

            return lst;
        }

        public IEnumerable<HistoricoPagamentoPostgreSql> ListarPor(HistoricoPagamentoViewModel obj)
        {
            // Filters by store through MembroPaiId. After PreencherAssinaturas runs, Assinatura is
            // set to null on each item, so callers receive the items without that value.
            var lst = _historicoPagamentoRepository.ListarPor(new HistoricoPagamentoPostgreSql { Limit = obj.Limit, Offset = obj.Offset, MembroPaiId = obj.StoreId });

            foreach (var item in lst)
            {
                item.PreencherAssinaturas(item);
                item.Assinatura = null;
            }

            return lst;
        }

        public HistoricoPagamentoPostgreSql Obter(HistoricoPagamentoViewModel obj)
        {
            // Id, store id and key are all passed as the filter, and Conciliar calls this with
            // only Key set. A null result is returned as is, without filling.
            var assinatura = _historicoPagamentoRepository.Obter(new HistoricoPagamentoPostgreSql { Limit = obj.Limit, Offset = obj.Offset, Id = obj.Id, MembroPaiId = obj.StoreId, Chave = obj.Key });

            if (assinatura != null)
                assinatura.PreencherAssinaturas(assinatura);

            return assinatura;
        }

        public void Suspender(HistoricoPagamentoPostgreSql obj)
        {
            // Sends the record to Atualizar exactly as given, and no field is set here.
            _historicoPagamentoRepository.Atualizar(obj);
        }

        public void Conciliar(HistoricoPagamentoViewModel obj)
        {
            var offset = 0L;
            var historicosIugu = new List<ItemAssinaturaListaModels>(0);

            while (true)
            {
                try
                {
                    // A null or blank customer id becomes an empty string before each Iugu call.
                    obj.CustomerId = (string.IsNullOrWhiteSpace(obj.CustomerId) ? "" : obj.CustomerId);

                    var assinaturas = _assinaturaService.Listar(obj.CustomerId, offset, obj.DateRegister);

                    historicosIugu.AddRange(assinaturas.Items);

                    // Paging stops at the first empty page. Otherwise offset advances by 100, so
                    // requests use 0, 100, 200 and so on.
                    if (assinaturas == null || (!assinaturas.Items.Any()))
                        break;
                    else
                        offset += 100;

                    Console.WriteLine($"IUGU: {offset}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            var historicosLordaVio = new List<HistoricoPagamentoPostgreSql>(0);
            offset = 0;

            while (true)
            {
                try
                {
                    // Reads local records 100 at a time through Listar, so each page also goes
                    // through PreencherAssinaturas.
                    var assinaturas = Listar(new HistoricoPagamentoViewModel { Limit = 100, Offset = offset });

                    historicosLordaVio.AddRange(assinaturas);

                    if (assinaturas == null || (!assinaturas.Any()))
                        break;
                    else
                        offset += 100;

                    Console.WriteLine($"LORDAVIO: {offset}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            // Counts the Iugu subscriptions processed. The count selects the one-time expiry
            // update and numbers the console log lines.
            int i = 0;

            // Sorting newest first decides which subscription gets i == 1.
            foreach (var itemIuguAssinatura in historicosIugu.OrderByDescending(x => x.CreatedAt))
            {
                try
                {
                    i += 1;

                    // The store id comes from the custom variable whose name equals storeid after
                    // ToLowerCase. If that variable is missing or its value is not a valid Guid,
                    // lojaId is Guid.Empty.
                    Guid.TryParse(itemIuguAssinatura.CustomVariables?.FirstOrDefault(x => x.Name.ToLowerCase() == "storeid")?.Value, out Guid lojaId);

                    var assinatura = new HistoricoPagamentoPostgreSql
                    {
                        AssinaturaId = itemIuguAssinatura.Id,
                        MembroPaiId = lojaId,
                    };

                    // The key is filled on a record that holds only the subscription id and the
                    // store id. It is then used to look up an existing local record.
                    assinatura.PreencherChave(assinatura);

                    assinatura = Obter(new HistoricoPagamentoViewModel { Key = assinatura.Chave });

                    // With no match, a new record is built from the Iugu subscription with an
                    // empty invoice list. With a match, only the active, renewal, suspension and
                    // change-audit fields are refreshed.
                    if (assinatura == null)
                    {
                        assinatura = new HistoricoPagamentoPostgreSql
                        {
                            AssinaturaId = itemIuguAssinatura.Id,
                            Ativo = itemIuguAssinatura.Active,
                            MembroPaiId = lojaId,
                            DataCadastro = itemIuguAssinatura.CreatedAt,
                            DataRenovacao = itemIuguAssinatura.ExpiresAt.ToDate(),
                            DataCriacaoParceiro = itemIuguAssinatura.CreatedAt,
                            CodigoPlano = itemIuguAssinatura.PlanIdentifier,
                            Suspensa = itemIuguAssinatura.Suspended,
                            Assinaturas = new List<ObjetoHistoricoPagamentoPostgreSql>(0),
                            ResponsavelCadastro = "void conciliarhomolog(historicopagamentoviewmodel obj)"
                        };

                        assinatura.PreencherChave(assinatura);
                    }
                    else
                    {
                        assinatura.Ativo = itemIuguAssinatura.Active;
                        assinatura.DataRenovacao = itemIuguAssinatura.ExpiresAt.ToDate();
                        assinatura.Suspensa = itemIuguAssinatura.Suspended;
                        assinatura.ResponsavelAlteracao = "void conciliarhomolog(historicopagamentoviewmodel obj)";
                        assinatura.DataAlteracao = Util.DataHoraBrasilia;
                    }

                    var faturasIugu = _assinaturaService.ListarFaturas(itemIuguAssinatura.Id);

                    // Only the first subscription in the descending order updates the store's
                    // expiry date. The date is taken from the latest invoice due date, so invoices
                    // due on two dates give the later one.
                    if (faturasIugu != null && i == 1)
                    {
                        _lojaDadosFinanceiroRepository.AtualizarDataValidade(new LojaDadosFinanceiroPostgreSql
                        {
                            MembroPaiId = lojaId,
                            DataValidade = faturasIugu?.Items?.OrderByDescending(x => x.DueDate.ToDate())?.FirstOrDefault()?.DueDate.ToDate(),
                            DataAlteracao = Util.DataHoraBrasilia,
                            ResponsavelCadastro = "void conciliarhomolog(historicopagamentoviewmodel obj)"
                        });
                    }

                    foreach (var fatura in faturasIugu.Items)
                    {
                        // Turns currency text into a decimal. For example, "R$ 1.234,56" becomes "
                        // 1.234,56", then " 1234,56", then " 1234.56", and after TrimStart
                        // "1234.56". If parsing fails, valor is 0.
                        decimal.TryParse(fatura.Total.Replace("R$", "").Replace(".", "").Replace(",", ".").TrimStart(), out decimal valor);

                        // An invoice already in the list with the same Id only has its Status
                        // updated. Its amount, link and dates keep their stored values.
                        if (assinatura.Assinaturas.Count(x => x.Id == fatura.Id) > 0)
                        {
                            assinatura.Assinaturas.Where(x => x.Id == fatura.Id).FirstOrDefault().Status = fatura.Status;
                        }
                        else
                        {
                            assinatura.Assinaturas.Add(new ObjetoHistoricoPagamentoPostgreSql
                            {
                                Id = fatura.Id,
                                Descricao = string.Join(", ", fatura.Items.Select(x => x.Description)),
                                Status = fatura.Status,
                                Link = fatura.SecureUrl,
                                Valor = valor,
                                DataCriacao = fatura.CreatedAtIso,
                                DataVencimento = fatura.DueDate.ToDate(),
                                NomePlano = itemIuguAssinatura.PlanName
                            });
                        }
                    }

                    // Adicionar runs for both new and existing records. If PreencherAssinatura or
                    // Validar throws, the catch below logs the message and the loop moves to the
                    // next subscription without writing.
                    assinatura.PreencherAssinatura(assinatura);
                    HistoricoPagamentoValidation.Validar(assinatura);
                    _historicoPagamentoRepository.Adicionar(assinatura);

                    Console.WriteLine($"{i} - ADICIONANDO NO BANCO - {itemIuguAssinatura.CustomerName}");
                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
            }
        }
    }
}
