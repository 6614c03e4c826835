/*
 * Builds two per-store JSON reports and uploads each through the inherited _cdnsClient, returning
 * the HTTPS address from the upload response. GerarDashboard gathers point-engine totals, top
 * prizes, twelve months of client growth, the five most engaged clients with their own point data,
 * this month's birthdays, total and loyal client counts and the mobile app rules, then assembles
 * them into one DashboardViewModel. GerarDashboardNps pages through all quiz answers of the store
 * and reduces them to promoter, neutral and detractor counts and percentages. The two methods
 * share nothing but the injected services and can be called independently.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class DashboardService : BaseService, IDashboardService
    {
        private readonly IPremioRepository _premioRepository;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IMembroClienteService _membroClienteService;
        private readonly IRegrasService _regrasService;
        private readonly IMembroDetalheService _membroDetalheService;
        private readonly IQuizRespostaService _quizRespostaService;

        public DashboardService(IMotorDePontoRepository motorDePontoRepository,
                                IRegrasService regrasService,
                                IMembroClienteService membroClienteService,
                                IPremioRepository premioRepository,
                                IMembroDetalheService membroDetalheService,
                                IQuizRespostaService quizRespostaService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _membroClienteService = membroClienteService;
            _premioRepository = premioRepository;
            _regrasService = regrasService;
            _membroDetalheService = membroDetalheService;
            _quizRespostaService = quizRespostaService;
        }

        // Gera o arquivo JSON do dashboard em dashboard/v2
        public string GerarDashboard(Guid membroPaiId)
        {
            try
            {
                // Obtendo dados do motor de pontos
                var objMotorDePontoGeralJson = _motorDePontoRepository.ObterDadosParaDashboard(membroPaiId);
                // Each repository call returns JSON text, and a null result is replaced by an
                // empty model so later property reads never meet null; the same pattern repeats
                // for the prize, client and loyalty data below.
                var objMotorDePontoGeral = objMotorDePontoGeralJson?.JsonToObject<DashboardMotorDePontoViewModel>() ?? new DashboardMotorDePontoViewModel();

                // TOP 5 Prêmios
                var premiosJson = _premioRepository.ObterTop5ParaODashboard(membroPaiId);
                var premios = premiosJson?.JsonToObject<IList<DashboardPremioTop5ViewModel>>() ?? new List<DashboardPremioTop5ViewModel>(0);

                // Evolução de clientes dos últimos 12 meses - Ele retorna um número acumulado com base nos distintos por mês
                var evolucaoJson = _motorDePontoRepository.ObterEvolucaoUltimos12MesesDashboard(membroPaiId);
                var evolucaoLista = evolucaoJson?.JsonToObject<IList<DashboardEvolucaoDeClientesUltimos12MesesViewModel>>();

                // Periodo is kept as the month label and also parsed with ToDate so the months can
                // be sorted chronologically.
                var evolucao = (evolucaoLista ?? new List<DashboardEvolucaoDeClientesUltimos12MesesViewModel>(0)).Select(item =>
                {
                    return new EvolucaoClientesDashboardViewModel
                    {
                        Data = item.Periodo.ToDate(),
                        DescricaoMes = item.Periodo,
                        Total = item.Total
                    };
                }).ToList();
                Console.WriteLine("Criado lista de clientes em evolução");

                // Sorting oldest first must happen before the loop, because each month's Mes adds
                // the previous month's Mes: monthly Totals 3, 5 and 2 give Mes 3, 8 and 10, while
                // TotalMes keeps 3, 5 and 2 and Ordem becomes 0, 1 and 2.
                evolucao = evolucao.OrderBy(x => x.Data).ToList();
                for (var indexOrdem = 0; indexOrdem < evolucao.Count(); indexOrdem++)
                {
                    evolucao[indexOrdem].Ordem = indexOrdem;
                    evolucao[indexOrdem].TotalMes = evolucao[indexOrdem].Total;
                    if (indexOrdem == 0)
                    {
                        // The first month has no predecessor, so its running total is just its own
                        // Total.
                        evolucao[indexOrdem].Mes = evolucao[indexOrdem].Total;
                        continue;
                    }

                    evolucao[indexOrdem].Mes = evolucao[indexOrdem].Total + evolucao[indexOrdem - 1].Mes;
                    Console.WriteLine("Montando gráfico de evolução de clientes");
                }


                // TOP 5 Clientes Mais Engajados
                var top5ClientesJson = _motorDePontoRepository.ObterTop5ClientesDashboard(membroPaiId);
                var top5Clientes = top5ClientesJson?.JsonToObject<IList<DashboardClientesTop5ViewModel>>() ?? new List<DashboardClientesTop5ViewModel>(0);
                Console.WriteLine("Top 5 clientes");

                // Clients are looked up one by one; the inner try/catch means a failure for one
                // document only logs its message and leaves that client out instead of aborting
                // the whole dashboard.
                var clientes = new List<DataClientesDashboardViewModel>(0);
                // Recupera os dados cadastrais do cliente
                foreach (var item in top5Clientes)
                {
                    try
                    {
                        // Only an active client record of this store with the matching document is
                        // requested; if none comes back, name, e-mail and birth date stay null
                        // while the point figures are still filled in.
                        var cliente = _membroClienteService.Obter(new MembroClientePostgreSql { MembroPaiId = membroPaiId, Documento = item.Documento, Ativo = true });

                        // The same dashboard query as the store-wide one, narrowed by document,
                        // supplies this client's own redemptions, points and activity counts.
                        var objCliente = _motorDePontoRepository.ObterDadosParaDashboard(membroPaiId, item.Documento);
                        var objMotorDePontoCliente = objCliente?.JsonToObject<DashboardMotorDePontoViewModel>() ?? new DashboardMotorDePontoViewModel();

                        var data = new DataClientesDashboardViewModel
                        {
                            Nome = cliente?.Nome,
                            Documento = item.Documento,
                            Email = cliente?.Email,
                            DataNascimento = cliente?.DataNascimento,

                            Resgates = objMotorDePontoCliente.Resgates,
                            Pontos = objMotorDePontoCliente.Disponiveis,
                            Compras = objMotorDePontoCliente.Compras,
                            TotalCompras = objMotorDePontoCliente.TotalCreditos,
                            Depoimentos = objMotorDePontoCliente.TotalDepoimentos,
                            Fotos = objMotorDePontoCliente.TotalFotos,
                            Cupons = objMotorDePontoCliente.TotalCupons,
                            Indicacoes = objMotorDePontoCliente.TotalIndicacoes,
                            Nps = objMotorDePontoCliente.TotalPesquisas,
                        };

                        clientes.Add(data);
                        Console.WriteLine("Montando dashboard de clientes");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }

                // Aniversariantes do dia e do mês
                var aniversariantes = new List<AniversariantesDashboardViewModel>(0);

                // The birthday scan walks each day of the current month in Brasília time, starting
                // at the first day plus three hours, and asks the client service for birthdays on
                // that date in a single page of up to 100000 rows.
                var ano = Util.DataHoraBrasilia.Year;
                var dataAniversario = new DateTime(ano, Util.DataHoraBrasilia.Month, 1).AddHours(3);
                var flag = true;
                while (flag)
                {
                    foreach (var aniversariante in _membroClienteService.ListarAniversariantes(new MembroClientePostgreSql
                    {
                        MembroPaiId = membroPaiId,
                        DataNascimento = dataAniversario,
                        Limit = 100000,
                        Offset = 0
                    }))
                    {
                        try
                        {
                            // Members whose birth month differs from the scanned month are
                            // skipped; a missing birth date makes .Value throw, which the catch
                            // below logs before moving to the next member.
                            if (aniversariante.DataNascimento.Value.Month != dataAniversario.Month)
                                continue;

                            // Every match is added with Periodo "month", and one whose birth day
                            // equals today's day number is added a second time with Periodo "day",
                            // so the same person can appear in both groups.
                            aniversariantes.Add(new AniversariantesDashboardViewModel
                            {
                                DataNascimento = aniversariante.DataNascimento.Value,
                                Documento = aniversariante.Documento,
                                Email = aniversariante.Email,
                                Nome = aniversariante.Nome,
                                Periodo = "month"
                            });

                            if (aniversariante.DataNascimento.Value.Day == Util.DataHoraBrasilia.Day)
                            {
                                aniversariantes.Add(new AniversariantesDashboardViewModel
                                {
                                    DataNascimento = aniversariante.DataNascimento.Value,
                                    Documento = aniversariante.Documento,
                                    Email = aniversariante.Email,
                                    Nome = aniversariante.Nome,
                                    Periodo = "day"
                                });
                            }

                            Console.WriteLine("Montando dashboarde aniversariantes");
                            continue;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            continue;
                        }
                    }

                    // Advancing one day and stopping once the month changes ends the scan after
                    // the month's last day, e.g. 30 passes for a 30-day month.
                    dataAniversario = dataAniversario.AddDays(1.0);
                    if (dataAniversario.Month != Util.DataHoraBrasilia.Month)
                        break;
                }

                // Recupera o total de clientes
                var totalClientes = this._membroClienteService.ObterTotal(new MembroClientePostgreSql()
                {
                    MembroPaiId = membroPaiId
                });

                // Each prize's share is its Total over the summed Total of the top prizes, times
                // 100: totals 30 and 10 give 75 and 25.
                var total = premios.Sum(x => x.Total);
                for (var contador = 0; contador < premios.Count; contador++)
                    premios[contador].Porcentagem = double.Parse(premios[contador].Total.ToString()) / double.Parse(total.ToString()) * 100;

                // The mobile app rules of the store only supply the custom program and points
                // names; the null-conditional chain leaves them null when any level is missing.
                var regra = this._regrasService.Obter(new RegraViewModel()
                {
                    StoreId = membroPaiId,
                    App = SettingsEnum.App.Mobile
                });
                Console.WriteLine("Obtendo regras por loja");

                // Dados de clientes recorrentes e fieis
                var numeroDeClientesFieisJson = _motorDePontoRepository.ObterNumeroDeClientesFieis(membroPaiId);
                var clientesQueResgataram = _motorDePontoRepository.ObterNumeroDeClientesQueResgataram(membroPaiId);

                var clientesFieisViewModel = (numeroDeClientesFieisJson?.JsonToObject<ClientesFieisDashboardViewModel>() ?? new ClientesFieisDashboardViewModel());

                // Loyal and redeeming shares are relative to the store's total client count and
                // are computed only when their count is positive, e.g. 20 loyal clients out of 200
                // give 10; otherwise the percentages keep their default.
                if (clientesFieisViewModel.ClientesFieis > 0)
                    clientesFieisViewModel.PorcetagemDeClientesFieis = clientesFieisViewModel.ClientesFieis / double.Parse(totalClientes.ToString()) * 100;

                if (clientesQueResgataram > 0)
                {
                    clientesFieisViewModel.ClientesQueResgataram = clientesQueResgataram;
                    clientesFieisViewModel.PorcetagemDeClientesQueResgataram = clientesFieisViewModel.ClientesQueResgataram / double.Parse(totalClientes.ToString()) * 100;
                }

                // In the final model EvolucaoClientes is re-sorted newest first and cut to 12
                // months, prize names are shortened with ReduzirTamanhoTexto(35, 0), and program
                // conversion is redeemed times 100 over accumulated points, e.g. 250 of 1000 gives
                // 25, falling back to zero unless both are positive.
                var dashboard = new DashboardViewModel
                {
                    NomePontos = regra?.Regras?.Customizacao?.NomePontos,
                    NomePrograma = regra?.Regras?.Customizacao?.NomePrograma,
                    Resgates = objMotorDePontoGeral.Resgates,
                    Premios = objMotorDePontoGeral.Premios,
                    Pontos = objMotorDePontoGeral.Disponiveis,
                    TotalVendas = objMotorDePontoGeral.TotalVendas,
                    TotalCompras = objMotorDePontoGeral.Compras,
                    TotalPesquisas = objMotorDePontoGeral.TotalPesquisas,
                    TotalIndicacoes = objMotorDePontoGeral.TotalIndicacoes,
                    TotalGamifiacao = objMotorDePontoGeral.TotalGamificacoes,
                    PorcetagemDeClientesFieis = clientesFieisViewModel.PorcetagemDeClientesFieis,
                    ClientesFieis = clientesFieisViewModel.ClientesFieis,
                    TotalCredito = objMotorDePontoGeral.TotalCreditos,
                    Clientes = totalClientes,
                    ClientesMaisEngajados = new ClientesDashboardViewModel()
                    {
                        Total = totalClientes,
                        Clientes = clientes
                    },
                    EvolucaoClientes = evolucao.OrderByDescending((EvolucaoClientesDashboardViewModel x) => x.Data).Take(12),
                    PremiosMaisResgatados = new PremiosDashboardViewModel()
                    {
                        Total = premios.Sum(x => x.Total),
                        Premios = premios.Select(item =>
                        {
                            return new DataPremiosDashboardViewModel
                            {
                                Nome = item.Nome.ReduzirTamanhoTexto(35, 0),
                                Total = item.Total,
                                Porcentagem = item.Porcentagem
                            };
                        })
                    },
                    Aniversariantes = aniversariantes,
                    ConversaoDoPrograma = new ConversaoDoProgramaDashboardViewModel
                    {
                        Porcentagem = (objMotorDePontoGeral.Acumulados > decimal.Zero && objMotorDePontoGeral.Resgatados > decimal.Zero) ? objMotorDePontoGeral.Resgatados * 100 / objMotorDePontoGeral.Acumulados : decimal.Zero,
                        Disponivel = objMotorDePontoGeral.Disponiveis,
                        Total = objMotorDePontoGeral.Acumulados,
                        Utilizado = objMotorDePontoGeral.Resgatados
                    }
                };

                Console.WriteLine("Criando objeto final");

                // The serialized dashboard is posted as a .json file named after the lower-case
                // store id under the store's dashboard/v2 virtual CDN path, and the response's
                // HTTPS address is returned.
                var respose = _cdnsClient.Post(new CdnsModels()
                {
                    Name = membroPaiId.ToString().ToLowerCase(),
                    Path = Settings.File.CaminhoVirtualCdn(membroPaiId, "dashboard/v2"),
                    Extension = "json",
                    Content = dashboard.JsonToString()
                });
                Console.WriteLine("Salvo arquivo");

                return respose.Https;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        // Gera o arquivo JSON do NPS em dashboard/nps/v2
        public string GerarDashboardNps(Guid membroPaiId)
        {
            var respostas = new List<Entities.PostgreSql.QuizRespostaPostgreSql>(0);
            long offset = 0;

            while (true)
            {
                // Answers are fetched 200 at a time, advancing the offset by the page size until a
                // page comes back empty, and all pages are kept in memory before counting.
                var listaQuizResposta = _quizRespostaService.ListarParaExportar(new QuizRespostaViewModel { StoreId = membroPaiId, Offset = offset, Limit = 200 });

                if (!listaQuizResposta.Any())
                    break;

                respostas.AddRange(listaQuizResposta);
                offset += 200;
            }

            // A store with no answers raises an exception, which also keeps the percentage
            // divisions below from dividing by zero.
            if (!respostas.Any())
                throw new Exception("Loja sem respostas NPS");

            decimal totalRespostas = respostas.Count();
            // Scores 9 to 10 count as promoters, 7 to 8 as neutral and 0 to 6 as detractors; a
            // score outside 0 to 10 counts in the total but in no group.
            decimal promotores = respostas.Count(x => x.Nota >= 9 && x.Nota <= 10);
            decimal neutros = respostas.Count(x => x.Nota >= 7 && x.Nota <= 8);
            decimal detratores = respostas.Count(x => x.Nota >= 0 && x.Nota <= 6);

            // Each share is rounded to two decimals, e.g. 6 promoters out of 9 answers give 66.67.
            decimal promotoresPorcentagem = Math.Round(promotores / totalRespostas * 100, 2);
            decimal neutrosPorcentagem = Math.Round(neutros / totalRespostas * 100, 2);
            decimal detratoresPorcentagem = Math.Round(detratores / totalRespostas * 100, 2);

            var json = new DashboardNpsViewModel
            {
                Detratores = detratores,
                Promotores = promotores,
                Neutros = neutros,
                PromotoresPorcentagem = promotoresPorcentagem,
                DetratoresPorcentagem = detratoresPorcentagem,
                NeutrosPorcentagem = neutrosPorcentagem,
                TotalRespostas = totalRespostas
            };

            // Uploaded the same way as the main dashboard, but under dashboard/nps/v2.
            var respose = _cdnsClient.Post(new CdnsModels
            {
                Name = membroPaiId.ToString().ToLowerCase(),
                Path = Settings.File.CaminhoVirtualCdn(membroPaiId, "dashboard/nps/v2"),
                Extension = "json",
                Content = json.JsonToString()
            });
            Console.WriteLine("Salvo arquivo");

            return respose.Https;
        }
    }
}
