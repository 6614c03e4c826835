/*
 * Pushes billing data into Nibo in two stages: optional company registration, then posting of
 * receipts and fees. Registration lists Nibo clients and e-mails a report of those without a
 * document type. It then pages through every Vindi customer, creates any that are missing in Nibo,
 * and stores each Nibo/Vindi id pair in the NiboIugu repository. Posting reads pending payment
 * records kept as JSON in Redis database 8 and matches each to its latest Vindi transaction and
 * the stored id pair. It creates and settles a receivable, plus a payable when there is a fee,
 * then deletes the Redis key. Reports are queued on RabbitMQ as compressed e-mail messages.
 */
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;
using LordaVio.Shared.Data.Partners.Outros.Nibo.Services;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace LordaVio.Shared.Domain.Application.NiboIntegrador
{
    /// <summary>
    /// All collaborators are readonly fields set in the constructor, so nothing from one Executar
    /// call is kept in memory for the next. Progress between runs lives only in Redis and the
    /// repositories.
    /// </summary>
    public class NiboVindiService : BaseService, INiboVindiService
    {
        #region Private Properties
        private readonly INiboIuguRepository _niboIuguRepository;
        private readonly ClienteService _clienteNiboService;
        private readonly ILancamentoNiboRepository _lancamentoNiboRepository;
        private readonly ILojaRepository _lojaRepository;
        private readonly IDatabase _databaseAsync;
        private readonly RecebimentoService _recebimentoService;
        private readonly PagamentoService _pagamentoService;
        private readonly ILojaIntegragoesExternasRepository _lojaIntegragoesExternasRepository;

        //Conta: programa de fidelidade
        private const string AccountId = "0c85bc71-9acf-4249-9c8e-a94ca2c49ee3";

        /// <summary>
        /// Fixed stakeholder for every fee payable built in Pagar. Receivables use the customer's
        /// own Nibo id as stakeholder instead.
        /// </summary>
        private const string StakeholderId = "550b8652-6578-4bf2-9223-9eb80adadff4";

        //Programa de fidelidade: Planos mensais
        private const string CategoryId = "ddafe43f-a827-4383-8d4d-fac30ac716be";

        private readonly IRedisService _redisService;
        /// <summary>
        /// Listing keys is a server operation in StackExchange.Redis, not a database one. This
        /// handle exists so ObterFaturamentoUpload can enumerate database 8.
        /// </summary>
        private readonly IServer _serverRedis;
        private readonly IConnectionMultiplexer _connection;

        private readonly IVindiTransacaoService _vindiTransacaoService;
        private readonly IVindiAssinaturaService _vindiAssinaturaService;
        private readonly IVindiClienteService _vindiClienteService;
        private readonly IPreparaEmailService _preparaEmailService;
        private readonly IRabbitMqService _rabbitMqService;
        private static string _server
        {
            get
            {
                // Takes the first comma-separated entry of the environment variable, which in a
                // StackExchange.Redis configuration string is an endpoint. If the variable is
                // absent, Split on null throws, and that happens inside the constructor.
                return Environment.GetEnvironmentVariable("FM-lordavioredis").Split(',')[0];
            }
        }
        /// <summary>
        /// One index serves GetDatabase and GetServer().Keys, so pending records are read and
        /// deleted in the same database. Changing it moves both.
        /// </summary>
        private static int _databaseName => 8;

        /// <summary>
        /// Evaluated on every access. AdicionarNaFila reads it three times, so
        /// RabbitConnectionViewModel is called three times per message.
        /// </summary>
        private RabbitConnectionViewModel connectionViewModel => _rabbitMqService.RabbitConnectionViewModel(NomeProjeto, _versao);
        #endregion

        #region Constructors
        /// <summary>
        /// Besides storing dependencies, it opens the Redis database and server handles from the
        /// shared connection. The connection must therefore be usable, and _server must resolve,
        /// when the service is built.
        /// </summary>
        public NiboVindiService(
            IVindiAssinaturaService vindiAssinaturaService,
            IVindiClienteService vindiClienteService,
            IPreparaEmailService preparaEmailService,
            IRabbitMqService rabbitMqService,
            ILojaRepository lojaRepository,
            ClienteService clienteNiboService,
            INiboIuguRepository niboIuguRespository,
            IVindiTransacaoService vindiTransacaoService,
            ILancamentoNiboRepository lancamentoNiboRepository,
            RecebimentoService recebimentoService,
            IRedisService redisService,
            PagamentoService pagamentoService,
            ILojaIntegragoesExternasRepository lojaIntegragoesExternasRepository)
        {
            _vindiAssinaturaService = vindiAssinaturaService;
            _vindiClienteService = vindiClienteService;
            _preparaEmailService = preparaEmailService;
            _rabbitMqService = rabbitMqService;
            _clienteNiboService = clienteNiboService;
            _niboIuguRepository = niboIuguRespository;
            _lojaRepository = lojaRepository;
            _vindiTransacaoService = vindiTransacaoService;
            _lancamentoNiboRepository = lancamentoNiboRepository;
            _recebimentoService = recebimentoService;
            _redisService = redisService;
            _connection = _redisService.Connection;
            _databaseAsync = _connection.GetDatabase(_databaseName);
            _serverRedis = _connection.GetServer(_server);
            _pagamentoService = pagamentoService;
            _lojaIntegragoesExternasRepository = lojaIntegragoesExternasRepository;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Registration runs first so that Nibo clients and id pairs created in this run already
        /// exist when receipts are posted. awaitExec goes to ConfigureAwait; false lets
        /// continuations resume on any thread.
        /// </summary>
        public async Task Executar(int dias = 2, bool cadastrarEmpresa = true, bool awaitExec = false)
        {
            if (cadastrarEmpresa)
            {
                await this.CadastrarEmpresasNoNibo().ConfigureAwait(awaitExec);
            }
            await this.CadastrarRecebimentoETaxa(dias).ConfigureAwait(awaitExec);
        }
        #endregion

        #region Private Methods
        private async Task CadastrarEmpresasNoNibo()
        {
            // The incomplete-registration report is built from the full list before filtering.
            // Clients without a document type are reported and then excluded from matching.
            var itensNibo = this.ListarClientesNibo();
            this.EnviarParaAFila(itensNibo);

            itensNibo.Items = itensNibo.Items.Where(x => x.Document.Type != null).ToList();
            // If no Nibo client has a document type, Vindi is not paged at all.
            if (!itensNibo.Items.Any())
            {
                return;
            }

            var page = 1;
            var customers = new List<Data.Partners.Outros.Vindi.Models.CustomerClienteVindiModel>(0);
            var filtroCliente = new FiltroClienteViewModel
            {
                Page = page,
                PerPage = 100
            };
            // Requests pages of 100 until one is null or empty, buffering all customers before any
            // write. For example, 250 customers give pages 1–3 with 100, 100 and 50 entries, and a
            // fourth, empty request ends the loop.
            while (true)
            {
                var resultVindi = _vindiClienteService.Listar(filtroCliente);
                if (Util.IsNull(resultVindi) || !resultVindi.Customers.Any())
                {
                    break;
                }
                customers.AddRange(resultVindi.Customers);
                page += 1;
                filtroCliente.Page = page;
            }

            // Loaded once before the loop, so id pairs added during this loop are not seen by
            // later iterations.
            IEnumerable<NiboIuguPostgreSql>? obterTodosIds = _niboIuguRepository.Listar(new NiboIuguPostgreSql());

            var i = 0;
            foreach (var item in customers)
            {
                // Each customer has its own try, so an exception from AdicionarEmpresa or the
                // repository skips only that customer, silently.
                try
                {
                    i += 1;
                    // Customers without a Code are skipped. AdicionarEmpresa parses Code as a Guid
                    // to find the partner store.
                    if (string.IsNullOrWhiteSpace(item.Code))
                    {
                        continue;
                    }

                    // Compares the Nibo document number, after ToReplaceCpfCnpj, with the Vindi
                    // RegistryCode as it stands.
                    ItemClienteModels? itemClienteNibo = itensNibo.Items.FirstOrDefault(x => x.Document.Number?.ToReplaceCpfCnpj() == item.RegistryCode);
                    // A missing match, or a match with a blank Id, creates the client in Nibo. A
                    // Nibo error thrown there ends this customer's iteration.
                    if (itemClienteNibo is null || string.IsNullOrWhiteSpace(itemClienteNibo?.Id))
                    {
                        itemClienteNibo = AdicionarEmpresa(item);
                    }

                    // The Vindi customer id goes into the IdIugu column alongside the Nibo id and
                    // registry code. PreencherChave then fills Chave, which is compared with the
                    // stored rows.
                    var niboIugu = new NiboIuguPostgreSql
                    {
                        IdNibo = itemClienteNibo?.Id,
                        IdIugu = item.Id.ToString(),
                        Cnpj = item.RegistryCode
                    };
                    niboIugu.PreencherChave(niboIugu, _localizers);

                    if (obterTodosIds.Any(x => x.Chave == niboIugu.Chave))
                    {
                        _niboIuguRepository.Adicionar(niboIugu);
                        continue;
                    }
                        
                    try
                    {
                        _niboIuguRepository.Adicionar(niboIugu);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Processes each pending Redis record in ascending DataDaTransacao order. It posts a
        /// receivable and an optional fee payable, saves LancamentoNibo rows, deletes the key once
        /// the fee is posted, and accumulates an HTML report.
        /// </summary>
        private async Task CadastrarRecebimentoETaxa(int dias = 2)
        {
            StringBuilder? contentLog = new StringBuilder(0);
            contentLog.AppendLine("Olá pessoal,");
            contentLog.AppendLine("<br /><br />");
            // The report header shows the current Brasília time.
            contentLog.AppendLine($"Veja os lançamentos enviados ao Nibo em: {Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")}.");
            contentLog.AppendLine("<br /><br />");

            // All posted entries are loaded once and then searched by IdIugu, which holds the
            // Redis record id.
            IEnumerable<LancamentoNiboPostgreSql>? all = _lancamentoNiboRepository.Listar(new LancamentoNiboPostgreSql());

            var objFaturamento = await this.ObterFaturamentoUpload();
            if (objFaturamento.Any())
            {
                var totalLancamento = 0M;
                var totalTaxaNibo = 0M;
                var itens = objFaturamento.OrderBy(x => x.DataDaTransacao).ToList();
                foreach (var item in itens)
                {
                    // Any exception for a record, including those thrown by Receber and Pagar, is
                    // only written to the console. The record's Redis key stays in place, so the
                    // next run reads it again.
                    try
                    {
                        // The record id is parsed with Util.ToInt and used as the authorization id
                        // filter. The newest transaction by CreatedAt is then used.
                        TransacaoVindiModel? objTransacaoVindi = _vindiTransacaoService.ListarTransacoes(new FiltroTransacaoVindiViewModel
                        {
                            AuthorizationId = Util.ToInt(item.Id)
                        });
                        if (objTransacaoVindi is null || !objTransacaoVindi.Transactions.Any())
                        {
                            continue;
                        }
                        TransactionTransacaoVindiModel? objTransacao = objTransacaoVindi.Transactions.OrderByDescending(x => x.CreatedAt).FirstOrDefault();

                        var foiCriado = all.FirstOrDefault(x => x.IdIugu == item.Id);
                        // When Baixado accepts the entry already stored for this record, only the
                        // Redis key is removed and nothing is posted.
                        if (LancamentoNiboSqliteValidation.Baixado(foiCriado))
                        {
                            _databaseAsync.KeyDelete(item.Id);
                            continue;
                        }

                        // The customer's id pair must have been stored by CadastrarEmpresasNoNibo.
                        // Without it the record is skipped and its key is kept.
                        NiboIuguPostgreSql? objNiboIugu = _niboIuguRepository.ObterPor(new NiboIuguPostgreSql
                        {
                            IdIugu = objTransacao.Customer.Id.ToString()
                        });
                        if (objNiboIugu is null)
                        {
                            continue;
                        }

                        // When Baixar accepts the existing entry, it is saved again with Baixa = 1
                        // and the key is removed, without any call to Nibo.
                        bool ajusteDeData = LancamentoNiboSqliteValidation.Baixar(foiCriado);
                        if (ajusteDeData)
                        {
                            foiCriado.Baixa = 1;
                            _lancamentoNiboRepository.Adicionar(foiCriado);
                            _databaseAsync.KeyDelete(item.Id);
                            continue;
                        }

                        // Only the first subscription returned is used. Its code and plan name
                        // feed the descriptions and the report. A customer with no subscription
                        // fails in Receber, which reads Subscription.Code, and the record lands in
                        // the catch.
                        AssinaturaVindiModel? objAssVindi = _vindiAssinaturaService.Listar(new FiltroAssinaturaViewModel
                        {
                            CustomerId = objTransacao.Customer.Id
                        });
                        SubscriptionAssinaturaVindiModel? objSubVindi = objAssVindi?.Subscriptions?.FirstOrDefault();

                        //ENCONTRE NO BANCO: loja_owner -> Membro pai
                        var parceiro = _lojaRepository.ObterParceiroEDominio(objTransacao.Customer.Code.ToGuid());
                        // Customer Code, parsed as a Guid, keys both the partner lookup and this
                        // integration row. The row's AgendorDescricao becomes the receivable
                        // reference in Receber.
                        var integracaoLoja = _lojaIntegragoesExternasRepository.Obter(new LojaIntegragoesExternas
                        {
                            //Envio do Id do banco correto, que foi enviado para Vindi no momento do cadastro
                            MembroPaiId = objTransacao.Customer.Code.ToGuid()
                        });

                        // IdNibo becomes the receivable's stakeholder, and Csv carries the paid
                        // value, fee and dates that Receber and Pagar read.
                        var objReceber = new ReceberNiboViewModel
                        {
                            Cnpj = objNiboIugu.Cnpj.ToReplaceCpfCnpj(),
                            Csv = item,
                            Subscription = objSubVindi,
                            Loja = parceiro,
                            IojaIntegragoes = integracaoLoja,
                            NiboIugu = objNiboIugu,
                            MembroPaiId = objTransacao.Customer.Code.ToGuid(),
                            IdNibo = objNiboIugu.IdNibo
                        };
                        // Receber throws when Nibo rejects the receivable, so nothing below runs
                        // for this record.
                        var result = await this.Receber(objReceber);
                        // Sums ValorPago after ConverterParaDecimal. For example, records paying
                        // 99.90 and 49.90 give a total of 149.80.
                        totalLancamento += LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.ValorPago);
                        // Stores the receivable's ScheduleId with Baixa = 1. resultSql.Id from
                        // this insert links the fee row to it below.
                        foiCriado = new LancamentoNiboPostgreSql
                        {
                            IdIugu = item.Id,
                            IdNibo = result.ScheduleId,
                            Baixa = 1
                        };
                        foiCriado.PreencherChave(foiCriado, _localizers);
                        var resultSql = _lancamentoNiboRepository.Adicionar(foiCriado);

                        var tarifa = LancamentoNiboSqliteValidation.ConverterParaDecimal(item.Taxa);

                        // Each posted record adds a block with store, customer code, e-mail, plan,
                        // fee and current Brasília time.
                        contentLog.AppendLine($"<strong>LOJA:</strong> {item.Cliente}");
                        contentLog.AppendLine("<br />");
                        contentLog.AppendLine($"<strong>TOKEN:</strong> {objSubVindi.Customer.Code}");
                        contentLog.AppendLine("<br />");
                        contentLog.AppendLine($"<strong>E-MAIL/USUÁRIO:</strong> {item.EmailDoCliente}");
                        contentLog.AppendLine("<br />");
                        contentLog.AppendLine($"<strong>PLANO:</strong> {objSubVindi.Plan.Name}");
                        contentLog.AppendLine("<br />");
                        contentLog.AppendLine($"<strong>TARIFA:</strong> {item.Taxa}");
                        contentLog.AppendLine("<br />");
                        contentLog.AppendLine($"<strong>DATA:</strong> {Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss")}");
                        contentLog.AppendLine("<br /><br />");

                        // Only a positive fee produces a payable. The Redis key is deleted only
                        // inside this branch.
                        if (tarifa > 0)
                        {
                            var resultPagamento = await this.Pagar(objReceber);
                            totalTaxaNibo += LancamentoNiboSqliteValidation.ConverterParaDecimal(item.Taxa);
                            foiCriado = new LancamentoNiboPostgreSql
                            {
                                IdIugu = item.Id,
                                IdNibo = resultPagamento.ScheduleId,
                                Baixa = 1,
                                IdTaxa = resultSql.Id.ToString()
                            };
                            // Fee rows get their key from PreencherChaveTaxa, not PreencherChave,
                            // and carry IdTaxa pointing to the receivable row.
                            foiCriado.PreencherChaveTaxa(foiCriado, _localizers);
                            _lancamentoNiboRepository.Adicionar(foiCriado);

                            //ENVIO COM SUCESSO
                            _databaseAsync.KeyDelete(item.Id);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }

                // Totals are formatted with N2, two decimal places in the current culture.
                contentLog.AppendLine($"<strong>TOTAL LANÇAMENTO:</strong> R$ {totalLancamento.ToString("N2")}");
                contentLog.AppendLine("<br />");
                contentLog.AppendLine($"<strong>TOTAL TARIFA:</strong> R$ {totalTaxaNibo.ToString("N2")}");
                contentLog.AppendLine("<br /><br />");
                // The report is queued only when both totals are non-zero. For example, a run with
                // receipts but no fees sends nothing.
                if (totalLancamento != 0 && totalTaxaNibo != 0)
                {
                    this.AdicionarNaFila(contentLog, $"Relatório de lançamento no Nibo");
                }
            }
        }

        /// <summary>
        /// One call supplies the list that CadastrarEmpresasNoNibo uses both for the report and for
        /// matching.
        /// </summary>
        private ClienteModels ListarClientesNibo()
        {
            return _clienteNiboService.Listar();
        }

        private void EnviarParaAFila(ClienteModels itemClienteNibo)
        {
            // Selects clients whose document type is null; ToLower on a null type stays null.
            // Returns without queuing when there are none.
            var itens = itemClienteNibo.Items.Where(x => x.Document.Type?.ToLower() == null).ToList();
            if (!itens.Any())
            {
                return;
            }

            var content = new StringBuilder(0);
            content.AppendLine("Olá, Financeiro!");
            content.AppendLine("<br />");
            content.AppendLine("<br />");
            content.AppendLine($"Identificamos alguns clientes que estão com cadastro incompleto no Nibo, por favor realize a correção para darmos sequência na integração entre Nibo e Vindi. Verifique o CPF/CNPJ, e-mail e Razão Social da empresa, estes dados são obrigátorios.");
            content.AppendLine("<br />");
            content.AppendLine("<br />");
            content.AppendLine("<strong>Cadastros incompletos:</strong>");
            content.AppendLine("<br />");
            foreach (var item in itens)
            {
                content.AppendLine($"<strong>Nome: </strong>{item.Name}");
                content.AppendLine("<br />");
                content.AppendLine($"<strong>E-mail: </strong>{item.Email}");
                content.AppendLine("<br />");
                content.AppendLine($"<strong>Telefone/Celular: </strong>{item.Phone}");
                content.AppendLine("<br />");
                content.AppendLine($"<br />");
            }

            // Goes through the same queue as the posting report, with its own subject.
            AdicionarNaFila(content, $"Relatório de cadastro incompleto na Vindi");
        }

        /// <summary>
        /// Replaces the %html% placeholder in the prepared template with the built HTML and copies
        /// the result into Content and Body. The message is then serialized to JSON, compressed and
        /// published. A new RabbitMQ connection and channel are opened and disposed for every
        /// message.
        /// </summary>
        private void AdicionarNaFila(StringBuilder content, string titulo)
        {
            var preparaMensagem = new PreparaEmailMessageViewModel
            {
                Assunto = titulo,
                From = "no-replay@lordavio.example",
                Email = "financeiro@lordavio.example",
                StoreName = "LordaVio",
                TextFrom = "LordaVio - [Financeiro]"
            };
            var mailsend = _preparaEmailService.Mensagem(preparaMensagem);
            mailsend.ToName = $"LordaVio - Integração Nibo + Vindi - Lançamento";
            mailsend.Template = mailsend.Template.Replace("%html%", content.ToString());
            mailsend.Content = mailsend.Template;
            mailsend.Body = mailsend.Template;
            using (IConnection conn = _rabbitMqService.GetConnection(this.connectionViewModel))
            using (var channel = conn.CreateModel())
            {
                // Queue and routing key use the same name from QueueCadastroLoja. The x-queue-mode
                // lazy argument is a RabbitMQ queue setting that keeps messages on disk rather
                // than in memory.
                _rabbitMqService.Send(channel, new SendRabbitMq
                {
                    Queue = this.connectionViewModel.QueueCadastroLoja("REPORT-SEND"),
                    RoutingKey = this.connectionViewModel.QueueCadastroLoja("REPORT-SEND"),
                    Arguments = new Dictionary<string, object>
                    {
                        { "x-queue-mode", "lazy" }
                    },
                    MessageArray = Util.Compress(Util.ObjectToJsonString(mailsend))
                }, _rabbitMqService.GetSetBasicProperties(channel, true));
            }
        }

        /// <summary>
        /// Builds a Nibo client from a Vindi customer. It mutates item in place: the neighborhood
        /// is cut to 30 characters and the name is reduced to 35 with ReduzirTamanhoTexto, so the
        /// payload only sees shortened values.
        /// </summary>
        private ItemClienteModels AdicionarEmpresa(Data.Partners.Outros.Vindi.Models.CustomerClienteVindiModel item)
        {
            // A street number that does not parse becomes 0; for example, "12A" gives 0.
            _ = long.TryParse(item.Address.Number, out long number);

            if (!string.IsNullOrWhiteSpace(item.Address.Neighborhood) && item.Address.Neighborhood.Length > 30)
            {
                item.Address.Neighborhood = item.Address.Neighborhood.Substring(0, 30);
            }
            if (!string.IsNullOrWhiteSpace(item.Name) && item.Name.Length > 35)
            {
                item.Name = Util.ReduzirTamanhoTexto(item.Name, 35);
            }

            // The partner's RazaoSocial, when present, wins for Name, while CompanyName and
            // ContactName still use the Vindi name. A RegistryCode of 11 characters or fewer is
            // sent as Cpf and a longer one as Cnpj; for example, 11 digits give Cpf and 14 give
            // Cnpj.
            LojaPostgreSql parceiro = _lojaRepository.ObterParceiroEDominio(Util.ToGuid(item.Code));
            var add = new ClienteAddModels
            {
                Name = !string.IsNullOrWhiteSpace(parceiro?.RazaoSocial) ? parceiro.RazaoSocial.ToTitleCase() : item.Name?.ToTitleCase(),
                Email = item.Email?.ToLower(),
                CompanyInformation = new CompanyInformationClienteAddModels
                {
                    CompanyName = item.Name?.ToUpper()
                },
                Phone = item.Phones?.FirstOrDefault()?.Number,
                Address = new AddressClienteAddModels
                {
                    Country = "BRASIL",
                    District = item.Address.Neighborhood?.ToUpper(),
                    Line1 = item.Address.Street?.ToUpper(),
                    Line2 = item.Address.AdditionalDetails?.ToUpper(),
                    Number = number,
                    State = item.Address.State?.ToUpper(),
                    ZipCode = item.Address.Zipcode?.ToReplaceCpfCnpj(),
                    City = item.Address.City?.ToUpper()
                },
                Communication = new CommunicationClienteAddModels
                {
                    CellPhone = item.Phones?.FirstOrDefault()?.Number,
                    Email = item.Email?.ToLower(),
                    Phone = item.Phones?.FirstOrDefault()?.Number,
                    ContactName = item.Name?.ToUpper(),
                    WebSite = parceiro?.Url?.ToLowerCase()
                },
                Document = new DocumentClienteAddModels
                {
                    Number = item.RegistryCode,
                    Type = item.RegistryCode.Length <= 11 ? "Cpf" : "Cnpj",
                }
            };

            ItemClienteModels? resultAdd = _clienteNiboService.Adicionar(add);
            // A non-blank Error becomes an exception carrying ErrorDescription, which the caller's
            // per-customer catch absorbs.
            if (!string.IsNullOrWhiteSpace(resultAdd.Error))
            {
                throw new Exception(resultAdd.ErrorDescription);
            }
            return resultAdd;
        }

        /// <summary>
        /// Enumerates every key in database 8 through the server handle, which StackExchange.Redis
        /// pages with SCAN, and deserializes each string value as a CsvViewModel. Keys with a
        /// missing or unparsable value are skipped with a console message. No key is deleted here.
        /// </summary>
        private async Task<List<CsvViewModel>> ObterFaturamentoUpload()
        {
            var result = new List<CsvViewModel>(0);

            IEnumerable<RedisKey> keys = this._serverRedis.Keys(_databaseName);
            foreach (var item in keys)
            {
                try
                {
                    var key = item.ToString();
                    string obj = _databaseAsync.StringGet(key);
                    // A key removed between listing and reading returns null and is skipped.
                    if (obj is null)
                    {
                        continue;
                    }

                    result.Add(Util.JsonToObject<CsvViewModel>(obj));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            return result ?? new List<CsvViewModel>(0);
        }

        private async Task<RecebimentoPagamentoModels> Receber(ReceberNiboViewModel objReceber)
        {
            // The part of the subscription code before ':' picks the label: "1", "16" and "8" map
            // to fixed program names, and anything else uses the lowercased plan name. For
            // example, "16:x" gives "gira lead".
            var assinatura = objReceber.Subscription.Code.Split(':')[0].Equals("1") ? "programa de fidelidade" : objReceber.Subscription.Code.Split(':')[0].Equals("16") ? "gira lead" : objReceber.Subscription.Code.Split(':')[0].Equals("8") ? "bufunfa extra" : objReceber.Subscription.Plan.Name.ToLowerCase();
            // The reference uses the integration's AgendorDescricao in title case, cut to 20
            // characters. When that is absent, the reference is just "*".
            var obs = objReceber.IojaIntegragoes is not null && !string.IsNullOrWhiteSpace(objReceber.IojaIntegragoes.AgendorDescricao) ? objReceber.IojaIntegragoes.AgendorDescricao.ToTitleCase() : "";
            obs = obs.Length > 20 ? obs.Substring(0, 20) : obs;
            // The receivable is scheduled on DataConfirmacao and due on DataDaTransacao, with
            // value and paid value both set to ValorPago.
            var recebimento = new RecebimentoAddModels
            {
                Description = $"{objReceber.Loja.Parceiro.ToTitleCase()}* {assinatura.ToTitleCase()}",
                Reference = $"*{obs}",
                StakeholderId = objReceber.IdNibo,
                Value = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.ValorPago),
                PaidValue = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.ValorPago),
                ScheduleDate = objReceber.Csv.DataConfirmacao.ToDate(),
                DueDate = objReceber.Csv.DataDaTransacao.ToDate()
            };
            var result = _recebimentoService.Adicionar(recebimento);
            // Both a null result and a non-blank Error stop the record before any settlement is
            // attempted.
            if (result is null || !string.IsNullOrWhiteSpace(result.Error))
            {
                //Ocorreu erro no lançamento
                throw new Exception(!string.IsNullOrWhiteSpace(result.ErrorDescription) ? result.ErrorDescription : "Ocorreu algum erro no lançamento.");
            }

            // Settles the new schedule against AccountId with PayingType close, dated on the
            // transaction date in yyyy-MM-dd format.
            var receber = new ReceberLancamentoModels
            {
                AccountId = AccountId,
                Identifier = $"LANÇAMENTO RECEBIDO EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.ValorPago),
                PayingType = "close",
                ScheduleId = result.ScheduleId,
                Date = objReceber.Csv.DataDaTransacao.ToDate().ToString("yyyy-MM-dd")
            };
            _recebimentoService.Receber(receber);

            return result;
        }

        /// <summary>
        /// Does for the fee what Receber does for the payment. The payable goes to the fixed
        /// StakeholderId and CategoryId for Taxa, with schedule, due and settlement dates all on
        /// DataConfirmacao.
        /// </summary>
        private async Task<RecebimentoPagamentoModels> Pagar(ReceberNiboViewModel objReceber)
        {
            var assinatura = objReceber.Subscription.Code.Split(':')[0].Equals("1") ? "programa de fidelidade" : objReceber.Subscription.Code.Split(':')[0].Equals("16") ? "gira lead" : objReceber.Subscription.Code.Split(':')[0].Equals("8") ? "bufunfa extra" : objReceber.Subscription.Plan.Name.ToLowerCase();
            var pagamento = new PagamentoAddModels
            {
                StakeholderId = StakeholderId,
                CategoryId = CategoryId,
                Description = $"PAGAMENTO DE TAXA REFERENTE A: {assinatura.ToUpper()} - {objReceber.Csv.Cliente}",
                Reference = $"LANÇADO VIA LORDAVIO INTEGRADOR EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.Taxa),
                PaidValue = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.Taxa),
                ScheduleDate = objReceber.Csv.DataConfirmacao.ToDate(),
                DueDate = objReceber.Csv.DataConfirmacao.ToDate()
            };
            var result = _pagamentoService.Adicionar(pagamento);
            // Unlike Receber, the exception carries a fixed message rather than ErrorDescription.
            if (result is null || !string.IsNullOrWhiteSpace(result.Error))
            {
                //Ocorreu erro no lançamento
                throw new Exception("Ocorreu algum erro no lançamento.");
            }

            var receber = new ReceberLancamentoModels
            {
                AccountId = AccountId,
                PayingType = "close",
                Identifier = $"PAGO TAXA EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = LancamentoNiboSqliteValidation.ConverterParaDecimal(objReceber.Csv.Taxa),
                ScheduleId = result.ScheduleId,
                Date = objReceber.Csv.DataConfirmacao.ToDate().ToString("yyyy-MM-dd")
            };
            // Settles from the same AccountId as receipts, so both movements land in one account.
            _pagamentoService.Pagar(receber);

            return result;
        }
        #endregion
    }
}
