/*
 * Reconciles Iugu billing data into Nibo and keeps a local SQLite record of what has been linked
 * or posted. CadastrarEmpresasNoNibo pairs each Iugu customer with a Nibo client by CPF/CNPJ,
 * creating the Nibo client when none matches, and stores the pair as a NiboIugu record.
 * CadastrarRecebimentoETaxa depends on those pairs: for each recently paid Iugu invoice it posts
 * and settles a receipt in Nibo, then a fee payment when the invoice has taxes. It records each
 * posting as a LancamentoNibo row so later runs skip it. Both flows write progress to the console
 * and send HTML report e-mails through SendMais.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;
using LordaVio.Shared.Data.Partners.Outros.Nibo.Services;
using LordaVio.Shared.Domain.Entities.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Extensions;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.Common.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ClienteNiboService = LordaVio.Shared.Data.Partners.Outros.Nibo.Services.ClienteService;
using ClienteIuguService = LordaVio.Shared.Data.Partners.Outros.Iugu.Services.ClienteService;
using ClienteNiboModels = LordaVio.Shared.Data.Partners.Outros.Nibo.Models.ClienteModels;
using ClienteIuguModels = LordaVio.Shared.Data.Partners.Outros.Iugu.Models.ClienteModels;
using ItemClienteNiboModels = LordaVio.Shared.Data.Partners.Outros.Nibo.Models.ItemClienteModels;
using ItemClienteIuguModels = LordaVio.Shared.Data.Partners.Outros.Iugu.Models.ItemClienteModels;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Integration service that the two public methods drive; all private members are helpers for
    /// them.
    /// </summary>
    public class NiboIuguService : Interfaces.Services.INiboIuguService
    {
        private readonly ClienteNiboService _clienteNiboService;
        private readonly RecebimentoService _recebimentoService;
        private readonly PagamentoService _pagamentoService;
        private readonly ClienteIuguService _clienteIuguService;
        private readonly FaturaService _faturaService;
        private readonly INiboIuguRepository _niboIuguRespository;
        private readonly IMembroGrupoRepository _membroGrupoRepository;
        private readonly ILancamentoNiboRepository _lancamentoNiboRepository;
        private readonly IDiscoCacheService _discoCacheService;
        private FileSettingsModels _Settings = SendMais.GetFileSetings;

        /// <summary>
        /// Every dependency is injected; _membroGrupoRepository is only used to name a store's
        /// partners in receipt descriptions.
        /// </summary>
        public NiboIuguService(ClienteNiboService clienteNiboService,
                               ClienteIuguService clienteIuguService,
                               FaturaService faturaService,
                               PagamentoService pagamentoService,
                               ILancamentoNiboRepository lancamentoNiboRepository,
                               IMembroGrupoRepository membroGrupoRepository,
                               RecebimentoService recebimentoService,
                               INiboIuguRepository niboIuguRespository,
                               IDiscoCacheService discoCacheService)
        {
            _clienteNiboService = clienteNiboService;
            _clienteIuguService = clienteIuguService;
            _lancamentoNiboRepository = lancamentoNiboRepository;
            _niboIuguRespository = niboIuguRespository;
            _recebimentoService = recebimentoService;
            _discoCacheService = discoCacheService;
            _faturaService = faturaService;
            _pagamentoService = pagamentoService;
            _membroGrupoRepository = membroGrupoRepository;
        }

        /// <summary>
        /// Links Iugu customers to Nibo clients. Nibo clients are read once, Iugu customers are
        /// read page by page, and each Iugu customer ends with a NiboIugu row added or updated. An
        /// exception for one customer is written to the console and the loop moves on to the next.
        /// </summary>
        public void CadastrarEmpresasNoNibo()
        {
            var clientesNibo = ListarClientesNibo();

            // The incomplete-registration e-mail is built from the full list before filtering. It
            // has no try/catch, so a mail failure ends this method before any Iugu data is read.
            EnviarMensagem(clientesNibo);

            // Nibo clients with a null document type are left out of matching, so any Iugu
            // customer that would have matched one of them gets a new Nibo client.
            clientesNibo.Items = clientesNibo.Items.Where(x => x.Document.Type != null).ToList();

            if (!clientesNibo.Items.Any())
                return;

            var clientesIugu = new List<ItemClienteIuguModels>(0);

            var existe = true;

            var start = 0;

            // Reads Iugu customers in pages until the accumulated count reaches the reported
            // total. Example: with TotalItems 250, pages at offsets 0, 100 and 200 bring the count
            // to 100, 200 and 250, and the loop stops.
            while (existe)
            {
                var clienteIugu = ListarClientesIugu(start);

                clientesIugu.AddRange(clienteIugu.Items);

                existe = clienteIugu.TotalItems > clientesIugu.Count();

                // The offset grows by 100 per request, in step with the page size the loop
                // condition expects.
                start = 100 + start;
            }

            // Snapshot of existing NiboIugu rows, taken once before the loop; it decides update
            // versus add below.
            var niboIugu = _niboIuguRespository.Get();

            var count = 0;

            foreach (var item in clientesIugu)
            {
                try
                {
                    count++;

                    // The Iugu document is normalized in place so the comparison with the Nibo
                    // number below, and the stored Cnpj, use the same form.
                    item.CpfCnpj = item.CpfCnpj?.ToReplaceCpfCnpj();

                    var itemNibo = clientesNibo.Items.FirstOrDefault(x => x.Document.Number?.ToReplaceCpfCnpj() == item.CpfCnpj);

                    // A Nibo client that has no Id is treated like no match, so a new client is
                    // created and its returned Id is used.
                    if (itemNibo == null || string.IsNullOrWhiteSpace(itemNibo?.Id))
                    {
                        itemNibo = AdicionarEmpresa(item);

                        Console.WriteLine($"{count} adicionado com sucesso");
                    }

                    var niboIuguSqlite = new NiboIuguSqlite()
                    {
                        IdNibo = itemNibo?.Id,
                        IdIugu = item.Id,
                        Cnpj = item.CpfCnpj
                    };

                    // Chave is computed by the entity itself and is the only field used to detect
                    // an existing link.
                    niboIuguSqlite.PreencherChave(niboIuguSqlite);

                    // Key already present: the row is updated, and the method skips the add path.
                    if (niboIugu.Any(x => x.Chave == niboIuguSqlite.Chave))
                    {
                        _niboIuguRespository.Update(niboIuguSqlite);

                        Console.WriteLine("Atualizado");

                        continue;
                    }

                    // An add failure is only logged; "Ok" is still printed after it.
                    try
                    {
                        _niboIuguRespository.Add(niboIuguSqlite);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    Console.WriteLine("Ok");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Posts paid Iugu invoices from the last dias days into Nibo as receipts plus fee payments
        /// and e-mails a summary. The report header is built first, one HTML block is added per
        /// posted invoice, and the totals come last. With the default of 2, invoices from the last
        /// two days are read. An exception for one invoice is logged and the loop moves on.
        /// </summary>
        public void CadastrarRecebimentoETaxa(int dias = 2)
        {
            var conteudo = new StringBuilder(0);

            conteudo.AppendLine("Olá Marina/Financeiro,");

            conteudo.AppendLine("<br /><br />");

            conteudo.AppendLine($"Veja os lançamentos enviados ao Nibo em: {Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")}.");

            conteudo.AppendLine("<br /><br />");

            var faturas = Faturas(dias);

            // No paid invoices in the window means no postings and no e-mail.
            if (faturas == null)
                return;

            // All posting records are loaded once and looked up by IdIugu for each invoice.
            var lancamos = _lancamentoNiboRepository.Get();

            decimal totalLancamento = 0m;

            decimal totalTarifas = 0m;

            foreach (var item in faturas)
            {
                try
                {
                    var lancamento = lancamos.FirstOrDefault(x => x.IdIugu == item.Id);

                    // An invoice whose record is already settled is skipped entirely.
                    if (lancamento.Baixado())
                        continue;

                    // If the record reports it should be settled, it is only marked Baixa = 1 and
                    // saved; nothing is posted to Nibo for it.
                    if (lancamento.Baixar())
                    {
                        lancamento.Baixa = 1;

                        _lancamentoNiboRepository.Update(lancamento);

                        continue;
                    }

                    // The Iugu customer must have a NiboIugu link from CadastrarEmpresasNoNibo;
                    // without one the invoice is skipped and nothing is reported for it.
                    var nibo = _niboIuguRespository.GetBy(item.CustomerId);

                    if (nibo == null)
                        continue;

                    var detail = _faturaService.Obter(item.Id);

                    // Receber throws if Nibo rejects the entry or the settlement, which sends
                    // control to the catch. Nothing is then totalled or recorded for this invoice.
                    var recebimento = Receber(item, nibo.Cnpj.ToReplaceCpfCnpj(), nibo, detail);

                    // Counted right after the receipt posts, so a later failure for the same
                    // invoice does not take it back out of the total.
                    totalLancamento += item.Paid.ConverterParaDecimal();

                    lancamento = new LancamentoNiboSqlite()
                    {
                        IdIugu = item.Id,
                        IdNibo = recebimento.ScheduleId,
                        Baixa = 1
                    };

                    // The receipt record stores the Nibo schedule id of the entry, not of the
                    // settlement.
                    lancamento.PreencherChave(lancamento);

                    // The saved receipt row is kept because its Id links the fee record created
                    // below.
                    var taxa = _lancamentoNiboRepository.Add(lancamento);

                    var valorTaxa = item.TaxesPaid.ConverterParaDecimal();

                    conteudo.AppendLine($"<strong>LOJA:</strong> {item.CustomerName}");

                    conteudo.AppendLine("<br />");

                    conteudo.AppendLine($"<strong>CPF/CNPJ:</strong> {item.PayerCpfCnpj}");

                    conteudo.AppendLine("<br />");

                    conteudo.AppendLine($"<strong>E-MAIL:</strong> {item.Email} -  {item.PayerEmail}");

                    conteudo.AppendLine("<br />");

                    conteudo.AppendLine($"<strong>PLANO:</strong> {item.Paid}");

                    conteudo.AppendLine("<br />");

                    conteudo.AppendLine($"<strong>TARIFA:</strong> {item.TaxesPaid}");

                    conteudo.AppendLine("<br />");

                    conteudo.AppendLine($"<strong>DATA:</strong> {Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss")}");

                    conteudo.AppendLine("<br /><br />");

                    // Invoices with zero tax end here: they get a report block and a receipt but
                    // no fee payment.
                    if (valorTaxa <= 0)
                        continue;

                    var pagamento = Pagar(item, detail);

                    totalTarifas += item.TaxesPaid.ConverterParaDecimal();

                    lancamento = new LancamentoNiboSqlite()
                    {
                        IdIugu = item.Id,
                        IdNibo = pagamento.ScheduleId,
                        Baixa = 1,
                        IdTaxa = taxa.Id
                    };

                    // Fee records use PreencherChaveTaxa rather than PreencherChave and carry
                    // IdTaxa pointing to the receipt row. They share the invoice's IdIugu.
                    lancamento.PreencherChaveTaxa(lancamento);

                    _lancamentoNiboRepository.Add(lancamento);

                    Console.WriteLine(item.CustomerName);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            // Totals are formatted with "N2", so separators follow the current culture.
            conteudo.AppendLine($"<strong>TOTAL LANÇAMENTO:</strong> R$ {totalLancamento.ToString("N2")}");

            conteudo.AppendLine("<br />");

            conteudo.AppendLine($"<strong>TOTAL TARIFA:</strong> R$ {totalTarifas.ToString("N2")}");

            conteudo.AppendLine("<br /><br />");

            // The summary is mailed only when both totals are nonzero. Example: receipts 150.00
            // with fees 2.50 sends it, but receipts 150.00 with fees 0 sends nothing.
            if (totalLancamento == 0 || totalTarifas == 0)
            {
                return;
            }

            EnviarMensagemConclusao(conteudo);
        }

        /// <summary>
        /// Collects invoices from _faturaService.Listar since DateTime.Now minus dias days, reading
        /// by offset until a page comes back empty. It then keeps the paid ones that used bank
        /// slip, credit card or pix.
        /// </summary>
        private IList<ItemDetailFaturaModels> Faturas(int dias)
        {
            var date = DateTime.Now.AddDays(-dias);

            var start = 0;

            var list = new List<ItemDetailFaturaModels>(0);

            while (true)
            {
                var fatura = _faturaService.Listar(date, start);

                list.AddRange(fatura.Items);

                // The empty page that ends the loop is added before the check; adding it changes
                // nothing.
                if (!fatura.Items.Any())
                    break;

                // The offset moves on by 49 after each non-empty page.
                start += 49;

                Console.WriteLine(start);
            }

            if (list == null)
                return null;

            // The result is grouped by payment method in the order bank slip, credit card, pix,
            // not in API order. Paid invoices with any other method are dropped.
            var faturas = list.Where(x => x.Status == "paid" && x.PaymentMethod == "iugu_bank_slip");

            var faturasPagas = faturas?.ToList() ?? new List<ItemDetailFaturaModels>(0);

            faturasPagas.AddRange(list.Where(x => x.Status == "paid" && x.PaymentMethod == "iugu_credit_card"));

            faturasPagas.AddRange(list.Where(x => x.Status == "paid" && x.PaymentMethod == "iugu_pix"));

            // Returns null rather than an empty list, which the caller treats as nothing to do.
            if (faturasPagas == null || !faturasPagas.Any())
            {
                return null;
            }

            return faturasPagas;
        }

        /// <summary>
        /// Creates a receipt in Nibo for the invoice's paid value and then settles it with
        /// PayingType "close". Both calls use the same date. It returns the created entry, whose
        /// ScheduleId the caller stores.
        /// </summary>
        private RecebimentoPagamentoModels Receber(ItemDetailFaturaModels item, string cnpj, NiboIuguSqlite niboIuguSqlite, FaturaDetalheModels detalhe)
        {
            var valorRecebimento = item.Paid.ConverterParaDecimal();

            var recebimeneto = "";

            // Builds a label from keywords in the item descriptions, matched in lowercase.
            // Example: items "Plano Clientes" and "Bufunfa Mensal" give "programa de fidelidade -
            // bufunfa extra". One item can add more than one label, and no keyword gives an empty
            // label.
            foreach (var itemFatura in item.Items)
            {
                if (itemFatura.Description.ToLower().Contains("cliente") || itemFatura.Description.ToLower().Contains("clientes"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - programa de fidelidade" : "programa de fidelidade";
                }

                if (itemFatura.Description.ToLower().Contains("tostão") || itemFatura.Description.ToLower().Contains("bufunfa") || itemFatura.Description.ToLower().Contains("tesouro"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - bufunfa extra" : "bufunfa extra";
                }

                if (itemFatura.Description.ToLower().Contains("gira lead") || itemFatura.Description.ToLower().Contains("gira lead"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - gira lead" : "gira lead";
                }

                if (itemFatura.Description.ToLower().Contains("afiliados") || itemFatura.Description.ToLower().Contains("afiliado"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - programa de afiliado" : "programa de afiliado";
                }

            }

            // The financial return date is used when Iugu provides one; otherwise the payment date
            // is used. The date applies to both schedule and settlement.
            var data = !string.IsNullOrWhiteSpace(detalhe.FinancialReturnDate) ? DateTime.Parse(detalhe.FinancialReturnDate) : detalhe.PaidAt;

            // The store's partner names are looked up by normalized CNPJ and joined with ", "
            // after the label. Example: "PROGRAMA DE FIDELIDADE - A, B".
            var listaParceiros = _membroGrupoRepository.ParceirosPorLoja(cnpj);

            // The entry is attached to the Nibo client from the link, with Value and PaidValue
            // both set to the full paid amount.
            var registro = _recebimentoService.Adicionar(new RecebimentoAddModels()
            {
                Description = $"{recebimeneto?.ToUpper()} - {String.Join(", ", listaParceiros?.ToList())?.ToUpper()}",
                Reference = $"LANÇADO VIA LORDAVIO INTEGRADOR EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                StakeholderId = niboIuguSqlite.IdNibo,
                Value = valorRecebimento,
                PaidValue = valorRecebimento,
                ScheduleDate = data,
                DueDate = DateTime.Parse(item.DueDate),
            });

            // A null result or a non-blank Error stops the posting with an exception;
            // ErrorDescription is used as the message when present.
            if (registro == null || !string.IsNullOrWhiteSpace(registro.Error))
            {
                throw new Exception(!string.IsNullOrWhiteSpace(registro.ErrorDescription) ? registro?.ErrorDescription : "Ocorreu algum erro no lançamento.");
            }

            // Settlement targets the schedule just created, with the date in yyyy-MM-dd form.
            var recebimento = _recebimentoService.Receber(new ReceberLancamentoModels()
            {
                Identifier = $"LANÇAMENTO RECEBIDO EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = valorRecebimento,
                PayingType = "close",
                ScheduleId = registro.ScheduleId,
                Date = data.ToString("yyyy-MM-dd")
            });

            if (recebimento == null || !string.IsNullOrWhiteSpace(recebimento.Error))
            {
                throw new Exception("Ocorreu algum erro no recebimento.");
            }

            return registro;
        }

        /// <summary>
        /// Mirrors Receber for the invoice's taxes: it posts a payment entry and then settles it
        /// with "close". The entry carries the same keyword label plus the customer name and no
        /// stakeholder id.
        /// </summary>
        private RecebimentoPagamentoModels Pagar(ItemDetailFaturaModels item, FaturaDetalheModels detalhe)
        {
            var valorTaxa = item.TaxesPaid.ConverterParaDecimal();

            var recebimeneto = "";

            foreach (var itemFatura in item.Items)
            {
                if (itemFatura.Description.ToLower().Contains("cliente") || itemFatura.Description.ToLower().Contains("clientes"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - programa de fidelidade" : "programa de fidelidade";
                }

                if (itemFatura.Description.ToLower().Contains("tostão") || itemFatura.Description.ToLower().Contains("bufunfa") || itemFatura.Description.ToLower().Contains("tesouro"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - bufunfa extra" : "bufunfa extra";
                }

                if (itemFatura.Description.ToLower().Contains("gira lead") || itemFatura.Description.ToLower().Contains("gira lead"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - gira lead" : "gira lead";
                }

                if (itemFatura.Description.ToLower().Contains("afiliados") || itemFatura.Description.ToLower().Contains("afiliado"))
                {
                    recebimeneto = !string.IsNullOrWhiteSpace(recebimeneto) ? recebimeneto + " - programa de afiliado" : "programa de afiliado";
                }

            }

            // Same date rule as in Receber: the financial return date first, then the paid date.
            var data = !string.IsNullOrWhiteSpace(detalhe.FinancialReturnDate) ? DateTime.Parse(detalhe.FinancialReturnDate) : detalhe.PaidAt;

            var registro = _pagamentoService.Adicionar(new PagamentoAddModels()
            {
                Description = $"PAGAMENTO DE TAXA REFERENTE A: {recebimeneto?.ToUpper()} - {item.CustomerName}",
                Reference = $"LANÇADO VIA LORDAVIO INTEGRADOR EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = valorTaxa,
                PaidValue = valorTaxa,
                ScheduleDate = data,
                DueDate = DateTime.Parse(item.DueDate),
            });

            // Unlike Receber, only a null result counts as a failure here; the Error field of the
            // entry is not checked.
            if (registro == null)
            {
                throw new Exception("Ocorreu algum erro no lançamento.");
            }

            var pagar = _pagamentoService.Pagar(new ReceberLancamentoModels()
            {
                PayingType = "close",
                Identifier = $"PAGO TAXA EM ({Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm")})",
                Value = valorTaxa,
                ScheduleId = registro.ScheduleId,
                Date = data.ToString("yyyy-MM-dd")
            });

            if (pagar == null || !string.IsNullOrWhiteSpace(pagar.Error))
            {
                throw new Exception("Ocorreu algum erro no pagamento.");
            }

            // Returns the created entry, not the settlement result; its ScheduleId becomes the fee
            // record's IdNibo.
            return registro;
        }

        /// <summary>
        /// Reads the Nibo client list with a single call; no paging is done here.
        /// </summary>
        private ClienteNiboModels ListarClientesNibo()
        {
            return _clienteNiboService.Listar();
        }

        /// <summary>
        /// start is the offset passed straight to the Iugu customer listing.
        /// </summary>
        private ClienteIuguModels ListarClientesIugu(int start = 0)
        {
            return _clienteIuguService.Listar(start);
        }

        /// <summary>
        /// Creates a Nibo client from an Iugu customer, uppercasing names and address fields and
        /// lowercasing the e-mail. It throws with Nibo's ErrorDescription when Error is set, and
        /// otherwise returns the created client.
        /// </summary>
        private ItemClienteNiboModels AdicionarEmpresa(ItemClienteIuguModels item)
        {
            // A non-numeric or missing street number leaves number at 0, which is sent as is.
            long.TryParse(item.Number, out long number);

            var cnpj = item.CpfCnpj?.ToReplaceCpfCnpj();

            // Field limits are applied to the Iugu item itself, so the shortened District and Name
            // stay on the object the caller holds. Example: a 42-character district keeps its
            // first 30 characters.
            if (!string.IsNullOrWhiteSpace(item.District) && item.District.Length > 30)
            {
                item.District = item.District.Substring(0, 30);
            }

            if (!string.IsNullOrWhiteSpace(item.Name) && item.Name.Length > 35)
            {
                item.Name = Util.ReduzirTamanhoTexto(item.Name, 35);
            }

            // The phone number fills Phone, Communication.Phone and CellPhone alike, and the name
            // serves as client, company and contact name.
            var request = new ClienteAddModels()
            {
                Name = item.Name?.ToUpper(),
                Email = item.Email?.ToLower(),
                CompanyInformation = new CompanyInformationClienteAddModels()
                {
                    CompanyName = item.Name?.ToUpper()
                },
                Phone = item.Phone?.ToReplaceCpfCnpj(),
                Address = new AddressClienteAddModels()
                {
                    Country = "BRASIL",
                    District = item.District?.ToUpper(),
                    Line1 = item.Street?.ToUpper(),
                    Line2 = item.Complement?.ToUpper(),
                    Number = number,
                    State = item.State?.ToUpper(),
                    ZipCode = item.ZipCode?.ToReplaceCpfCnpj(),
                    City = item.City?.ToUpper(),
                },
                Communication = new CommunicationClienteAddModels()
                {
                    CellPhone = item.Phone?.ToReplaceCpfCnpj(),
                    Email = item.Email?.ToLower(),
                    Phone = item.Phone?.ToReplaceCpfCnpj(),
                    ContactName = item.Name?.ToUpper()
                },
                Document = new DocumentClienteAddModels()
                {
                    Number = cnpj
                }
            };

            var retorno = _clienteNiboService.Adicionar(request);

            if (!string.IsNullOrWhiteSpace(retorno.Error))
            {
                throw new Exception(retorno.ErrorDescription);
            }

            return retorno;
        }

        /// <summary>
        /// Sends the invoice summary to each comma-separated recipient in turn. Each send has its
        /// own try/catch, so one failure is logged and the remaining recipients are still tried.
        /// </summary>
        private void EnviarMensagemConclusao(StringBuilder content)
        {
            var listaEnvio = "analista@integrador.example,financeiro@integrador.example";

            var destinatarios = listaEnvio.Split(',');

            var assunto = "Relatório de lançamento no Nibo";

            foreach (var to in destinatarios)
            {
                try
                {
                    // The same HTML goes into Body, Content and Template, and the field _Settings
                    // is passed as the send settings.
                    SendMais.SendRawClient(new SendDefaultModels()
                    {
                        Contact = "atendimento@integrador.example",
                        Logo = Settings.UrlLogoPadrao,
                        StoreId = Settings.LojaTesteId.ToString(),
                        Type = "relatorio-semanal",
                        TextFrom = "LordaVio",
                        StoreName = "LordaVio",
                        WebsiteVisible = Settings.UrlSite,
                        Website = Settings.UrlSite,
                        Unsubscribe = Settings.UrlDescadastrar(Settings.LojaTesteId, to),
                        Body = content.ToString(),
                        Content = content.ToString(),
                        Template = content.ToString(),
                        Subject = assunto,
                        IsHtml = true,
                        ProgramName = "*",
                        PointsName = "*",
                        ButtonName = " ",
                        BackgroundButtonPoints = "#ffffff",
                        ColorButtonPoints = "#ffffff",
                        MemberId = Settings.LojaTesteId.ToString(),
                        Title = assunto,
                        To = to,
                        ToName = "LordaVio - Integração Nibo + Iugu - Lançamento"
                    }, _Settings);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// E-mails the list of Nibo clients that have no document type, giving name, e-mail and
        /// phone for each so they can be completed. Nothing is sent when every client has a type.
        /// </summary>
        private void EnviarMensagem(ClienteNiboModels itemClienteNibo)
        {
            // Lowercasing only null-propagates, so this selects exactly the items whose Type is
            // null, the same ones CadastrarEmpresasNoNibo later filters out.
            var lista = itemClienteNibo.Items.Where(x => x.Document.Type?.ToLower() == null).ToList();

            if (!lista.Any())
                return;

            var conteudo = new StringBuilder(0);

            conteudo.AppendLine("Olá Marina/Financeiro,");

            conteudo.AppendLine("<br />");

            conteudo.AppendLine("<br />");

            conteudo.AppendLine("Identificamos alguns clientes que estão com cadastro incompleto no Nibo, por favor realize a correção para darmos sequência na integração entre Nibo e Iugu. Verifique o CPF/CNPJ, e-mail e Razão Social da empresa, estes dados são obrigátorios.");

            conteudo.AppendLine("<br />");

            conteudo.AppendLine("<br />");

            conteudo.AppendLine("<strong>Cadastros incompletos:</strong>");

            conteudo.AppendLine("<br />");

            foreach (var item in lista)
            {
                conteudo.AppendLine($"<strong>Nome: </strong>{item.Name}");

                conteudo.AppendLine("<br />");

                conteudo.AppendLine($"<strong>E-mail: </strong>{item.Email}");

                conteudo.AppendLine("<br />");

                conteudo.AppendLine($"<strong>Telefone/Celular: </strong>{item.Phone}");

                conteudo.AppendLine("<br />");

                conteudo.AppendLine("<br />");
            }

            var listaEnvio = "financeiro@integrador.example,analista@integrador.example";

            var destinatarios = listaEnvio.Split(',');

            var assunto = "Relatório de cadastro incompleto no Nibo";

            // Recipients are mailed in turn with no try/catch, so an exception ends the loop and
            // reaches the caller.
            foreach (var to in destinatarios)
            {
                SendMais.SendRawClient(new SendDefaultModels()
                {
                    Contact = "atendimento@integrador.example",
                    Logo = Settings.UrlLogoPadrao,
                    StoreId = Settings.LojaTesteId.ToString(),
                    Type = "relatorio-semanal",
                    TextFrom = "LordaVio",
                    StoreName = "LordaVio",
                    WebsiteVisible = Settings.UrlSite,
                    Website = Settings.UrlSite,
                    Unsubscribe = Settings.UrlDescadastrar(Settings.LojaTesteId, to),
                    Body = conteudo.ToString(),
                    Content = conteudo.ToString(),
                    Template = conteudo.ToString(),
                    Subject = assunto,
                    IsHtml = true,
                    ProgramName = "*",
                    PointsName = "*",
                    ButtonName = " ",
                    BackgroundButtonPoints = "#ffffff",
                    ColorButtonPoints = "#ffffff",
                    MemberId = Settings.LojaTesteId.ToString(),
                    Title = assunto,
                    To = to,
                    ToName = "LordaVio - Integração Nibo + Iugu"
                }, _Settings);
            }
        }
    }
}
