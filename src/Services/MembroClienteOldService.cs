/*
 * Manages member-client records for a loyalty program: lookups, duplicate checks, login with a
 * JWT, birthday listings, password changes, inserts, updates, and soft and hard removal. Almost
 * every query builds a fresh MembroCliente, fills the search criteria through its Preencher*
 * methods, and passes it to IMembroClienteRepository. Obter returns one record or null, while
 * Listar and ListarPaginado return lists. Writes go through Adicionar and Atualizar, and Atualizar
 * re-reads the stored record by store id and normalized document before changing it. Birthday
 * listings come either from the repository or from an HTTP data API configured through environment
 * variables. Removal first writes an audit entry through IMembroClienteRemovidoService and then
 * marks the stored record inactive.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.Mongo;
using RestSharp;
using Newtonsoft.Json;
using LordaVio.Shared.Domain.ViewModels;
using Microsoft.IdentityModel.Tokens;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Application;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Error text comes from the inherited _localizers in some methods and from fixed Portuguese
    /// strings in others, so callers that show messages receive both kinds.
    /// </summary>
    public class MembroClienteOldService : BaseService, IMembroClienteOldService
    {
        /// <summary>
        /// Receives one audit entry for each call to Remover, written before the stored member is
        /// marked inactive.
        /// </summary>
        private readonly IMembroClienteRemovidoService _membroClienteRemovidoService;
        /// <summary>
        /// Backs every read and write in this class except ListarPorDataAniversarioPorApi and
        /// ListarParaMigrar, which call the HTTP data API.
        /// </summary>
        private readonly IMembroClienteRepository _membroClienteRepository;
        /// <summary>
        /// Created in the constructor instead of being injected, and read only by GerarToken.
        /// </summary>
        private readonly JwtHelper _jwtHelper;

        public MembroClienteOldService(IMembroClienteRepository membroClienteRepository, IMembroClienteRemovidoService membroClienteRemovidoService)
        {
            _membroClienteRemovidoService = membroClienteRemovidoService;
            _membroClienteRepository = membroClienteRepository;
            _jwtHelper = new JwtHelper();
        }

        /// <summary>
        /// Builds a claims identity whose Name claim holds the member Id and whose Email claim
        /// holds the email. The returned pair's Key is the token string and its Value is the
        /// expiry, and Login copies both into Autenticacao.
        /// </summary>
        private KeyValuePair<string, DateTime> GerarToken(MembroCliente membroCliente)
        {
            return _jwtHelper.CriarToken(new ClaimsIdentity(new Claim[] { new Claim(ClaimTypes.Name, membroCliente.Id), new Claim(ClaimTypes.Email, membroCliente.Email) }));
        }

        /// <summary>
        /// One-off backfill that walks every record in pages of 10000, recomputes BirthdateDayMonth
        /// from Birthdate, and writes each record back.
        /// </summary>
        [Obsolete("Remover este metodo após normalização do banco")]
        public void NormalizacaoRegistros()
        {
            var skip = 0;
            var page = 1;
            var existe = false;
            do
            {
                // The loop stops only after a page comes back empty. For example, with 25000
                // records it reads at skip 0, 10000, 20000 and 30000, and the last read returns
                // nothing and ends the do-while.
                var documents = Listar(skip, 10000);
                existe = documents.Any();
                skip += 10000;
                foreach (var membroCliente in documents)
                {
                    try
                    {
                        // The "ddMM" text keeps the day's leading zero, but Convert.ToInt32 drops
                        // it. For example, 25 March gives "2503" and then 2503, while 1 February
                        // gives "0102" and then 102. A null or default Birthdate stores 0.
                        membroCliente.BirthdateDayMonth = membroCliente.Birthdate.HasValue && membroCliente.Birthdate != default(DateTime) ? Convert.ToInt32(membroCliente.Birthdate.Value.ToString("ddMM")) : 0;
                        _membroClienteRepository.Atualizar(membroCliente);
                        page++;
                        Console.WriteLine(membroCliente.Name);
                    }
                    catch (Exception ex)
                    {
                        // A record that fails is logged by message and skipped, and the rest of
                        // the page continues.
                        Console.WriteLine(ex.Message);
                    }
                }
            } while (existe);
        }

        /// <summary>
        /// One-off backfill in pages of 5000. It touches only records whose DateRegister is the
        /// default DateTime and sets their Profile to 3 where it differs.
        /// </summary>
        [Obsolete("Remover este metodo após normalização do banco")]
        public void NormalizacaoRegistrosCadastrados()
        {
            var skip = 0;
            var page = 1;
            var existe = false;
            do
            {
                var membrosclienteCompleto = Listar(skip, 5000);
                existe = membrosclienteCompleto.Any();
                skip += 5000;
                // Filtering happens in memory after the page is read, so skip always advances by
                // the full 5000, however many rows matched.
                var membrosclientes = membrosclienteCompleto.Where(x => x.DateRegister == default(DateTime)).ToList();
                Console.WriteLine(membrosclientes.Count());
                foreach (var membroCliente in membrosclientes)
                {
                    try
                    {
                        // Writes only the rows whose Profile differs, so rows that already hold 3
                        // cost no repository update.
                        if (membroCliente.Profile != /*Profile*/3)
                        {
                            membroCliente.Profile = /*Profile*/3;
                            _membroClienteRepository.Atualizar(membroCliente);
                        }
                        page++;
                        Console.WriteLine(membroCliente.Name);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            } while (existe);
        }

        /// <summary>
        /// Duplicate check by store id and document. It returns true when the repository finds any
        /// record for that pair, and throws the localized required-field message when the document
        /// is blank. The document is used exactly as passed, so callers that want the normalized
        /// form must apply ToReplaceCpfCnpj first.
        /// </summary>
        public bool JaCadastrado(string membroPaiId, string documento, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(Util.ToConcat(_localizers["lbcamposobrigatoriosnaoinformado"], _localizers["lbusuario"]));

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);

            return _membroClienteRepository.Obter(memberClient) != null;
        }

        /// <summary>
        /// Duplicate check by email within the store, used by Adicionar when ValidateEmail is set.
        /// It returns true only when the found record has a non-blank Email, Document and Password.
        /// A partial record with that email therefore counts as not registered.
        /// </summary>
        public bool JaCadastrado(MembroCliente document)
        {
            var memberClient = new MembroCliente();
            // Language is copied onto the probe along with the email and store criteria before the
            // lookup.
            memberClient.Language = document.Language;
            memberClient?.PreencherListarPorEmail(document.Email);
            memberClient?.PreencherListarPorMembroPaiId(document.StoreId);
            memberClient = _membroClienteRepository.Obter(memberClient);
            if (memberClient == null || string.IsNullOrWhiteSpace(memberClient?.Email) || string.IsNullOrWhiteSpace(memberClient?.Document) || string.IsNullOrWhiteSpace(memberClient?.Password))
                return false;

            return true;
        }

        /// <summary>
        /// Looks up by normalized document across all stores, with no store id. It returns true
        /// only when a record exists and MembroClienteValidation.CadastroCompleto accepts it, and
        /// throws when the document is blank.
        /// </summary>
        public bool CadastroCompleto(string documento, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(Util.ToConcat(_localizers["lbcamposobrigatoriosnaoinformado"], _localizers["lbusuario"]));

            // ToReplaceCpfCnpj is applied here and in most document lookups, so stored and queried
            // documents share one form.
            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient = _membroClienteRepository.Obter(memberClient);
            if (memberClient == null || !MembroClienteValidation.CadastroCompleto(memberClient))
                return false;

            return true;
        }

        /// <summary>
        /// Guid overloads in this class forward through ToString, so both parameter shapes share
        /// one string-based path.
        /// </summary>
        public MembroCliente ObterPorEmail(Guid membroPaiId, string email, string language)
        {
            return ObterPorEmail(membroPaiId.ToString(), email, language);
        }

        /// <summary>
        /// Lowercases the email with Util.ToLowerCase, matches it within the store, and fills the
        /// birthdate description on the found record before checking it.
        /// </summary>
        public MembroCliente ObterPorEmail(string membroPaiId, string email, string language)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new Exception($@"{_localizers["nenhumemail"]}");

            email = Util.ToLowerCase(email);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorEmail(email);
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient = _membroClienteRepository.Obter(memberClient);
            memberClient?.PreencherDataNascimentoDescricao(memberClient?.Birthdate);
            // Throws "usuarionaoencontrado" when nothing matches or when ValidarAtivo returns true
            // for the record, so this overload never returns null.
            if (memberClient == null || MembroClienteValidation.ValidarAtivo(memberClient))
                throw new Exception($@"{ _localizers["usuarionaoencontrado"] }");

            return memberClient;
        }

        /// <summary>
        /// Matches the email across all stores without lowercasing it. It throws when nothing
        /// matches or when Validar returns true.
        /// </summary>
        public MembroCliente ObterPorEmail(string email, string language)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorEmail(email);
            memberClient = _membroClienteRepository.Obter(memberClient);

            if (memberClient == null || MembroClienteValidation.Validar(memberClient))
                throw new Exception($@"{_localizers["usuarionaoencontrado"]}");

            return memberClient;
        }

        public MembroCliente ObterPor(Guid membroPaiId, string documento)
        {
            return ObterPor(membroPaiId.ToString(), documento);
        }

        /// <summary>
        /// Normalizes the document, matches it within the store, and fills the birthdate
        /// description. Unlike the email lookups it returns null when nothing matches, and
        /// Atualizar and the other update methods test for that null themselves.
        /// </summary>
        public MembroCliente ObterPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient = _membroClienteRepository.Obter(memberClient);
            memberClient?.PreencherDataNascimentoDescricao(memberClient?.Birthdate);

            return memberClient;
        }

        /// <summary>
        /// Same as the two-argument ObterPor, with the Id also set on the probe. AtualizarEmail and
        /// AtualizarEnviadoBemVindo use this form when validar is true.
        /// </summary>
        public MembroCliente ObterPor(string id, string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient.Id = id;
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient = _membroClienteRepository.Obter(memberClient);
            memberClient?.PreencherDataNascimentoDescricao(memberClient?.Birthdate);

            return memberClient;
        }

        /// <summary>
        /// Matches document, password and profile 3 together. The document is not passed through
        /// ToReplaceCpfCnpj here, so it must arrive in stored form. Throws the fixed sign-up
        /// message when nothing matches or when Validar returns true.
        /// </summary>
        public MembroCliente ObterPorUsuarioSenha(string documento, string senha)
        {
            var memberClient = new MembroCliente();
            memberClient.PreencherListarPorDocumento(documento);
            memberClient.PreencherListarPorSenha(senha);
            memberClient.Profile = /*Profile*/3;

            var result = _membroClienteRepository.Obter(memberClient);
            if (result == null || MembroClienteValidation.Validar(result))
                throw new Exception(@"Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return result;
        }

        /// <summary>
        /// Uses the same lookup and check as ObterPorUsuarioSenha, then issues a JWT for the found
        /// record. Guid.Parse throws FormatException when Id or StoreId is not GUID text.
        /// CompanyName is filled from Firstname, not CompanyName.
        /// </summary>
        public Autenticacao Login(string documento, string senha)
        {
            var memberClient = new MembroCliente();
            memberClient.PreencherListarPorDocumento(documento);
            memberClient.PreencherListarPorSenha(senha);
            memberClient.Profile = /*Profile*/3;

            var result = _membroClienteRepository.Obter(memberClient);
            if (result == null || MembroClienteValidation.Validar(result))
                throw new Exception(@"Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            var token = GerarToken(result);
            // The token is set on the in-memory record only. This method makes no repository
            // write.
            result.JwtToken = token.Key;
            return new Autenticacao()
            {
                AccessToken = result.JwtToken,
                Expired = token.Value,
                MemberId = Guid.Parse(result.Id),
                StoreId = Guid.Parse(result.StoreId),
                Username = result.Document,
                ProfileId = result.Profile,
                CompanyName = result.Firstname,
                LogoImage = result.Photo,
                Cnpj = result.CnpjCompany
            };
        }

        /// <summary>
        /// Resolves the record by id through ObterPorId, which already throws when the record is
        /// missing or ValidarAtivo returns true, then applies Validar. It passes the record's own
        /// Document and Password into Login, which repeats the lookup and issues the token.
        /// </summary>
        public Autenticacao LoginPorId(string id)
        {
            var result = ObterPorId(id);
            if (result == null || MembroClienteValidation.Validar(result))
                throw new Exception(@"Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return Login(result.Document, result.Password);
        }

        public MembroCliente ObterPorMembroPaiId(Guid membroPaiId, string id)
        {
            return ObterPorMembroPaiId(membroPaiId.ToString(), id);
        }

        /// <summary>
        /// Matches store and id together and returns null when nothing matches, with no validation
        /// step.
        /// </summary>
        public MembroCliente ObterPorMembroPaiId(string membroPaiId, string id)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient?.PreencherListarPorId(id);

            return _membroClienteRepository.Obter(memberClient);
        }

        /// <summary>
        /// Looks up by id across stores and throws the fixed sign-up message when nothing matches
        /// or when ValidarAtivo returns true, so callers never receive null.
        /// </summary>
        public MembroCliente ObterPorId(string id)
        {
            var memberClient = new MembroCliente();
            memberClient.PreencherListarPorId(id);
            var result = _membroClienteRepository.Obter(memberClient);

            if (result == null || MembroClienteValidation.ValidarAtivo(result))
                throw new Exception(@"Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return result;
        }

        /// <summary>
        /// The probe has no criteria set, so this is an unpaged listing of whatever the repository
        /// returns for an empty MembroCliente.
        /// </summary>
        public IList<MembroCliente> Listar()
        {
            var membroCliente = new MembroCliente();
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// Empty probe with skip and limit. Both normalization loops page through the whole
        /// collection with this overload.
        /// </summary>
        public IList<MembroCliente> Listar(int skip, int limit)
        {
            var membroCliente = new MembroCliente();
            return _membroClienteRepository.Listar(membroCliente, skip, limit);
        }

        public IList<MembroCliente> ListarPorId(Guid membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            return ListarPorId(membroPaiId.ToString(), id, skip, limit);
        }

        /// <summary>
        /// The id defaults to null and is passed to PreencherListarPorId unchanged. Paging defaults
        /// to the first 20 rows.
        /// </summary>
        public IList<MembroCliente> ListarPorId(string membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient?.PreencherListarPorId(id);

            return _membroClienteRepository.Listar(memberClient, skip, limit);
        }

        public IList<MembroCliente> Listar(Guid membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            return Listar(membroPaiId.ToString(), documento, skip, limit);
        }

        /// <summary>
        /// The document here does not go through ToReplaceCpfCnpj, unlike ListarPor(string,
        /// string).
        /// </summary>
        public IList<MembroCliente> Listar(string membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient?.PreencherListarPorDocumento(documento);

            return _membroClienteRepository.Listar(memberClient, skip, limit);
        }

        /// <summary>
        /// Document and email become filters only when non-blank, and the document is normalized
        /// first. The page comes from ListarPaginado and the total from ListarTotalRegistros with
        /// the same probe, so Resultado carries one page plus the overall match count.
        /// </summary>
        public Resultado ListarPor(string membroPaiId, string documento = null, string email = null, int skip = 0, int limit = 20)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            if (!string.IsNullOrWhiteSpace(documento))
                memberClient?.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(documento));
            if (!string.IsNullOrWhiteSpace(email))
                memberClient?.PreencherListarPorEmail(email);

            var membersClient = _membroClienteRepository.ListarPaginado(memberClient, skip, limit);
            long totalRegistros = _membroClienteRepository.ListarTotalRegistros(memberClient);

            return new Resultado(membersClient, limit, skip, totalRegistros);
        }

        /// <summary>
        /// Counts the records of one store through ListarTotalRegistros. ObterTotal builds the same
        /// probe.
        /// </summary>
        public long ObterTotalPor(string membroPaiId)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);

            return _membroClienteRepository.ListarTotalRegistros(memberClient);
        }

        /// <summary>
        /// Store-scoped birthday listing. The day-month criterion is set on the probe when a date
        /// is given, and the returned page is then re-checked in memory.
        /// </summary>
        public Resultado ListarAniversariantes(string membroPaiId, DateTime? dataAniversario, string documento, string email, int skip = 0, int limit = 20)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);

            if (dataAniversario.HasValue)
                memberClient?.PreencherListarNascimentoDiaMes(dataAniversario);

            if (!string.IsNullOrWhiteSpace(documento))
                memberClient?.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(documento));

            if (!string.IsNullOrWhiteSpace(email))
                memberClient?.PreencherListarPorEmail(email);

            var membersClient = _membroClienteRepository.ListarPaginado(memberClient, skip, limit);
            // Keeps rows whose Birthdate "dd/MM" text equals the requested one, and drops the
            // default 01/01/0001 and the birth years 2017 to 2020 and 2022 to 2025. For example,
            // with 25 March requested, a birth on 25 March 1990 is kept, one on 25 March 2019 is
            // dropped, and 2021 years pass.
            if (dataAniversario.HasValue)
                membersClient = membersClient.Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario?.ToString("dd/MM") && x.Birthdate.HasValue && x.Birthdate.Value != default(DateTime) && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025").ToList();

            // The total counts the probe's repository criteria only, not the in-memory filter
            // above, so it can exceed the number of rows kept on the page.
            long totalRegistros = _membroClienteRepository.ListarTotalRegistros(memberClient);

            return new Resultado(membersClient, limit, skip, totalRegistros);
        }

        /// <summary>
        /// Export form of ListarAniversariantes. The date is required, the same probe and in-memory
        /// filter apply, and the filtered page is returned with no total.
        /// </summary>
        public IList<MembroCliente> ExportarAniversariantes(string membroPaiId, DateTime dataAniversario, int skip = 0, int limit = 20)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient?.PreencherListarNascimentoDiaMes(dataAniversario);

            var membersClient = _membroClienteRepository.ListarPaginado(memberClient, skip, limit);
            return membersClient.Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && x.Birthdate.HasValue && x.Birthdate.Value != default(DateTime) && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025").ToList();
        }

        /// <summary>
        /// Same probe and count as ObterTotalPor: all records of one store.
        /// </summary>
        public long ObterTotal(string membroPaiId)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);

            return _membroClienteRepository.ListarTotalRegistros(memberClient);
        }

        /// <summary>
        /// Truncates the time by formatting as "yyyy-MM-dd 00:00:00" and parsing back through
        /// Util.ToDate, so a 15:30 input and a 09:00 input on the same day give the same midnight
        /// filter. This overload searches across all stores.
        /// </summary>
        public IList<MembroCliente> ListarPor(DateTime dataCadastro)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")));
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// Same midnight truncation as the single-argument overload, restricted to one store, with
        /// no paging.
        /// </summary>
        public IList<MembroCliente> ListarPor(string membroPaiId, DateTime dataCadastro)
        {
            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId);
            memberClient?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")));

            var membersClient = _membroClienteRepository.Listar(memberClient);
            return membersClient;
        }

        /// <summary>
        /// The probe starts with SendWelcome set to "send". The store filter is added only for a
        /// non-blank id, so a blank id lists matching records from every store.
        /// </summary>
        public IList<MembroCliente> ListarParaEnvioBemVindo(string membroPaiId, int skip = 0, int limit = 20)
        {
            var membroCliente = new MembroCliente()
            {
                SendWelcome = "send"
            };
            if (!string.IsNullOrWhiteSpace(membroPaiId))
                membroCliente?.PreencherListarPorMembroPaiId(membroPaiId);

            return _membroClienteRepository.Listar(membroCliente, skip, limit);
        }

        /// <summary>
        /// Unpaged and across all stores: the repository probe carries the day-month, and the same
        /// in-memory text and year filter follows.
        /// </summary>
        public IList<MembroCliente> ListarPorDataAniversario(DateTime dataAniversario)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarNascimentoDiaMes(dataAniversario);
            var membrosClientes = _membroClienteRepository.Listar(membroCliente);
            return membrosClientes.Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && x.Birthdate.HasValue && x.Birthdate.Value != default(DateTime) && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025").ToList();
        }

        /// <summary>
        /// Reads birthdays from the HTTP data API instead of the repository. The probe here only
        /// computes BirthdateDayMonth and StoreId for the request filter and is never sent to the
        /// repository.
        /// </summary>
        public IList<MembroClienteAPIDocumento> ListarPorDataAniversarioPorApi(string membroPaiId, DateTime dataAniversario)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorMembroPaiId(membroPaiId);
            membroCliente?.PreencherListarNascimentoDiaMes(dataAniversario);
            var membrosClientes = new List<MembroClienteAPIDocumento>(0);

            // Both database and dataSource come from the same database_mongodb variable, and the
            // collection name is fixed.
            var request = new MembroClienteAPIBody()
            {
                collection = "MembroCliente",
                database = MSSettings.GetEnvironmentVariable("database_mongodb"),
                dataSource = MSSettings.GetEnvironmentVariable("database_mongodb"),
                filter = new MembroClienteAPIBodyFilter()
                {
                    DataNascimentoDiaMes = membroCliente.BirthdateDayMonth,
                    MembroPaiId = membroCliente.StoreId
                },
                limit = 100,
                skip = 0
            };

            // Requests pages of 100 and advances skip by 100 until a page returns no documents.
            // For example, 250 matches take requests at skip 0, 100, 200 and 300, and the fourth
            // returns empty and ends the loop.
            while (true)
            {
                // A new client and request are built on every pass, and the URL and api-key
                // environment variables are read again each time.
                var client = new RestClient(MSSettings.GetEnvironmentVariable("url_api_mongodb"));
                var restRequest = new RestRequest(Method.POST);
                restRequest.AddHeader("api-key", MSSettings.GetEnvironmentVariable("api_key_mongodb"));
                restRequest.AddHeader("Content-Type", "application/json");

                restRequest.AddParameter("application/json", JsonConvert.SerializeObject(request), ParameterType.RequestBody);
                IRestResponse response = client.Execute(restRequest);
                // The response body is deserialized into MembroClienteAPI, and its Documents are
                // appended before the empty check, so the final empty page adds nothing.
                MembroClienteAPI content = JsonConvert.DeserializeObject<MembroClienteAPI>(response.Content);
                membrosClientes.AddRange(content.Documents);

                if (!content.Documents.Any())
                    break;

                request.skip += 100;
            }

            // The same day-month text and excluded-year filter as the repository birthday methods,
            // applied to DataNascimento.
            membrosClientes = membrosClientes.Where(x => x.DataNascimento.HasValue && x.DataNascimento.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && x.DataNascimento.HasValue && x.DataNascimento.Value != default(DateTime) && x.DataNascimento.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.DataNascimento.Value.ToString("yyyy") != "2017" && x.DataNascimento.Value.ToString("yyyy") != "2018" && x.DataNascimento.Value.ToString("yyyy") != "2019" && x.DataNascimento.Value.ToString("yyyy") != "2020" && x.DataNascimento.Value.ToString("yyyy") != "2022" && x.DataNascimento.Value.ToString("yyyy") != "2023" && x.DataNascimento.Value.ToString("yyyy") != "2024" && x.DataNascimento.Value.ToString("yyyy") != "2025").ToList();

            return membrosClientes;
        }

        /// <summary>
        /// Fetches a single API page with no filter, sorted with DataCadastro set to -1. The caller
        /// advances skip between calls and stops when a page comes back empty.
        /// </summary>
        public IList<MembroClienteAPIDocumento> ListarParaMigrar(int skip, int limit = 100)
        {
            var request = new MembroClienteAPIBody()
            {
                collection = "MembroCliente",
                database = MSSettings.GetEnvironmentVariable("database_mongodb"),
                dataSource = MSSettings.GetEnvironmentVariable("database_mongodb"),
                limit = limit,
                skip = skip,
                sort = new MembroClienteAPIBodySort()
                {
                    DataCadastro = -1
                }
            };

            var client = new RestClient(MSSettings.GetEnvironmentVariable("url_api_mongodb"));
            var restRequest = new RestRequest(Method.POST);
            restRequest.AddHeader("api-key", MSSettings.GetEnvironmentVariable("api_key_mongodb"));
            restRequest.AddHeader("Content-Type", "application/json");

            restRequest.AddParameter("application/json", JsonConvert.SerializeObject(request), ParameterType.RequestBody);
            IRestResponse response = client.Execute(restRequest);
            MembroClienteAPI content = JsonConvert.DeserializeObject<MembroClienteAPI>(response.Content);

            return content.Documents;
        }

        /// <summary>
        /// Store-scoped birthday list that compares each row's numeric BirthdateDayMonth with the
        /// probe's value after PreencherListarNascimentoDiaMes has run, instead of comparing
        /// "dd/MM" text. The same year exclusions apply.
        /// </summary>
        public IList<MembroCliente> ListarPorDataAniversario(string membroPaiId, DateTime dataAniversario)
        {
            var request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId);
            request?.PreencherListarNascimentoDiaMes(dataAniversario);
            var membrosClientes = _membroClienteRepository.Listar(request);
            return membrosClientes.Where(x => x.Birthdate.HasValue && x.BirthdateDayMonth == request.BirthdateDayMonth && x.Birthdate.HasValue && x.Birthdate.Value != default(DateTime) && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025").ToList();
        }

        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId)
        {
            return ListarPorMembroPaiId(membroPaiId.ToString());
        }

        /// <summary>
        /// Adds the store and the date through PreencherListarPorData before a paged Listar.
        /// </summary>
        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, DateTime dataCadastro, int skip, int limit)
        {
            var membersClient = new MembroCliente();
            membersClient?.PreencherListarPorMembroPaiId(membroPaiId.ToString());
            membersClient?.PreencherListarPorData(dataCadastro);
            return _membroClienteRepository.Listar(membersClient, skip, limit);
        }

        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, int skip, int limit)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorMembroPaiId(membroPaiId.ToString());
            return _membroClienteRepository.Listar(membroCliente, skip, limit);
        }

        /// <summary>
        /// Unpaged listing of every record in one store. The Guid overload with no paging forwards
        /// here.
        /// </summary>
        public IList<MembroCliente> ListarPorMembroPaiId(string membroPaiId)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// Searches across all stores by normalized document. AlterarSenha and
        /// AdicionarOuAtualizarComRetorno rely on this to reach every store's copy of a member.
        /// </summary>
        public IList<MembroCliente> ListarPor(string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorDocumento(documento);
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// The email reaches PreencherListarPorEmail as given, without lowercasing, and the search
        /// spans all stores.
        /// </summary>
        public IList<MembroCliente> ListarPorEmail(string email)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorEmail(email);
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// The CNPJ is passed to the probe as given, without ToReplaceCpfCnpj.
        /// </summary>
        public IList<MembroCliente> ListarPorCnpj(string cnpj)
        {
            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorCnpj(cnpj);
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// Despite the name, returns one record through Obter, or null. The document is normalized
        /// and the email lowercased with ToLower before matching within the store.
        /// </summary>
        public MembroCliente ListarPor(Guid membroPaiId, string documento, string email)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient?.PreencherListarPorEmail(email?.ToLower());
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId.ToString());
            return _membroClienteRepository.Obter(memberClient);
        }

        /// <summary>
        /// Builds the same store, document and lowercased-email probe as ListarPor(Guid, string,
        /// string) and returns the single match or null, without the not-found exception of the
        /// other ObterPorEmail overloads.
        /// </summary>
        public MembroCliente ObterPorEmail(Guid membroPaiId, string documento, string email, string language)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            memberClient?.PreencherListarPorEmail(email?.ToLower());
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId.ToString());
            return _membroClienteRepository.Obter(memberClient);
        }

        /// <summary>
        /// Lowercases with Util.ToLowerCase and again with ToLower, matches within the store, and
        /// returns one record or null.
        /// </summary>
        public MembroCliente ListarPorEmail(Guid membroPaiId, string email)
        {
            email = Util.ToLowerCase(email);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorEmail(email?.ToLower());
            memberClient?.PreencherListarPorMembroPaiId(membroPaiId.ToString());
            return _membroClienteRepository.Obter(memberClient);
        }

        public IList<MembroCliente> ListarPor(Guid membroPaiId, string documento)
        {
            return ListarPor(membroPaiId.ToString(), documento);
        }

        /// <summary>
        /// Normalizes the document and lists every record for it within one store.
        /// </summary>
        public IList<MembroCliente> ListarPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var membroCliente = new MembroCliente();
            membroCliente?.PreencherListarPorDocumento(documento);
            membroCliente?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRepository.Listar(membroCliente);
        }

        /// <summary>
        /// Throws the required-field message for a blank document and the fixed sign-up message
        /// when nothing matches or Validar returns true. Otherwise it returns the record found by
        /// normalized document across all stores.
        /// </summary>
        public MembroCliente Obter(string documento)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(MSSettings.CampoObrigatorioNaoInformado("Usuário"));

            documento = Util.ToReplaceCpfCnpj(documento);

            var memberClient = new MembroCliente();
            memberClient?.PreencherListarPorDocumento(documento);
            var result = _membroClienteRepository.Obter(memberClient);

            if (result == null || MembroClienteValidation.Validar(result))
                throw new Exception(@"Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return result;
        }

        /// <summary>
        /// Resolves the member by document through Obter, then delegates with the stored Document
        /// and Email.
        /// </summary>
        public void RecuperarSenha(string username, string language)
        {
            var membroCliente = Obter(username);
            if (membroCliente == null)
                throw new Exception("Usuário ou senha inválido.");

            RecuperarSenha(membroCliente.Document, membroCliente.Email, language);
        }

        /// <summary>
        /// Requires both document and email, normalizes them, and confirms that the document
        /// resolves through Obter, which throws when it does not.
        /// </summary>
        public void RecuperarSenha(string documento, string email, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(MSSettings.CampoObrigatorioNaoInformado("Usuário"));

            if (string.IsNullOrWhiteSpace(email))
                throw new Exception(MSSettings.CampoObrigatorioNaoInformado("E-mail"));

            documento = Util.ToReplaceCpfCnpj(documento);
            email = Util.ToLowerCase(email);

            var membroCliente = Obter(documento);
            if (membroCliente == null)
                throw new Exception("Usuário ou senha inválido.");
        }

        /// <summary>
        /// The confirmation check runs first, so two blank new passwords pass it and are stopped by
        /// the blank check that follows. Records are then listed by normalized document across all
        /// stores.
        /// </summary>
        public MembroCliente AlterarSenha(string documento, string senha, string novaSenha, string confirmarSenha)
        {
            if (novaSenha != confirmarSenha)
                throw new Exception("Informe a senha confirmação de senha iguais. Senhas não conferem.");

            if (string.IsNullOrWhiteSpace(novaSenha))
                throw new Exception(MSSettings.CampoObrigatorioNaoInformado("Senha"));

            documento = Util.ToReplaceCpfCnpj(documento);
            var resultDoc = ListarPor(documento);
            if (!resultDoc.Any())
                throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");

            // The old password is accepted when any one of the listed records stores a Password
            // equal to Util.EncryptOne of the given value.
            if (!resultDoc.Any(x => x.Password == Util.EncryptOne(senha)))
                throw new Exception("A senha antiga é diferente da informada. Senhas não conferem.");

            // Every record for the document is updated. For example, a member present in three
            // stores gets the new encrypted password in all three, with AnswerChange set to the
            // document and DataChange set to Util.DataHoraBrasilia.
            foreach (var memberClient in resultDoc)
            {
                memberClient.Password = Util.EncryptOne(novaSenha);
                memberClient.AnswerChange = documento;
                memberClient.DataChange = Util.DataHoraBrasilia;
                _membroClienteRepository.Atualizar(memberClient);
            }

            // Returns the first listed record, now carrying the new password.
            return resultDoc?.FirstOrDefault();
        }

        /// <summary>
        /// Insert-or-sync. It rejects a document already present in this store, checks the required
        /// fields, inserts when this store has no record, and then copies the incoming data onto
        /// every record that shares the document in any store through Atualizar.
        /// </summary>
        public MembroCliente AdicionarOuAtualizarComRetorno(MembroCliente document)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            if (JaCadastrado(document.StoreId, document.Document, document.Language))
                throw new Exception($"Este CPF já existe em nossa base.");

            // AnswerChange falls back to AccountManager only when the caller left it blank.
            if (string.IsNullOrWhiteSpace(document.AnswerChange) && !string.IsNullOrWhiteSpace(document.AccountManager))
                document.AnswerChange = document.AccountManager;

            // Builds Name from first and last name. When both are blank the result is " ", which
            // IsNullOrWhiteSpace still treats as blank.
            if (string.IsNullOrWhiteSpace(document.Name))
                document.Name = document.Firstname + " " + document.Lastname;

            // Missing fields are gathered so that one exception names them all, joined with ", ".
            var erros = new List<string>(0);
            if (string.IsNullOrWhiteSpace(document.Name))
                erros.Add("Nome");

            if (string.IsNullOrWhiteSpace(document.StoreId))
                erros.Add("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.Email))
                erros.Add("E-mail inválido.");

            if (string.IsNullOrWhiteSpace(document.Name) && string.IsNullOrWhiteSpace(document.Firstname) && string.IsNullOrWhiteSpace(document.Lastname))
                erros.Add(@"Nome");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                erros.Add(@"Responsável cadastro");

            if (string.IsNullOrWhiteSpace(document.Document))
                erros.Add(@"CPF/CNPJ");

            if (string.IsNullOrWhiteSpace(document.Id))
                erros.Add("Informe o id");

            if (erros.Any())
                throw new Exception(MSSettings.CampoObrigatorioNaoInformado(string.Join(", ", erros)));

            // The criteria fields, DateRegister and profile 3 are filled before the existing
            // records are looked up and the insert runs.
            document.PreencherListarPorCnpj(document.CnpjCompany);
            document.PreencherListarPorDocumento(document.Document);
            document.PreencherListarPorId(document.Id);
            document.PreencherListarPorEmail(document.Email);
            document.PreencherListarNome(document);
            document.PreencherListarPorSenha(document.Password);
            document.PreencherListarNascimentoDiaMes(document.Birthdate);
            document.DateRegister = Util.DataHoraBrasilia;
            document.Profile = /*Profile*/3;

            if (string.IsNullOrWhiteSpace(document.Name))
                document.Name = document.Firstname + " " + document.Lastname;

            // Any failure in the lookup is swallowed and treated as no existing records, which
            // leads to the insert path.
            var membersClient = new List<MembroCliente>();
            try
            {
                membersClient.AddRange(ListarPor(document.Document));
            }
            catch { }

            document.PreencherListarNome(document);
            // A new record has its audit fields cleared and its password encrypted, or generated
            // with Util.CreatePassword(8) when blank. Adicionar then runs its own duplicate check
            // and validation.
            if (!membersClient.Any(x => x.StoreId == document.StoreId && x.Document == document.Document))
            {
                document.AnswerChange = null;
                document.DataChange = null;
                document.Password = Util.EncryptOne(!string.IsNullOrWhiteSpace(document.Password) ? document.Password : Util.CreatePassword(8));
                Adicionar(document);
            }
            else
            {
                // On the existing path only a provided password is encrypted. A blank one stays
                // blank so the loop below can take a stored password.
                if (!string.IsNullOrWhiteSpace(document.Password))
                    document.Password = Util.EncryptOne(document.Password);
            }

            // Visits the records listed before any insert. A blank Password takes the first
            // record's stored value, StoreId switches to each record's store, and Atualizar
            // overwrites that store's copy. The second AnswerChange assignment replaces the first,
            // leaving the document, and the returned object keeps the last visited store id.
            foreach (var membroCliente in membersClient)
            {
                document.Password = string.IsNullOrWhiteSpace(document.Password) ? membroCliente.Password : document.Password;
                document.AnswerChange = membroCliente.AccountManager;
                document.DataChange = Util.DataHoraBrasilia;
                document.AnswerChange = document.Document;
                document.StoreId = membroCliente.StoreId;
                Atualizar(document);
            }

            return document;
        }

        /// <summary>
        /// Reads the stored record by store id and normalized document, copies the incoming fields
        /// onto it, and writes it back. Fields not assigned below keep their stored values.
        /// </summary>
        public void Atualizar(MembroCliente document)
        {
            var documentTarget = ObterPor(document.StoreId, document.Document);
            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            // Once UpdatedManual is set on the stored record, later updates need UpdatedByClient
            // to be true. Otherwise this throws lbclientejacadastrado.
            if (!string.IsNullOrWhiteSpace(documentTarget?.UpdatedManual) && !document.UpdatedByClient)
                throw new Exception($@"{_localizers["lbclientejacadastrado"]}");

            documentTarget.PreencherListarNascimentoDiaMes(document.Birthdate);
            documentTarget.Language = document.Language;
            // UpdatedManual is written only while the stored value is blank, so the first
            // lowercased value is kept from then on.
            documentTarget.UpdatedManual = string.IsNullOrWhiteSpace(documentTarget.UpdatedManual) ? Util.ToLowerCase(document.UpdatedManual) : documentTarget.UpdatedManual;
            documentTarget.IAgreeToReceiveSms = document.IAgreeToReceiveSms;
            documentTarget.IAgreeToReceiveEmail = document.IAgreeToReceiveEmail;
            documentTarget.IAcceptRegulation = document.IAcceptRegulation;
            documentTarget.District = document.District;
            // Phones, zip code and CNPJ go through the same ToReplaceCpfCnpj normalization as
            // documents.
            documentTarget.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);
            documentTarget.ZipCode = Util.ToReplaceCpfCnpj(document.ZipCode);
            documentTarget.City = document.City;
            documentTarget.CnpjCompany = Util.ToReplaceCpfCnpj(document.CnpjCompany);
            documentTarget.Complement = document.Complement;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            documentTarget.Firstname = document.Firstname;
            documentTarget.Birthdate = document.Birthdate;
            documentTarget.Lastname = document.Lastname;
            documentTarget.Email = Util.ToLowerCase(document.Email);
            documentTarget.Token = document.Token;
            documentTarget.Photo = document.Photo;
            documentTarget.Latitude = document.Latitude;
            documentTarget.Address = document.Address;
            documentTarget.Longitude = document.Longitude;
            // The incoming AccountManager, not AnswerChange, becomes the stored AnswerChange.
            documentTarget.AnswerChange = document.AccountManager;
            documentTarget.Number = document.Number;
            documentTarget.Telephone = Util.ToReplaceCpfCnpj(document.Telephone);
            documentTarget.Url = document.Url;
            documentTarget.State = document.State;
            documentTarget.Branch = document.Branch;
            documentTarget.CompanyName = document.CompanyName;
            documentTarget.Sex = document.Sex;
            documentTarget.Profile = /*Profile*/3;
            // LGPD consent can only be switched on here: a false incoming value keeps the stored
            // value. AceiteLgpd is the path that can store false.
            documentTarget.AccordingToLgpd = document.AccordingToLgpd ? document.AccordingToLgpd : documentTarget.AccordingToLgpd;

            // These run after all the copies so that they see the new names and values, and
            // PreencherCodigo and PreencherEmails receive both the stored and the incoming record.
            documentTarget.PreencherListarNome(documentTarget);
            documentTarget.PreencherCodigo(documentTarget, document);
            documentTarget.PreencherEmails(documentTarget, document);
            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// Changes only the birthdate, its day-month criterion and the audit fields on the stored
        /// record found by store id and normalized document.
        /// </summary>
        public void AtualizarDataAniversario(MembroCliente document)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var documentTarget = ObterPor(document.StoreId, document.Document);

            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            documentTarget.PreencherListarNascimentoDiaMes(document.Birthdate);
            documentTarget.Birthdate = document.Birthdate;
            documentTarget.AnswerChange = document.AccountManager;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            documentTarget.PreencherListarNome(documentTarget);
            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// Like AtualizarDataAniversario, but also stores the normalized cellphone and the incoming
        /// BirthdateDescription.
        /// </summary>
        public void AtualizarDataAniversarioCelular(MembroCliente document)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var documentTarget = ObterPor(document.StoreId, document.Document);

            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            documentTarget.PreencherListarNascimentoDiaMes(document.Birthdate);
            documentTarget.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);
            documentTarget.Birthdate = document.Birthdate;
            documentTarget.BirthdateDescription = document.BirthdateDescription;
            documentTarget.AnswerChange = document.AccountManager;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            documentTarget.PreencherListarNome(documentTarget);
            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// With validar false the passed object is written as is, with no lookup. With validar true
        /// the stored record is loaded by id, store and normalized document.
        /// </summary>
        public void AtualizarEmail(MembroCliente document, bool validar = true)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var documentTarget = validar ? ObterPor(document.Id, document.StoreId, document.Document) : document;

            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            // Appends the lowercased email to Emails without a duplicate check, so repeated calls
            // with one address add it again. Email itself is stored as given.
            documentTarget.Emails = (documentTarget.Emails?.ToList() ?? new List<string>()).Append(Util.ToLowerCase(document.Email)).ToArray();
            documentTarget.Email = document.Email;
            documentTarget.AnswerChange = document.AnswerChange;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// Loads the record the same way as AtualizarEmail, then applies the welcome state through
        /// PreencherEnviadoBemVindo and stamps the audit fields.
        /// </summary>
        public void AtualizarEnviadoBemVindo(MembroCliente document, bool validar = true)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var documentTarget = validar ? ObterPor(document.Id, document.StoreId, document.Document) : document;

            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            documentTarget.PreencherEnviadoBemVindo(document);
            documentTarget.AnswerChange = document.AnswerChange;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// ValidateEmail selects the duplicate rule: email within the store, counting only complete
        /// records, or else store id plus document. Either match throws "jacadastrado".
        /// </summary>
        public void Adicionar(MembroCliente document)
        {
            if (document.ValidateEmail)
            {
                if (JaCadastrado(document))
                    throw new Exception(_localizers["jacadastrado"]);
            }

            else
                if (JaCadastrado(document.StoreId, document.Document, document.Language))
                throw new Exception(_localizers["jacadastrado"]);

            // Normalization happens after the duplicate check, so the check sees the document as
            // the caller passed it.
            document.UpdatedManual = Util.ToLowerCase(document.UpdatedManual);
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            document.ZipCode = Util.ToReplaceCpfCnpj(document.ZipCode);
            document.Telephone = Util.ToReplaceCpfCnpj(document.Telephone);
            document.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);

            document.PreencherListarPorCnpj(document.CnpjCompany);
            document.PreencherListarPorDocumento(document.Document);
            document.PreencherListarPorId(document.Id);
            document.PreencherListarPorEmail(document.Email);
            document.PreencherListarNome(document);
            document.PreencherListarPorSenha(document.Password);
            document.PreencherListarNascimentoDiaMes(document.Birthdate);
            document.DateRegister = Util.DataHoraBrasilia;
            document.Profile = /*Profile*/3;
            // ValidarCadastro runs after every field is filled and is the last step before the
            // repository insert.
            MembroClienteValidation.ValidarCadastro(document, _localizers);

            _membroClienteRepository.Adicionar(document);
        }

        /// <summary>
        /// Chooses between update and insert by whether the store already holds the document as
        /// passed.
        /// </summary>
        public void AdicionarOuAtualizar(MembroCliente document)
        {
            if (JaCadastrado(document.StoreId, document.Document, document.Language))
            {
                Atualizar(document);
                return;
            }

            Adicionar(document);
        }

        /// <summary>
        /// Batch insert. Each entry is checked, filled and validated on its own, and a failing
        /// entry is logged by message and skipped. The survivors go to the repository in one call
        /// at the end.
        /// </summary>
        public void Adicionar(List<MembroCliente> documents)
        {
            var membrosCliente = new List<MembroCliente>();
            foreach (var document in documents)
            {
                try
                {
                    // Entries without an Id get a new Guid string before anything else.
                    if (string.IsNullOrEmpty(document.Id))
                        document.Id = Guid.NewGuid().ToString();

                    // The check reads the repository only, so two entries in one batch with the
                    // same store and document both pass it.
                    if (JaCadastrado(document.StoreId, document.Document, document.Language))
                        throw new Exception($@"{_localizers["usuariojacadastrado"]}");

                    document.PreencherListarPorCnpj(document.CnpjCompany);
                    document.PreencherListarPorDocumento(document.Document);
                    document.PreencherListarPorId(document.Id);
                    document.PreencherListarPorEmail(document.Email);
                    document.PreencherListarNome(document);
                    document.PreencherListarNascimentoDiaMes(document.Birthdate);
                    document.PreencherListarPorSenha(document.Password);
                    document.DateRegister = Util.DataHoraBrasilia;
                    document.Profile = /*Profile*/3;
                    document.UpdatedManual = Util.ToLowerCase(document.UpdatedManual);
                    MembroClienteValidation.ValidarCadastro(document, _localizers);
                    membrosCliente.Add(document);
                    Console.WriteLine(document.Firstname);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            // Runs even when every entry failed, passing an empty list.
            _membroClienteRepository.Adicionar(membrosCliente);
        }

        /// <summary>
        /// Stores the incoming consent value, true or false. The audit text is the prior
        /// AnswerChange, a newline, the AccountManager, " - ", and the current Brasília time.
        /// </summary>
        public void AceiteLgpd(MembroCliente document)
        {
            var documentTarget = ObterPor(document.StoreId, document.Document);

            if (documentTarget == null)
                throw new Exception(_localizers["lbnenhumregistroencontrado"]);

            documentTarget.AccordingToLgpd = document.AccordingToLgpd;
            documentTarget.DataChange = Util.DataHoraBrasilia;
            documentTarget.AnswerChange = string.Format("{0}{1}{2} - {3}", document.AnswerChange, Environment.NewLine, document.AccountManager, Util.DataHoraBrasilia);

            _membroClienteRepository.Atualizar(documentTarget);
        }

        /// <summary>
        /// Soft removal: writes an audit entry, then sets Active to false and the language on the
        /// stored record.
        /// </summary>
        public void Remover(MembroCliente obj)
        {
            // The audit entry gets a new Guid, the normalized document, and AccountManager set to
            // the raw document.
            _membroClienteRemovidoService.Adicionar(new MembroClienteRemovido()
            {
                Active = obj.Active,
                Document = Util.ToReplaceCpfCnpj(obj.Document),
                StoreId = obj.StoreId,
                Id = Guid.NewGuid().ToString(),
                AccountManager = obj.Document,
                Language = obj.Language,
            });
            // The lookup runs after the audit entry is written, so the entry remains even if the
            // lookup or the update fails.
            var doc = ObterPor(obj.StoreId, obj.Document);

            doc.Active = false;
            doc.Language = obj.Language;
            _membroClienteRepository.Atualizar(doc);
        }

        /// <summary>
        /// Hard delete by _id through the repository, with no audit entry and no lookup.
        /// </summary>
        public void RemoverPorId(MembroCliente membro)
        {
            _membroClienteRepository.Deletar(membro._id);
        }
    }
}
