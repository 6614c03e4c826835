/*
 * Imports subscription history by copying each subscription that the subscription service returns
 * into history rows, then serves those rows back in pages. Adicionar collects all subscriptions
 * first through Assinaturas, which keeps asking for pages until one comes back empty. It then
 * writes one repository record per recent invoice of each subscription. Each record carries the
 * StoreId custom variable, an app label derived from the plan name, the parsed dates and the
 * cleaned invoice total. ListarPor pairs one page of stored records with the total count. Obter
 * and Listar throw NotSupportedException.
 */
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Data.Aws.S3;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Domain.Application.Assinatura
{
    public class HistoricoAssinaturaService : BaseService, IHistoricoAssinaturaService
    {
        /// <summary>
        /// Only Assinaturas uses this, to page through the subscription list. _planoService is
        /// stored but not read here.
        /// </summary>
        private readonly AssinaturaService _assinaturaService;
        private readonly PlanoService _planoService;
        private readonly IHistoricoAssinaturaRepository _historicoAssinaturaRepository;
        public HistoricoAssinaturaService(AssinaturaService assinaturaService, IHistoricoAssinaturaRepository historicoAssinaturaRepository, PlanoService planoService)
        {
            _assinaturaService = assinaturaService;
            _historicoAssinaturaRepository = historicoAssinaturaRepository;
            _planoService = planoService;
        }

        public void Adicionar(HistoricoAssinatura historicoAssinatura)
        {
            // A caller that leaves these null gets a fixed text instead. Both values are then
            // copied into every history record created below.
            historicoAssinatura.ResponsavelCadastro = historicoAssinatura.ResponsavelCadastro ?? $"void adicionar(historicoassinatura historicoassinatura)";
            historicoAssinatura.ResponsavelAlteracao = historicoAssinatura.ResponsavelAlteracao ?? $"void adicionar(historicoassinatura historicoassinatura)";


            // Every page is loaded into memory before the first record is written, so the write
            // loop works on a fixed snapshot.
            var assinaturas = Assinaturas();

            foreach (var item in assinaturas)
            {
                // Each subscription gets its own try block, so a bad value stops only that
                // subscription. For example, a StoreId that is not a GUID makes Guid.Parse throw.
                // Records already written for its earlier invoices remain.
                try
                {
                    // new Guid() is Guid.Empty. MembroPaiId keeps that value when the subscription
                    // has no StoreId variable.
                    var storeId = new Guid();
                    if (item.CustomVariables.Any(x => x.Name.Equals("StoreId", StringComparison.OrdinalIgnoreCase)))
                    {
                        storeId = Guid.Parse(item.CustomVariables.FirstOrDefault(x => x.Name.Equals("StoreId", StringComparison.OrdinalIgnoreCase)).Value);

                    }

                    ObterAplicativo(item.PlanName, out string app);

                    foreach (var item2 in item.RecentInvoices)
                    {
                        // When parsing fails, TryParse leaves DateTime.MinValue and no exception
                        // is raised. The same holds for CycledAt on the next line.
                        DateTime.TryParse(item2.DueDate, out DateTime dataFatura);
                        DateTime.TryParse(item.CycledAt, out DateTime dataRenovacao);
                        // Turns a Brazilian-formatted amount into dot-decimal text. For example,
                        // "R$ 1.234,56" becomes " 1.234,56", then " 1234,56", then " 1234.56", and
                        // trims to "1234.56". The result is still stored as a string.
                        string total = item2.Total.Replace("R$", "").Replace(".", "").Replace(",", ".").TrimEnd().TrimStart().Trim();

                        // Writes one row per invoice, so a subscription with no recent invoices
                        // produces no history at all.
                        _historicoAssinaturaRepository.Adicionar(new HistoricoAssinatura()
                        {
                            Plano = item.PlanName,
                            DataRenovacao = dataRenovacao,
                            Suspensa = item.Suspended,
                            AssinaturaId = item.Id,
                            PlanoId = item.PlanIdentifier,
                            LojaId = item.CustomerId,
                            Ativo = item.Active,
                            MembroPaiId = storeId,
                            Status = item2.Status,
                            Link = item2.SecureUrl,
                            Total = total,
                            FaturaId = item2.Id,
                            Aplicativo = app,
                            DataFatura = dataFatura,
                            DataAssinatura = item.CreatedAt,
                            DataCadastro = Util.DataHoraBrasilia,
                            DataAlteracao = Util.DataHoraBrasilia,
                            ResponsavelCadastro = historicoAssinatura.ResponsavelCadastro,
                            ResponsavelAlteracao = historicoAssinatura.ResponsavelAlteracao
                        });
                    }
                }
                catch (Exception ex)
                {
                    // The exception only goes to the console; it is not rethrown, and the caller
                    // gets no sign that a subscription was skipped.
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Checks the lower-cased plan name in order, and the first match wins. A plan containing
        /// both "gira" and "tesouro" is labelled "Gira Lead". Any name matching none of the words
        /// falls back to "Programa de Fidelidade".
        /// </summary>
        private void ObterAplicativo(string plano, out string app)
        {
            var aplicativo = "";
            if (Util.ToLowerCase(plano).Contains("gira"))
            {
                aplicativo = "Gira Lead";
            }
            else if (Util.ToLowerCase(plano).Contains("bufunfa") || Util.ToLowerCase(plano).Contains("tostão") || Util.ToLowerCase(plano).Contains("tesouro"))
            {
                aplicativo = "Bufunfa Extra";
            }
            else
            {
                aplicativo = "Programa de Fidelidade";
            }
            app = aplicativo;
        }

        /// <summary>
        /// skip goes 0, 100, 200 and so on after each non-empty page. The loop ends only on an
        /// empty page, so there is always one more Listar call than there are pages with data.
        /// </summary>
        private List<ItemAssinaturaListaModels> Assinaturas()
        {
            var items = new List<ItemAssinaturaListaModels>(0);
            var skip = 0;

            while (true)
            {
                var assinaturaListaModels = _assinaturaService.Listar(skip: skip);

                if (!assinaturaListaModels.Items.Any())
                {
                    break;
                }

                items.AddRange(assinaturaListaModels.Items);

                skip += 100;
            }

            return items;
        }

        public IEnumerable<HistoricoAssinatura> Listar(HistoricoAssinatura historicoAssinatura)
        {
            // Callers needing records must use ListarPor; this entry point always throws.
            throw new NotSupportedException();
        }

        public Resultado ListarPor(HistoricoAssinatura historicoAssinatura)
        {
            // Runs before both queries so that the page query, the count query and the returned
            // Resultado all read the same filled-in Limit and Offset.
            historicoAssinatura.PreencherLimit(historicoAssinatura);

            var result = _historicoAssinaturaRepository.ObterFaturas(historicoAssinatura);

            // The count comes from a separate query from the page itself, letting Resultado report
            // the full record total next to the page limit and offset.
            var total = _historicoAssinaturaRepository.ObterTotal(historicoAssinatura);

            return new Resultado(result, total.TotalRecords, historicoAssinatura.Limit, historicoAssinatura.Offset);
        }

        public HistoricoAssinatura Obter(HistoricoAssinatura historicoAssinatura)
        {
            throw new NotSupportedException();
        }
    }
}
