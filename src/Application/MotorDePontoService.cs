/*
 * Serves as the application layer of a loyalty points engine. Document-based reads are normalised
 * with ToReplaceCpfCnpj and passed to the PostgreSQL repository, and listings get English labels
 * for their enum codes. ObterSaldo joins the repository balances with the store's loyalty rules to
 * work out money value, minimums and caps; redemption, reversal and manual approval call it first
 * and hand the balance to a debit service. Credit operations pick one injected
 * IMotorDePontoInternoService by its Tipo and delegate to it. EnviarRelatorioDiario builds an HTML
 * report from two repositories and stores it as an unsent dispatch record.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Saldo, RemoveDecimal and CalcularValorEmDinheiro are used here without being declared in
    /// this class, so they are inherited from BaseMotorDePontoService. Saldo is written by the
    /// redemption flows before they hand off to a strategy.
    /// </summary>
    public class MotorDePontoService : MotorDePonto.BaseMotorDePontoService, IMotorDePontoService
    {

        private readonly IMotorDePontoTipoDeResgateService _motorDePontoTipoDeResgateService;
        /// <summary>
        /// This is a second repository from the Sql namespace, separate from the PostgreSQL one
        /// below. It is used only by the second section of the daily report, the one marked as the
        /// old loyalty program.
        /// </summary>
        private readonly Interfaces.Repositories.Sql.IMotorDePontoRepository _motorDePontoAppRepository;

        private readonly IDisparoTemporarioService _disparoTemporarioService;
        private readonly IPreparaEmailService _preparaEmailService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IRegrasService _regrasService;
        private readonly IIntegracaoService _integracaoService;
        private readonly INivelMembroService _nivelClienteService;
        private readonly IMembroClienteService _membroClienteService;
        /// <summary>
        /// Each entry exposes a Tipo, and every operation below takes the first entry whose Tipo
        /// matches. If two registered services share a Tipo, the one enumerated first wins and the
        /// other is never reached.
        /// </summary>
        private readonly IEnumerable<IMotorDePontoInternoService> _motorDePontoExternoService;
        private readonly IMotorDePontoAprovarResgateManualService _motorDePontoAprovarResgateManualService;
        /// <summary>
        /// This is instance state written by ObterSaldo in its rules step and read later in the
        /// same call. After a call it still holds the rules of the most recent balance query made
        /// on this instance.
        /// </summary>
        private RegrasFidelidadePostgreSql regrasFidelidadePostgreSql;



        /// <summary>
        /// All collaborators come from the caller, and the constructor only stores them. None is
        /// checked for null here, so a missing dependency surfaces at its first use.
        /// </summary>
        public MotorDePontoService(
            IMotorDePontoRepository motorDePontoRepository,
            INivelMembroService nivelClienteService,
            IIntegracaoService integracaoService,
            IMembroClienteService membroClienteService,
            IRegrasService regrasService,
            IMotorDePontoTipoDeResgateService motorDePontoTipoDeResgateService,
            IEnumerable<IMotorDePontoInternoService> motorDePontoExternoService,
            IPreparaEmailService preparaEmailService,
            IMotorDePontoAprovarResgateManualService motorDePontoAprovarResgateManualService,
            IDisparoTemporarioService disparoTemporarioService,
            Interfaces.Repositories.Sql.IMotorDePontoRepository motorDePontoAppRepository
        )
        {
            _motorDePontoRepository = motorDePontoRepository;
            _membroClienteService = membroClienteService;
            _nivelClienteService = nivelClienteService;
            _regrasService = regrasService;
            _integracaoService = integracaoService;
            _motorDePontoAprovarResgateManualService = motorDePontoAprovarResgateManualService;
            _preparaEmailService = preparaEmailService;
            _motorDePontoExternoService = motorDePontoExternoService;
            _disparoTemporarioService = disparoTemporarioService;
            _motorDePontoTipoDeResgateService = motorDePontoTipoDeResgateService;
            _motorDePontoAppRepository = motorDePontoAppRepository;
        }

        /// <summary>
        /// Builds one HTML string with per-store and per-type totals for the given date. It uses
        /// the PostgreSQL actions first, then the legacy Sql actions, and queues the result as an
        /// unsent dispatch record. Failures in the legacy section, in single rows and in queuing
        /// are written to the console, so the method itself does not throw for those.
        /// </summary>
        public void EnviarRelatorioDiario(DateTime dataFiltro)
        {
            var acoesDiarias = _motorDePontoRepository.AcoesDiarias(dataFiltro);
            // This counts distinct Ids, not actions. For example, rows (A, Cadastro, 3), (A,
            // Compra, 5) and (B, Compra, 2) give 2.
            var totalDeRegistros = acoesDiarias.GroupBy(x => x.Id).Count();

            var html = new StringBuilder();

            var index = 0;
            long total = 0;
            foreach (var loja in acoesDiarias.GroupBy(x => x.Id))
            {
                // The first row of the group supplies the heading name. All rows of a group share
                // the Id, so any row would match.
                var membro = acoesDiarias.FirstOrDefault(x => x.Id == loja.Key);

                // A break and rule are written between store blocks but not before the first one.
                // That is why index is incremented only after a block is written.
                if (index > 0)
                {
                    html.Append("<br />");
                    html.Append("<hr />");
                }

                html.Append("<strong>" + membro.RazaoSocial.ToUpperCase() + "</strong>");
                html.Append("<br />");

                foreach (var item in acoesDiarias.Where(x => x.Id == loja.Key))
                {
                    // Each row is wrapped on its own, so a failing row is logged and skipped while
                    // the rest of the store's rows are still written.
                    try
                    {
                        html.Append($"{item.Tipo}: <strong>{item.Total}</strong>");
                        html.Append("<br />");
                        total += item.Total;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }

                }

                index++;
            }

            html.Append("<br />");
            html.Append("<strong>Total de ações por tipo:</strong>");
            html.Append("<br />");
            html.Append("<hr />");

            // Per-type totals are summed across every store. With the sample rows above, Compra
            // gives 5 + 2 = 7 and Cadastro gives 3.
            foreach (var item in acoesDiarias.GroupBy(x => x.Tipo))
            {
                html.Append($"Total de {item.Key}: <strong>{item.Sum(x => x.Total)}</strong>");
                html.Append("<br />");
            }

            html.Append("<br />");
            html.Append("<hr />");
            // This is the grand total over all rows, 10 for the sample rows, independent of the
            // per-row try blocks above.
            html.Append($"Total de ações: <strong>{acoesDiarias.Sum(x => x.Total)}</strong>");
            html.Append("<br />");
            html.Append("<br />");
            html.Append("<hr />");
            html.Append("<strong>Ações do fidelidade antigo</strong>");
            html.Append("<hr />");
            html.Append("<br />");

            // This starts at 0, so if the legacy query or its loop throws, that source adds
            // nothing to %total%. Any HTML already appended for it before the failure stays in the
            // report.
            long totalAcoesDiariasAntigas = 0;
            try
            {
                //fidelidade antigo
                var acoesDiariasAntigas = _motorDePontoAppRepository.AcoesDiarias(dataFiltro);
                // The legacy count again counts distinct Ids, and it is added to totalDeRegistros
                // when the %total% placeholder is filled.
                totalAcoesDiariasAntigas = acoesDiariasAntigas.GroupBy(x => x.Id).Count();

                index = 0;
                total = 0;
                foreach (var loja in acoesDiariasAntigas.GroupBy(x => x.Id))
                {
                    var membro = acoesDiariasAntigas.FirstOrDefault(x => x.Id == loja.Key);

                    if (index > 0)
                    {
                        html.Append("<br />");
                        html.Append("<hr />");
                    }

                    // Legacy store blocks are headed by the document of their first row rather
                    // than a company name.
                    html.Append("<strong>" + membro.Documento.ToUpperCase() + "</strong>");
                    html.Append("<br />");

                    foreach (var item in acoesDiariasAntigas.Where(x => x.Id == loja.Key))
                    {
                        try
                        {
                            // Legacy totals are not longs, so each one is converted with ToLong
                            // for the sums. A value that fails conversion only loses that row
                            // through the catch below.
                            html.Append(item.Chave + ": <strong>" + item.Total + "</strong>");
                            html.Append("<br />");
                            total += item.Total.ToLong();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }

                    index++;
                }

                html.Append("<br />");
                html.Append("<strong>Total de ações por tipo:</strong>");
                html.Append("<br />");
                html.Append("<hr />");

                // Legacy rows are grouped by Chave rather than by Tipo for the per-type totals.
                foreach (var item in acoesDiariasAntigas.GroupBy(x => x.Chave))
                {
                    html.Append($"Total de {item.Key}: <strong>{item.Sum(x => x.Total.ToLong())}</strong>");
                    html.Append("<br />");
                }

                html.Append("<br />");
                html.Append("<hr />");
                html.Append($"Total de ações: <strong>{acoesDiariasAntigas.Sum(x => x.Total.ToLong())}</strong>");
                html.Append("<br />");
            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
            }

            // The recipient address comes from the email_report_diario environment variable, and
            // the built HTML is passed to the email template.
            var preparaEmailViewModel = _preparaEmailService.AcoesDiarias(new PreparaEmailViewModel
            {
                AcoesDiarias = new AcoesDiariasPreparaEmailViewModel
                {
                    Assunto = "Relatório de ações diárias internas - Programa de Fidelidade LordaVio",
                    Email = RManager.GetEnvironmentVariable("email_report_diario"),
                    html = html.ToString(),
                    Nome = "LordaVio"
                }
            });

            // The three placeholders are filled after preparation. For example, 2 PostgreSQL
            // stores and 3 legacy stores put 5 in place of %total%, and %html% receives the same
            // HTML string passed in above.
            preparaEmailViewModel.Body = preparaEmailViewModel.Body.Replace("%nome%", "LordaVio");
            preparaEmailViewModel.Body = preparaEmailViewModel.Body.Replace("%total%", (totalDeRegistros + totalAcoesDiariasAntigas).ToString());
            preparaEmailViewModel.Body = preparaEmailViewModel.Body.Replace("%html%", html.ToString());

            try
            {
                // The email is not sent here. The serialized prepared email is stored with Enviado
                // set to false for the dispatch service to pick up, and it is tied to
                // Settings.LojaTesteId and a fixed document.
                var disparoTemporario = new DisparoTemporarioPostgreSql
                {
                    Id = Guid.NewGuid(),
                    Tipo = 10,
                    Template = JsonConvert.SerializeObject(preparaEmailViewModel),
                    ResponsavelCadastro = "enviar-relatorio-diario",
                    Enviado = false,
                    MembroPaiId = Settings.LojaTesteId, //teste
                    Documento = "00000000000000",
                    Ativo = true,
                    Ordem = 9999
                };

                // The key is built from the record's document, its store id and a random integer.
                // Two reports queued for the same store and document therefore get different
                // inputs.
                disparoTemporario.PreencherChave(disparoTemporario.Documento, disparoTemporario.MembroPaiId, new Random().Next());
                _disparoTemporarioService.Adicionar(disparoTemporario);
            }
            catch (Exception e)
            {
                // A failure while queuing is only logged, so the method returns normally even when
                // no dispatch record was stored.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns the accumulated balance for one member of a store. The document is normalised
        /// with ToReplaceCpfCnpj, as in the other document-based lookups in this class.
        /// </summary>
        public decimal ObterPontosAcumulado(MotorDePontoViewModel obj)
        {
            return _motorDePontoRepository.SaldoAcumuladoAteOMomento(new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document.ToReplaceCpfCnpj()
            });
        }

        /// <summary>
        /// Pages the store's customers with Offset and Limit as received. No default limit is
        /// filled in here.
        /// </summary>
        public IEnumerable<MotorDePontoPostgreSql> ListarClientesParaClassificar(MotorDePontoViewModel obj)
        {
            return _motorDePontoRepository.ListarClientesParaClassificar(new MotorDePontoPostgreSql
            {
                Offset = obj.Offset,
                Limit = obj.Limit,
                MembroPaiId = obj.StoreId
            });
        }

        public IEnumerable<MotorDePontoPostgreSql> ListarPorMembroPaiId(MotorDePontoFiltro obj)
        {
            return _motorDePontoRepository.ListarPorMembroPaiId(new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.MembroPaiId
            });
        }

        public IEnumerable<MotorDePontoPostgreSql> ListarPorResponsavelCadastro(MotorDePontoPostgreSql obj)
        {
            return _motorDePontoRepository.ListarPorResponsavelCadastro(obj);
        }


        public MotorDePontoPostgreSql ObterPorPremioId(MotorDePontoViewModel obj)
        {
            return _motorDePontoRepository.ObterPorPremioId(new MotorDePontoPostgreSql()
            {
                PremioId = obj.AwardId
            });
        }

        /// <summary>
        /// PreencherLimit runs before validation so a missing limit is defaulted first, and the
        /// document is normalised only after validation. Each returned row then gets its English
        /// labels filled in place. A second count query supplies the total for paging, because the
        /// list query returns only the current page.
        /// </summary>
        public Resultado ListarPor(MotorDePontoFiltro obj)
        {
            obj.PreencherLimit(obj);
            MotorDePontoPostgreSqlValidation.ValidarParaListar(obj);
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var lista = _motorDePontoRepository.ListarPor(obj);
            foreach (var item in lista)
            {
                PreencherItemsParaOutraLingua(item);
            }

            MotorDePontoPostgreSql total = _motorDePontoRepository.ObterTotalPor(obj);

            return new Resultado(lista, total.TotalRegistros, obj.Limit, obj.Offset);
        }

        /// <summary>
        /// This follows the same validation and normalisation as ListarPor, but there are no
        /// English labels and no separate count query, so the Resultado carries no total.
        /// </summary>
        public Resultado ListarPorParaProcesso(MotorDePontoFiltro obj)
        {
            obj.PreencherLimit(obj);
            MotorDePontoPostgreSqlValidation.ValidarParaListar(obj);
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var resultado = _motorDePontoRepository.ListarPorParaProcesso(obj);
            return new Resultado(resultado, obj.Limit, obj.Offset);
        }

        public MotorDePontoDashboardViewModel ObterDadosParaDashboard(MotorDePontoPostgreSql request)
        {
            request.Documento = request.Documento.ToReplaceCpfCnpj();
            return _motorDePontoRepository.ObterDadosParaDashboard(request);
        }

        public MotorDePontoPostgreSql ObterPorOutroId(Guid storeId, Guid otherId)
        {
            return _motorDePontoRepository.Obter(storeId, otherId);
        }

        /// <summary>
        /// Computes a member's current balance and its money value under the store's rules.
        /// Optional flags add the member's name (ValidMember), level (LevelValid), a minimum-value
        /// check (RedeemValid with Cashback) and a cash-back cap (Cashback).
        /// </summary>
        public MotorDePontoResultPostgreSql ObterSaldo(MotorDePontoViewModel obj)
        {
            // The document is required even in email mode, because in that mode the same field
            // carries the email address.
            obj.Document.IsNullWithMessage("Documento inválido ou não informado (CPF e/ou CNPJ).");

            // When ByEmail equals "email", Document holds an email. It is lowercased, matched
            // against active members of the store, and replaced by that member's document before
            // anything else runs.
            if (obj.ByEmail == "email")
            {
                var membro = _membroClienteService.ObterPorEmail(new MembroClientePostgreSql
                {
                    MembroPaiId = obj.StoreId,
                    Email = obj.Document.ToLowerCase(),
                    Ativo = true,
                    Language = obj.Language
                });

                membro.IsNullWithException("Nenhum cliente encontrado.");
                obj.Document = membro.Documento;
            }

            // Normalisation happens after the email swap, so documents obtained from the member
            // record are normalised too.
            obj.Document = obj.Document.ToReplaceCpfCnpj();
            var motorPonto = new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
            };

            // The repository returns three balances: the current total, the approved part and the
            // pre-approved part. All three are copied into the result.
            MotorDePontoSaldoViewModel saldo = _motorDePontoRepository.SaldoPendenteAprovar(motorPonto);
            // PontosGanhos and PontosSemCasaDecimal are zero because this is a query, not a
            // credit.
            var result = new MotorDePontoResultPostgreSql
            {
                PontosGanhos = 0,
                PontosSemCasaDecimal = 0,

                SaldoDePontoAtual = saldo.Saldo,
                SaldoAprovado = saldo.SaldoAprovado,
                SaldoPreAprovado = saldo.SaldoPreAprovado,
                SaldoDePontoAtualSemCasasDecimais = RemoveDecimal(saldo.Saldo),
                Membro = new MembroMotorDePontoPostgreSql
                {
                    Documento = obj.Document,
                }
            };

            // Member details are optional. A lookup failure is only logged and the balance is
            // still returned.
            try
            {
                if (obj.ValidMember)
                {
                    var membro = _membroClienteService.ObterPor(new MembroClientePostgreSql
                    {
                        Documento = obj.Document,
                        MembroPaiId = obj.StoreId,
                        Ativo = true
                    });

                    // When no active member is found, the null-conditional sets Documento to null,
                    // replacing the normalised document set just above, and Nome also ends up
                    // null.
                    result.Membro.Documento = membro?.Documento;
                    result.Membro.Nome = membro?.Nome;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            try
            {
                // Rules passed in by the caller are reused. Only when they are absent are the
                // store's Web rules fetched.
                var regras = obj.Rules.IsNull() ? _regrasService.Obter(new RegraViewModel { StoreId = obj.StoreId, App = SettingsEnum.App.Web }) : obj.Rules;
                this.regrasFidelidadePostgreSql = regras?.Regras;

                var cashBack = this.regrasFidelidadePostgreSql?.PontosMaisDinheiro;

                // The balance cannot be valued without the cash-back configuration
                // PontosMaisDinheiro. Its absence raises a message in English or Portuguese
                // depending on the request language.
                if (regras == null || this.regrasFidelidadePostgreSql == null || cashBack == null)
                {
                    throw new Exception(RManagerLang.IsUsa(obj.Language) ? "Sorry, we are setting the rule, please try again later." : "Desculpe, estamos definindo a regra, tente novamente mais tarde.");
                }

                // The money value is computed from the current balance and the rules' conversion
                // percentage. PontosNecessarios starts as the whole balance without decimals.
                decimal valorEmDinheiro = CalcularValorEmDinheiro(this.regrasFidelidadePostgreSql.PorcentagemDeConversao, saldo.Saldo);
                result.PontosNecessarios = RemoveDecimal(saldo.Saldo);
                result.TotalSaldoEmDinheiroDisponivel = valorEmDinheiro.AdicionarCasaDecimal(2);

                var nomePontos = regras?.Regras?.Customizacao?.NomePontos;
                // A blank custom points name falls back to "pts".
                result.NomePontos = string.IsNullOrWhiteSpace(nomePontos) ? "pts" : nomePontos;

                if (obj.LevelValid)
                {
                    result = ObterNivel(result, obj.StoreId, obj.Document);
                }

                // The minimum check runs only when both RedeemValid and Cashback are set, and a
                // ValorMinimo of 0 turns it off. For example, a minimum of 20 against a value of
                // 15 throws the insufficient-balance message.
                if (obj.RedeemValid)
                {
                    if (obj.Cashback)
                    {
                        if (cashBack.ValorMinimo > 0)
                        {
                            if (cashBack.ValorMinimo > valorEmDinheiro)
                            {
                                throw new Exception(RManagerLang.IsUsa(obj.Language) ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon." : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
                            }
                        }
                    }
                }

                // The cap depends only on Cashback, not on RedeemValid, and a ValorMaximo of 0
                // turns it off.
                if (obj.Cashback)
                {
                    if (cashBack.ValorMaximo > 0)
                    {
                        if (valorEmDinheiro > cashBack.ValorMaximo)
                        {
                            // Example: a balance of 1000 points worth 50 with a maximum of 30
                            // gives 100 - (30 / 50 * 100) = 40 percent removed. PontosNecessarios
                            // then becomes RemoveDecimal(1000 - 400) = 600, so only the points
                            // behind the capped amount are required.
                            decimal porcentagemRemovidaDoValor = 100 - ((cashBack.ValorMaximo / valorEmDinheiro) * 100);
                            result.PontosNecessarios = RemoveDecimal(result.SaldoDePontoAtual - (result.SaldoDePontoAtual * (porcentagemRemovidaDoValor / 100)));
                            valorEmDinheiro = cashBack.ValorMaximo;
                        }
                    }
                }

                // SaldoEmDinheiroDisponivel holds the capped value, while
                // TotalSaldoEmDinheiroDisponivel, set earlier, keeps the uncapped one. Both are
                // rounded with AdicionarCasaDecimal(2).
                result.SaldoEmDinheiroDisponivel = valorEmDinheiro.AdicionarCasaDecimal(2);
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying only the original message, whatever
                // type was thrown inside the block.
                throw new Exception(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Copies the level description, order and points into the result's Membro. When the member
        /// has no level, the result is returned unchanged.
        /// </summary>
        private MotorDePontoResultPostgreSql ObterNivel(MotorDePontoResultPostgreSql motorDePontoResultPostgreSql, Guid membroPaiId, string documento)
        {
            var nivelMembro = _nivelClienteService.Obter(new NivelMembroViewModel()
            {
                StoreId = membroPaiId,
                Document = documento
            });

            if (nivelMembro == null)
            {
                return motorDePontoResultPostgreSql;
            }

            motorDePontoResultPostgreSql.Membro.Nivel = nivelMembro.ConfiguracaoNivel.Descricao;
            motorDePontoResultPostgreSql.Membro.OrdemNivel = nivelMembro.ConfiguracaoNivel.Ordem;
            motorDePontoResultPostgreSql.Membro.PontosNivel = nivelMembro.ConfiguracaoNivel.Pontos;
            return motorDePontoResultPostgreSql;
        }

        /// <summary>
        /// Only the limit is defaulted here. There is no validation or document normalisation
        /// before the repository call.
        /// </summary>
        public IEnumerable<MotorDePontoPostgreSql> ListarResgatesParaAprovacao(MotorDePontoFiltro obj)
        {
            obj.PreencherLimit(obj);
            return _motorDePontoRepository.ListarResgatesParaAprovacao(obj);
        }

        /// <summary>
        /// Returns the member's statement as view models with both Portuguese and English labels.
        /// Paging information is carried on each item, taken from the row's TotalRegistros.
        /// </summary>
        public Resultado Extrato(MotorDePontoViewModel obj)
        {
            // Page size is capped at 100, so a request for 500 gets 100. Smaller values, including
            // zero, pass through unchanged.
            obj.Limit = obj.Limit > 100 ? 100 : obj.Limit;
            obj.Document = obj.Document.ToReplaceCpfCnpj();

            var filtro = new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
                Limit = obj.Limit,
                Offset = obj.Offset,

            };

            var resultado = _motorDePontoRepository.ListarTodos(filtro);

            IList<MotorDePontoViewModel> extrato = new List<MotorDePontoViewModel>(0);
            foreach (var item in resultado)
            {
                // Portuguese descriptions come from GetDescription on each enum. Dates are
                // formatted as dd/MM/yyyy for Portuguese and yyyy-MM-dd for English.
                MotorDePontoViewModel motornovo = new MotorDePontoViewModel()
                {
                    Limit = obj.Limit,
                    Offset = obj.Offset,
                    TotalRecords = item.TotalRegistros,
                    Id = item.Id,
                    StoreId = item.MembroPaiId,
                    Document = item.Documento,
                    AwardId = item.PremioId,
                    Points = item.Pontos,
                    RealValue = item.ValorReais,
                    Status = item.Status,
                    StatusDescription = item.Status.GetDescription(),
                    Type = item.Tipo,
                    TypeDescription = item.Tipo.GetDescription(),
                    Partner = item.Parceiro,
                    PartnerDescription = item.Parceiro.GetDescription(),
                    PartnerDescriptionUsa = item.Parceiro.GetDescription(),
                    ShopForSale = item.LocalVenda,
                    ShopForSaleDescription = item.LocalVenda.GetDescription(),
                    CurrencyType = item.TipoMoeda,
                    CurrencyTypeDescription = item.TipoMoeda.GetDescription(),
                    CurrencyTypeDescriptionUsa = "Points",
                    ShortDescription = item.DescricaoCurta,
                    ShortDescriptionUsa = item.DescricaoCurtaUsa,
                    LongDescription = item.DescricaoLonga,
                    LongDescriptionUsa = item.DescricaoLongaUsa,
                    Key = item.Chave,
                    Approved = item.Aprovado,
                    ApprovedDescription = item.Aprovado ? "Aprovado" : "Pendente",
                    ApprovedDescriptionUsa = item.Aprovado ? "Approved" : "Pending",
                    DateRegister = item.DataCadastro,
                    DateRegisterDescription = item.DataCadastro.ToString("dd/MM/yyyy"),
                    DateRegisterDescriptionUsa = item.DataCadastro.ToString("yyyy-MM-dd"),
                    Active = item.Ativo,
                    ActiveDescription = item.Ativo ? "Ativo" : "Inativo",
                    ActiveDescriptionUsa = item.Ativo ? "Active" : "Inactive",
                    AccountManager = item.ResponsavelCadastro,
                };

                // The English status, type and sale-channel labels are filled after construction
                // by the overload that writes to the view model.
                PreencherItemsParaOutraLingua(item, motornovo);
                extrato.Add(motornovo);
            }
            return new Resultado(extrato, obj.Limit, obj.Offset);
        }

        /// <summary>
        /// Writes English labels for status, type and sale channel onto the entity itself. Any enum
        /// value without a listed case becomes "Others". The overload below holds the same
        /// mappings, so a new enum value has to be added to both.
        /// </summary>
        private void PreencherItemsParaOutraLingua(MotorDePontoPostgreSql item)
        {
            item.StatusDescriptionUsa = item.Status switch
            {
                SettingsEnum.StatusPontuacao.Debito => "Debit",
                SettingsEnum.StatusPontuacao.Credito => "Credit",
                SettingsEnum.StatusPontuacao.Estornado => "Reversed",
                SettingsEnum.StatusPontuacao.Unificado => "Unified",
                SettingsEnum.StatusPontuacao.Percentual => "Percentage",
                _ => "Others"
            };

            item.TypeDescriptionUsa = item.Tipo switch
            {
                SettingsEnum.TipoPontucacao.Cadastro => "Register",
                SettingsEnum.TipoPontucacao.Aniversario => "Birthday",
                SettingsEnum.TipoPontucacao.Indicacao => "Indication",
                SettingsEnum.TipoPontucacao.Compra => "Purchase",
                SettingsEnum.TipoPontucacao.Pesquisa => "NPS survey",
                SettingsEnum.TipoPontucacao.Foto => "Photo",
                SettingsEnum.TipoPontucacao.Video => "Video",
                SettingsEnum.TipoPontucacao.Depoimento => "Testimony",
                SettingsEnum.TipoPontucacao.EnvioDeCupom => "Coupon",
                SettingsEnum.TipoPontucacao.VerificarStatusFacebook => "Facebook",
                SettingsEnum.TipoPontucacao.VerificarStatusInstagram => "Instagram",
                SettingsEnum.TipoPontucacao.Newsletter => "Newsletter",
                SettingsEnum.TipoPontucacao.TipoDePagamento => "Type of payment",
                SettingsEnum.TipoPontucacao.ProdutoEspecifico => "Specific product",
                SettingsEnum.TipoPontucacao.Nivel => "Level",
                SettingsEnum.TipoPontucacao.CarrinhoAbandonado => "Abandoned cart",
                SettingsEnum.TipoPontucacao.AniversarioCadastro => "Anniversary by registration time",
                SettingsEnum.TipoPontucacao.Resgate => "Redemption",
                SettingsEnum.TipoPontucacao.Estorno => "Reversal",
                SettingsEnum.TipoPontucacao.Visita => "Visit",
                SettingsEnum.TipoPontucacao.AniversarioAnual => "Annual anniversary",
                SettingsEnum.TipoPontucacao.WhatsApp => "WhatsApp",
                SettingsEnum.TipoPontucacao.Carnaval => "Carnival",
                SettingsEnum.TipoPontucacao.DiaDoConsumidor => "Consumer Day",
                SettingsEnum.TipoPontucacao.DiaInternacionalDaMulher => "International women's Day",
                SettingsEnum.TipoPontucacao.DiaDoOrgulhoNerd => "Nerd pride day",
                SettingsEnum.TipoPontucacao.Pascoa => "Easter",
                SettingsEnum.TipoPontucacao.DiaDoFreteGratis => "Free shipping day",
                SettingsEnum.TipoPontucacao.DiaDasMaes => "Mothers day",
                SettingsEnum.TipoPontucacao.DiaDosNamorados => "Valentine's day",
                SettingsEnum.TipoPontucacao.DiaDoPais => "Country day",
                SettingsEnum.TipoPontucacao.DiaDoCliente => "Customer day",
                SettingsEnum.TipoPontucacao.DiaDasCriancas => "Children's day",
                SettingsEnum.TipoPontucacao.DiaDoSolteiro => "Singles day",
                SettingsEnum.TipoPontucacao.BlackFriday => "Black friday",
                SettingsEnum.TipoPontucacao.CyberMonday => "Cyber monday",
                SettingsEnum.TipoPontucacao.MerryChristmas => "Merry christmas",
                SettingsEnum.TipoPontucacao.HappyNewYear => "Happy new year",
                SettingsEnum.TipoPontucacao.SetembroAmarelo => "Yellow september",
                SettingsEnum.TipoPontucacao.OutubroRosa => "Pink october",
                SettingsEnum.TipoPontucacao.NovembroAzul => "Blue november",
                SettingsEnum.TipoPontucacao.ConscienciaNegra => "Black consciousness",
                SettingsEnum.TipoPontucacao.DiaDoSoldado => "Soldier day",
                SettingsEnum.TipoPontucacao.IndicacaoQuemIndicou => "Who nominated",
                _ => "Others"
            };

            // Every sale channel is mapped to a fixed English label. Unlisted values fall back to
            // "Others", the same label used for Outros.
            item.ShopForSaleDescriptionUsa = item.LocalVenda switch
            {
                SettingsEnum.LocalVenda.Outros => "Others",
                SettingsEnum.LocalVenda.Admin => "Administrator",
                SettingsEnum.LocalVenda.Tablet => "Tablet",
                SettingsEnum.LocalVenda.Telefone => "Cell phone",
                SettingsEnum.LocalVenda.ECommerce => "E-commerce / API",
                SettingsEnum.LocalVenda.ERP => "ERP",
                SettingsEnum.LocalVenda.PDV => "PDV",

                _ => "Others"
            };
        }

        /// <summary>
        /// This holds the same mappings as the overload above, but it writes to the view model
        /// built in Extrato and leaves the entity untouched.
        /// </summary>
        private void PreencherItemsParaOutraLingua(MotorDePontoPostgreSql item, MotorDePontoViewModel viewModel)
        {
            viewModel.StatusDescriptionUsa = item.Status switch
            {
                SettingsEnum.StatusPontuacao.Debito => "Debit",
                SettingsEnum.StatusPontuacao.Credito => "Credit",
                SettingsEnum.StatusPontuacao.Estornado => "Reversed",
                SettingsEnum.StatusPontuacao.Unificado => "Unified",
                SettingsEnum.StatusPontuacao.Percentual => "Percentage",
                _ => "Others"
            };

            viewModel.TypeDescriptionUsa = item.Tipo switch
            {
                SettingsEnum.TipoPontucacao.Cadastro => "Register",
                SettingsEnum.TipoPontucacao.Aniversario => "Birthday",
                SettingsEnum.TipoPontucacao.Indicacao => "Indication",
                SettingsEnum.TipoPontucacao.Compra => "Purchase",
                SettingsEnum.TipoPontucacao.Pesquisa => "NPS survey",
                SettingsEnum.TipoPontucacao.Foto => "Photo",
                SettingsEnum.TipoPontucacao.Video => "Video",
                SettingsEnum.TipoPontucacao.Depoimento => "Testimony",
                SettingsEnum.TipoPontucacao.EnvioDeCupom => "Coupon",
                SettingsEnum.TipoPontucacao.VerificarStatusFacebook => "Facebook",
                SettingsEnum.TipoPontucacao.VerificarStatusInstagram => "Instagram",
                SettingsEnum.TipoPontucacao.Newsletter => "Newsletter",
                SettingsEnum.TipoPontucacao.TipoDePagamento => "Type of payment",
                SettingsEnum.TipoPontucacao.ProdutoEspecifico => "Specific product",
                SettingsEnum.TipoPontucacao.Nivel => "Level",
                SettingsEnum.TipoPontucacao.CarrinhoAbandonado => "Abandoned cart",
                SettingsEnum.TipoPontucacao.AniversarioCadastro => "Anniversary by registration time",
                SettingsEnum.TipoPontucacao.Resgate => "Redemption",
                SettingsEnum.TipoPontucacao.Estorno => "Reversal",
                SettingsEnum.TipoPontucacao.Visita => "Visit",
                SettingsEnum.TipoPontucacao.AniversarioAnual => "Annual anniversary",
                SettingsEnum.TipoPontucacao.WhatsApp => "WhatsApp",
                SettingsEnum.TipoPontucacao.Carnaval => "Carnival",
                SettingsEnum.TipoPontucacao.DiaDoConsumidor => "Consumer Day",
                SettingsEnum.TipoPontucacao.DiaInternacionalDaMulher => "International women's Day",
                SettingsEnum.TipoPontucacao.DiaDoOrgulhoNerd => "Nerd pride day",
                SettingsEnum.TipoPontucacao.Pascoa => "Easter",
                SettingsEnum.TipoPontucacao.DiaDoFreteGratis => "Free shipping day",
                SettingsEnum.TipoPontucacao.DiaDasMaes => "Mothers day",
                SettingsEnum.TipoPontucacao.DiaDosNamorados => "Valentine's day",
                SettingsEnum.TipoPontucacao.DiaDoPais => "Country day",
                SettingsEnum.TipoPontucacao.DiaDoCliente => "Customer day",
                SettingsEnum.TipoPontucacao.DiaDasCriancas => "Children's day",
                SettingsEnum.TipoPontucacao.DiaDoSolteiro => "Singles day",
                SettingsEnum.TipoPontucacao.BlackFriday => "Black friday",
                SettingsEnum.TipoPontucacao.CyberMonday => "Cyber monday",
                SettingsEnum.TipoPontucacao.MerryChristmas => "Merry christmas",
                SettingsEnum.TipoPontucacao.HappyNewYear => "Happy new year",
                SettingsEnum.TipoPontucacao.SetembroAmarelo => "Yellow september",
                SettingsEnum.TipoPontucacao.OutubroRosa => "Pink october",
                SettingsEnum.TipoPontucacao.NovembroAzul => "Blue november",
                SettingsEnum.TipoPontucacao.ConscienciaNegra => "Black consciousness",
                SettingsEnum.TipoPontucacao.DiaDoSoldado => "Soldier day",
                SettingsEnum.TipoPontucacao.IndicacaoQuemIndicou => "Who nominated",
                _ => "Others"
            };

            viewModel.ShopForSaleDescriptionUsa = item.LocalVenda switch
            {
                SettingsEnum.LocalVenda.Outros => "Others",
                SettingsEnum.LocalVenda.Admin => "Administrator",
                SettingsEnum.LocalVenda.Tablet => "Tablet",
                SettingsEnum.LocalVenda.Telefone => "Cell phone",
                SettingsEnum.LocalVenda.ECommerce => "E-commerce / API",
                SettingsEnum.LocalVenda.ERP => "ERP",
                SettingsEnum.LocalVenda.PDV => "PDV",

                _ => "Others"
            };
        }


        /// <summary>
        /// Only the date part of the argument is used. The window runs from 00:00:00.001 to
        /// 23:59:59.999 of that day, and both DateTime values are built with unspecified kind.
        /// </summary>
        public MotorDePontoReportDiarioInteracoesViewModel ReportDiarioInteracoes(DateTime data)
        {
            var filtro = new MotorDePontoFiltro
            {
                DataInicial = new DateTime(data.Year, data.Month, data.Day, 00, 00, 00, 001),
                DataFinal = new DateTime(data.Year, data.Month, data.Day, 23, 59, 59, 999)
            };

            return _motorDePontoRepository.ReportDiarioInteracoes(filtro);
        }

        /// <summary>
        /// Partner redemption runs in four steps. It fills in missing rules and integration
        /// settings, computes the balance with the minimum check active, picks a redemption
        /// strategy from the request and balance, and lets that strategy debit the partner.
        /// </summary>
        public MotorDePontoResultPostgreSql ResgatarPorParceiro(MotorDePontoViewModel request)
        {
            // Missing rules are fetched with Resgate set and only the ativo and configuracao
            // columns requested. Rules without a Regras part are treated as missing.
            request.Rules = request.Rules.IsNull() || request.Rules.Regras.IsNull() ? _regrasService.Obter(new
                RegraViewModel
            { Resgate = true, StoreId = request.StoreId, App = SettingsEnum.App.Web, Fields = "ativo, configuracao" }) : request.Rules;

            // The integration is fetched by store and partner group only when the caller did not
            // supply one. The Fields list limits which columns come back.
            request.Intragration = request.Intragration ?? _integracaoService.Obter(new IntegracaoViewModel
            {
                StoreId = request.StoreId,
                GroupPartnerId = request.PartnerGroupId,
                Fields = "resgatemanual, ativo, apikey, usuario, senha, chaveseguranca, dominio, subdominioparceiro",
            });

            // ValidMember is false so no member lookup runs. RedeemValid is true, so the minimum
            // check applies when Cashback is set. The balance goes into the inherited Saldo and is
            // also passed to TipoResgate.
            Saldo = ObterSaldo(new MotorDePontoViewModel
            {
                Rules = request.Rules,
                Document = request.Document,
                StoreId = request.StoreId,
                Cashback = request.Cashback,
                ApproveRescue = request.ApproveRescue,
                Intragration = request.Intragration,
                ValidMember = false,
                RedeemValid = true
            });


            var tipo = _motorDePontoTipoDeResgateService.TipoResgate(new TipoResgateViewModel
            {
                MotorDePonto = request,
                Saldo = Saldo
            });
            // Both the chosen type and its strategy service must be present before DebitoParceiro
            // is called on that service.
            tipo.IsNullWithException();
            tipo.MotorDePontoTipoResgateService.IsNullWithException();

            return tipo.MotorDePontoTipoResgateService.DebitoParceiro(tipo);
        }

        /// <summary>
        /// Remover
        /// </summary>
        [Obsolete("Remover")]
        public MotorDePontoResultPostgreSql OldResgatarPorParceiro(MotorDePontoViewModel obj)
        {
            // Uses the injected Resgate service directly instead of TipoResgate. Its Saldo
            // property is set before DebitoParceiro, so the service sees the balance computed
            // here.
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Resgate);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            service.Saldo = ObterSaldo(new MotorDePontoViewModel
            {
                Rules = obj.Rules,
                Document = obj.Document,
                StoreId = obj.StoreId,
                Cashback = obj.Cashback,
                ApproveRescue = obj.ApproveRescue,
                ValidMember = false,
                RedeemValid = true
            });

            return service.DebitoParceiro(obj);
        }

        /// <summary>
        /// Redeems through the injected Resgate service. The balance call sets neither Cashback nor
        /// the integration, so the minimum check and the cash-back cap are both skipped.
        /// </summary>
        public MotorDePontoResultPostgreSql Resgatar(MotorDePontoViewModel request)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Resgate);
            service.IsNullWithException();

            request.Rules = request.Rules.IsNull() || request.Rules.Regras.IsNull() ? _regrasService.Obter(new
                RegraViewModel
            { StoreId = request.StoreId, App = SettingsEnum.App.Web }) : request.Rules;

            // Saldo is assigned on the service before Debito is called, so the debit works from
            // the balance computed here.
            service.Saldo = ObterSaldo(new MotorDePontoViewModel
            {
                Rules = request.Rules,
                Document = request.Document,
                StoreId = request.StoreId,
                ValidMember = false,
                RedeemValid = true
            });

            return service.Debito(request);
        }

        /// <summary>
        /// Marks one statement entry, found by its key, as approved or not. It appends the given
        /// descriptions, records who changed it and when, and saves through the repository.
        /// </summary>
        public void AprovarOuReprovar(MotorDePontoViewModel obj)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(obj.Key))
                {
                    throw new Exception("Informe a chave que deseja alterar");
                }

                if (string.IsNullOrWhiteSpace(obj.ResponsibleForChange))
                {
                    throw new Exception("Informe o responsável pela alteração");
                }

                var extrato = _motorDePontoRepository.Obter(new MotorDePontoPostgreSql
                {
                    Chave = obj.Key
                });

                extrato.Aprovado = obj.Approved;
                // A line break is always appended, even when no new description is given, so each
                // call adds at least one newline to both descriptions.
                extrato.DescricaoCurta = extrato.DescricaoCurta + Environment.NewLine + (!string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "");
                extrato.DescricaoLonga = extrato.DescricaoLonga + Environment.NewLine + (!string.IsNullOrWhiteSpace(obj.LongDescription) ? obj.LongDescription : "");
                extrato.ResponsavelAlteracao = obj.ResponsibleForChange;
                // The change time is taken from Util.DataHoraBrasilia.
                extrato.DataAlteracao = Util.DataHoraBrasilia;

                _motorDePontoRepository.AprovarOuReprovar(extrato);
            }
            catch (Exception error)
            {
                // A message containing "duplicate key" is turned into the localized
                // already-registered text. With no Language set, the new exception's message is
                // null.
                if (error.Message.Contains("duplicate key"))
                {
                    throw new Exception(obj.Language == null ? null : RManagerLang.JaCadastrado(obj.Language, null));
                }

                throw error;
            }
        }

        /// <summary>
        /// This mirrors ResgatarPorParceiro without the integration lookup or strategy selection.
        /// The debit always goes through the manual-approval service, with the freshly computed
        /// balance.
        /// </summary>
        public MotorDePontoResultPostgreSql AprovarResgateManual(MotorDePontoViewModel request)
        {
            request.Rules = request.Rules.IsNull() || request.Rules.Regras.IsNull() ? _regrasService.Obter(new
                RegraViewModel
            { Resgate = true, StoreId = request.StoreId, App = SettingsEnum.App.Web, Fields = "ativo, configuracao" }) : request.Rules;

            Saldo = ObterSaldo(new MotorDePontoViewModel
            {
                Rules = request.Rules,
                Document = request.Document,
                StoreId = request.StoreId,
                Cashback = request.Cashback,
                ApproveRescue = request.ApproveRescue,
                ValidMember = false,
                RedeemValid = true
            });

            var tipo = new TipoResgateViewModel
            {
                MotorDePonto = request,
                Saldo = Saldo
            };

            return _motorDePontoAprovarResgateManualService.DebitoParceiro(tipo);
        }

        /// <summary>
        /// Reversal uses the service registered for Estorno. It follows the same rules, balance and
        /// Debito sequence as Resgatar.
        /// </summary>
        public MotorDePontoResultPostgreSql Estornar(MotorDePontoViewModel request)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Estorno);
            service.IsNullWithException();

            request.Rules = request.Rules.IsNull() || request.Rules.Regras.IsNull() ? _regrasService.Obter(new
                RegraViewModel
            { StoreId = request.StoreId, App = SettingsEnum.App.Web }) : request.Rules;

            service.Saldo = ObterSaldo(new MotorDePontoViewModel
            {
                Rules = request.Rules,
                Document = request.Document,
                StoreId = request.StoreId,
                ValidMember = false,
                RedeemValid = true
            });

            return service.Debito(request);
        }

        /// <summary>
        /// Every credit operation here has the same shape: find the service registered for one
        /// Tipo, fail if none exists, and pass the request unchanged to its Credito.
        /// </summary>
        public MotorDePontoResultPostgreSql Cadastro(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Cadastro);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        public MotorDePontoResultPostgreSql Aniversario(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Aniversario);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        /// <summary>
        /// With SettingsValid, the store's Web rules are fetched and replace any rules on the
        /// request, and their absence is an error. Purchases tied to a partner other than Nenhum
        /// must have rules by the time Credito runs.
        /// </summary>
        public MotorDePontoResultPostgreSql Compra(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Compra);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            if (obj.SettingsValid)
            {
                var settings = _regrasService.Obter(new RegraViewModel
                {
                    StoreId = obj.StoreId,
                    App = SettingsEnum.App.Web
                });

                if (settings == null)
                {
                    throw new Exception("Nenhuma regra configurada, verifique.");
                }

                obj.Rules = settings;
            }

            if (obj.Partner != SettingsEnum.Parceiros.Nenhum && obj.Rules == null)
            {
                throw new Exception("Informe a regra.");
            }

            return service.Credito(obj);
        }
        /// <summary>
        /// Credits a coupon submission through the EnvioDeCupom service, using the same
        /// lookup-then-Credito pattern.
        /// </summary>
        public MotorDePontoResultPostgreSql EnvioDeCupom(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.EnvioDeCupom);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        /// <summary>
        /// This credits the Indicacao type. QuemIndico, below, uses the separate
        /// IndicacaoQuemIndicou service.
        /// </summary>
        public MotorDePontoResultPostgreSql Indicacao(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Indicacao);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        public MotorDePontoResultPostgreSql QuemIndico(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.IndicacaoQuemIndicou);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        /// <summary>
        /// Credits a survey answer through the service registered for Pesquisa.
        /// </summary>
        public MotorDePontoResultPostgreSql Pesquisa(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Pesquisa);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        /// <summary>
        /// Credits a photo submission through the service registered for Foto.
        /// </summary>
        public MotorDePontoResultPostgreSql EnvioDeFoto(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Foto);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }
        /// <summary>
        /// Credits a testimony through the service registered for Depoimento.
        /// </summary>
        public MotorDePontoResultPostgreSql EnvioDeDepoimento(MotorDePontoViewModel obj)
        {
            IMotorDePontoInternoService service = _motorDePontoExternoService.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Depoimento);
            if (service == null)
            {
                throw new Exception("Nenhum serviço encontrado.");
            }

            return service.Credito(obj);
        }

        /// <summary>
        /// Remover após a migração do banco
        /// </summary>
        [Obsolete("Remover após a migração do banco")]
        public MotorDePontoResultPostgreSql ResgatarValorEmReais(MotorDePontoViewModel request)
        {
            // Every call returns null.
            return null;
        }

        /// <summary>
        /// Remover após a migração do banco
        /// </summary>
        [Obsolete("Remover após a migração do banco")]

        public void Migrar(MotorDePontoPostgreSql request, decimal porcentagemDeConversao)
        {
            // The money value is computed from the record's own points and the given conversion
            // percentage before the record is added.
            request.ValorConvertidoEmReais = CalcularValorEmDinheiro(porcentagemDeConversao, request.Pontos);
            _motorDePontoRepository.Adicionar(request);
        }

        /// <summary>
        /// Remover após a migração do banco
        /// </summary>
        [Obsolete("Remover após a migração do banco")]
        public void AtualizarValorCredito(MotorDePontoPostgreSql request, decimal porcentagemDeConversao)
        {
            try
            {
                // Recomputes the money value from the record's points before updating it. A
                // duplicate-key failure is reported with the localized already-registered message.
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(porcentagemDeConversao, request.Pontos);
                _motorDePontoRepository.AtualizarValorCredito(request);
            }
            catch (Exception error)
            {
                if (error.Message.Contains("duplicate key"))
                {
                    throw new Exception(RManagerLang.JaCadastrado(request.Language));
                }

                throw error;
            }
        }

    }
}
