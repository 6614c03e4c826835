/*
 * Manages loyalty-member records for stores. Each lookup builds a filter by creating an empty
 * MembroCliente, filling criteria through its Preencher methods, and passing it to the injected
 * repository's Obter, Listar, ListarPaginado or ListarTotalRegistros. Writes load the stored
 * record through ObterPor, copy selected fields from the incoming object onto it, and save that
 * stored object with the repository's Atualizar. Birthday queries narrow by a day-month key in the
 * filter and then filter again in memory; one variant pages through an HTTP data API instead of
 * the repository. Login issues a JWT carrying the member id and email, and removal either flags a
 * record inactive with an audit entry or deletes it by _id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using LordaVio.Shared.Domain;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using RestSharp;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Keeps no per-call state beyond the injected repositories and its own JwtHelper. Many methods
    /// chain through ObterPor, JaCadastrado, ListarPor and Obter, so changing how those match or
    /// throw affects the inserts, updates and logins built on them.
    /// </summary>
    public class MembroClienteService : IMembroClienteOldService
    {
        /// <summary>
        /// Receives an audit entry from Remover before the stored member is set inactive.
        /// </summary>
        private readonly IMembroClienteRemovidoService _membroClienteRemovidoService;
        private readonly IMembroClienteRepository _membroClienteRepository;
        /// <summary>
        /// Created in the constructor instead of injected; GerarToken is its only user in this
        /// class.
        /// </summary>
        private readonly JwtHelper _jwtHelper;
        /// <summary>
        /// Read only by RelatorioClientesInativos.
        /// </summary>
        private readonly IMotorDePontoRepository _motorDePontoRepository;

        /// <summary>
        /// _jwtHelper is the only dependency built here; the other three come from the caller.
        /// </summary>
        public MembroClienteService(IMembroClienteRepository membroClienteRepository, IMembroClienteRemovidoService membroClienteRemovidoService, IMotorDePontoRepository motorDePontoRepository)
        {
            _membroClienteRemovidoService = membroClienteRemovidoService;
            _membroClienteRepository = membroClienteRepository;
            _jwtHelper = new JwtHelper();
            _motorDePontoRepository = motorDePontoRepository;
        }

        /// <summary>
        /// Builds a claims identity with the member's Id as the Name claim and Email as the Email
        /// claim. The helper returns the token string as Key and its expiry as Value, which Login
        /// copies into AccessToken and Expired.
        /// </summary>
        private KeyValuePair<String, DateTime> GerarToken(MembroCliente membroCliente)
        {
            return _jwtHelper.CriarToken(new ClaimsIdentity(new[] {
                    new System.Security.Claims.Claim(ClaimTypes.Name, membroCliente.Id),
                    new System.Security.Claims.Claim(ClaimTypes.Email, membroCliente.Email)
            }));
        }

        /// <summary>
        /// Backfills BirthdateDayMonth on every member by paging the whole collection 10,000 at a
        /// time through the unfiltered Listar(skip, limit). hasMore is taken from the fetched page,
        /// so the loop ends only after a page comes back empty. An error on one record is printed
        /// and the loop moves on to the next.
        /// </summary>
        [Obsolete("Remover este metodo após normalização do banco")]
        public void NormalizacaoRegistros()
        {
            var skip = 0;
            var cont = 1;
            var hasMore = false;
            do
            {
                var dados = Listar(skip, 10000);
                hasMore = dados.Any();
                skip += 10000;
                foreach (var item in dados)
                {
                    try
                    {
                        // id refers to the same object as item, so setting the key on it changes
                        // the record written below.
                        var id = item;
                        // The day-month key is the ddMM text parsed as an integer: 25 March gives
                        // "2503", stored as 2503, and 5 January gives "0501", stored as 501. A
                        // missing or default (year 1) birthdate yields 0.
                        id.BirthdateDayMonth = (item.Birthdate.HasValue && item.Birthdate.Value != new DateTime() ? Convert.ToInt32((item.Birthdate.Value).ToString("ddMM")) : 0);
                        _membroClienteRepository.Atualizar(item);
                        cont++;
                        Console.WriteLine(item.Name);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            } while (hasMore);
        }

        /// <summary>
        /// Pages all members 5,000 at a time and sets Profile to 3 on those whose DateRegister is
        /// still the default DateTime, writing only records whose Profile actually changes. The
        /// DateRegister test runs in memory after each page is fetched, so the unfiltered paging is
        /// not shifted by the updates.
        /// </summary>
        [Obsolete("Remover este metodo após normalização do banco")]
        public void NormalizacaoRegistrosCadastrados()
        {
            var skip = 0;
            var cont = 1;
            var hasMore = false;
            do
            {
                var dados = Listar(skip, 5_000);
                hasMore = dados.Any();
                skip += 5_000;

                var listaPeloCadastro = dados.Where(x => x.DateRegister == new DateTime()).ToList();
                Console.WriteLine(listaPeloCadastro.Count());
                foreach (var item in listaPeloCadastro)
                {
                    try
                    {
                        if (item.Profile != 3)
                        {
                            item.Profile = 3;
                            _membroClienteRepository.Atualizar(item);
                        }

                        cont++;
                        Console.WriteLine(item.Name);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            } while (hasMore);
        }

        /// <summary>
        /// Returns true when any member matches both the document and the store id. documento is
        /// used exactly as passed: Adicionar normalizes it first, while AdicionarOuAtualizar and
        /// AdicionarOuAtualizarComRetorno pass the raw value. A blank documento throws a localized
        /// required-field message before any query.
        /// </summary>
        public bool JaCadastrado(string membroPaiId, string documento, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Usuário", "Username"));

            MembroCliente request = new MembroCliente();
            // The request was just created and is never null, so these null-conditional calls
            // always run.
            request?.PreencherListarPorDocumento(documento, language);
            request?.PreencherListarPorMembroPaiId(membroPaiId, language);

            return _membroClienteRepository.Obter(request) != null;
        }

        /// <summary>
        /// Duplicate check by email within the store given by StoreId. A matching record only
        /// counts as registered when its Email, Document and Password are all non-blank, so a
        /// partial record found by email returns false and lets Adicionar insert.
        /// </summary>
        public bool JaCadastrado(MembroCliente document)
        {
            MembroCliente request = new MembroCliente();
            request.Language = document.Language;
            request?.PreencherListarPorEmail(document.Email, document.Language);
            request?.PreencherListarPorMembroPaiId(document.StoreId, document.Language);

            var response = _membroClienteRepository.Obter(request);
            if (response == null || string.IsNullOrWhiteSpace(response?.Email) || string.IsNullOrWhiteSpace(response?.Document) || string.IsNullOrWhiteSpace(response?.Password))
                return false;

            return true;
        }

        /// <summary>
        /// Looks up by the normalized document with no store filter. Returns false when nothing is
        /// found or MembroClienteValidation.CadastroCompleto rejects the record.
        /// </summary>
        public bool CadastroCompleto(string documento, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Usuário", "Username"));

            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, language);

            var response = _membroClienteRepository.Obter(request);
            if (response == null || !MembroClienteValidation.CadastroCompleto(response))
                return false;

            return true;
        }

        public MembroCliente ObterPorEmail(Guid membroPaiId, string email, string language)
        {
            return ObterPorEmail(membroPaiId.ToString(), email, language);
        }

        /// <summary>
        /// Lowercases the email before building the filter, so mixed-case input is matched in
        /// lowercase. The birth-date description is filled before the null check, which the
        /// null-conditional call allows. Throws the localized not-registered message when no record
        /// matches or ValidarAtivo returns true.
        /// </summary>
        public MembroCliente ObterPorEmail(string membroPaiId, string email, string language)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new Exception(RManagerLang.NenhumEmail(language));

            email = Util.ToLowerCase(email);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorEmail(email, language);
            request?.PreencherListarPorMembroPaiId(membroPaiId, language);

            var response = _membroClienteRepository.Obter(request);
            response?.PreencherDataNascimentoDescricao(response?.Birthdate);

            if (response == null || MembroClienteValidation.ValidarAtivo(response))
                throw new Exception(RManagerLang.UsuarioNaoCadastrado(language));

            return response;
        }

        /// <summary>
        /// Searches by email as passed, without lowercasing and with no store filter. Throws when
        /// nothing matches or when Validar returns true; the store-scoped overload uses
        /// ValidarAtivo here instead.
        /// </summary>
        public MembroCliente ObterPorEmail(string email, string language)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorEmail(email, language);

            var response = _membroClienteRepository.Obter(request);
            if (response == null || MembroClienteValidation.Validar(response))
                throw new Exception(RManagerLang.UsuarioNaoCadastrado(language));

            return response;
        }

        public MembroCliente ObterPor(Guid membroPaiId, string documento)
        {
            return ObterPor(membroPaiId.ToString(), documento);
        }

        /// <summary>
        /// Unlike the ObterPorEmail variants, this returns null instead of throwing when no record
        /// matches. Atualizar, AtualizarDataAniversario, AtualizarDataAniversarioCelular,
        /// AceiteLgpd and Remover check for that null and raise their own NenhumRegistro error. An
        /// empty language is passed to the filter builders.
        /// </summary>
        public MembroCliente ObterPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, "");
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");

            var response = _membroClienteRepository.Obter(request);
            response?.PreencherDataNascimentoDescricao(response?.Birthdate);

            return response;
        }

        /// <summary>
        /// Adds the record id to the store and document filter. AtualizarEmail and
        /// AtualizarEnviadoBemVindo use this overload when validar is true, so a wrong id yields
        /// null and their NenhumRegistro error.
        /// </summary>
        public MembroCliente ObterPor(string id, string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente request = new MembroCliente();
            request.Id = id;
            request?.PreencherListarPorDocumento(documento, "");
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");

            var response = _membroClienteRepository.Obter(request);
            response?.PreencherDataNascimentoDescricao(response?.Birthdate);

            return response;
        }

        /// <summary>
        /// Filters by document, by the password through PreencherListarPorSenha, and by Profile 3
        /// set on the filter. Throws the fixed Portuguese not-registered message when nothing
        /// matches or Validar returns true.
        /// </summary>
        public MembroCliente ObterPorUsuarioSenha(string documento, string senha)
        {
            MembroCliente request = new MembroCliente();
            request.PreencherListarPorDocumento(documento, "");
            request.PreencherListarPorSenha(senha, "");
            request.Profile = 3;

            var response = _membroClienteRepository.Obter(request);
            if (response == null || MembroClienteValidation.Validar(response))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return response;
        }

        /// <summary>
        /// Runs the same lookup as ObterPorUsuarioSenha, then creates a token. JwtToken is set only
        /// on the in-memory member and is not written back. Guid.Parse throws a FormatException
        /// when Id or StoreId is not in GUID form. CompanyName is filled from Firstname and
        /// Username from Document.
        /// </summary>
        public Autenticacao Login(string documento, string senha)
        {
            MembroCliente request = new MembroCliente();
            request.PreencherListarPorDocumento(documento, "");
            request.PreencherListarPorSenha(senha, "");
            request.Profile = 3;

            var membro = _membroClienteRepository.Obter(request);
            if (membro == null || MembroClienteValidation.Validar(membro))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            var token = GerarToken(membro);
            membro.JwtToken = token.Key;
            return new Autenticacao
            {
                AccessToken = membro.JwtToken,
                Expired = token.Value,
                MemberId = Guid.Parse(membro.Id),
                StoreId = Guid.Parse(membro.StoreId),
                Username = membro.Document,
                ProfileId = membro.Profile,
                CompanyName = membro.Firstname,
                LogoImage = membro.Photo,
                Cnpj = membro.CnpjCompany
            };
        }

        /// <summary>
        /// Loads the record by id through ObterPorId, which already throws on a missing record or
        /// when ValidarAtivo returns true, then applies Validar as well. It then decrypts the
        /// stored password with DecryptOne and runs Login, so the member is queried a second time
        /// by document and password and must pass that lookup too.
        /// </summary>
        public Autenticacao LoginPorId(string id)
        {
            var membro = ObterPorId(id);
            if (membro == null || MembroClienteValidation.Validar(membro))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return Login(membro.Document, membro.Password.DecryptOne());
        }

        public MembroCliente ObterPorMembroPaiId(Guid membroPaiId, string id)
        {
            return ObterPorMembroPaiId(membroPaiId.ToString(), id);
        }

        /// <summary>
        /// Returns the member with this id inside this store, or null; no validation runs and
        /// nothing is thrown.
        /// </summary>
        public MembroCliente ObterPorMembroPaiId(string membroPaiId, string id)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarPorId(id, "");
            var response = _membroClienteRepository.Obter(request);
            return response;
        }

        /// <summary>
        /// Searches by id with no store filter. Throws the not-registered message when nothing
        /// matches or ValidarAtivo returns true, so callers never receive null.
        /// </summary>
        public MembroCliente ObterPorId(string id)
        {
            MembroCliente request = new MembroCliente();
            request.PreencherListarPorId(id, "");

            var response = _membroClienteRepository.Obter(request);
            if (response == null || MembroClienteValidation.ValidarAtivo(response))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return response;
        }

        public IList<MembroCliente> Listar()
        {
            return _membroClienteRepository.Listar(new MembroCliente());
        }

        /// <summary>
        /// Paged listing with an empty filter; both Normalizacao methods walk the whole collection
        /// with it.
        /// </summary>
        public IList<MembroCliente> Listar(int skip, int limit)
        {
            return _membroClienteRepository.Listar(new MembroCliente(), skip, limit);
        }

        public IList<MembroCliente> ListarPorId(Guid membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            return ListarPorId(membroPaiId.ToString(), id, skip, limit);
        }

        /// <summary>
        /// Lists one page of the store's members narrowed by id; by default that is 20 rows from
        /// offset 0.
        /// </summary>
        public IList<MembroCliente> ListarPorId(string membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarPorId(id, "");
            return _membroClienteRepository.Listar(request, skip, limit);
        }

        public IList<MembroCliente> Listar(Guid membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            return Listar(membroPaiId.ToString(), documento, skip, limit);
        }

        /// <summary>
        /// documento is passed without ToReplaceCpfCnpj here, unlike in ListarPor, so formatted
        /// CPF/CNPJ text reaches the filter as typed.
        /// </summary>
        public IList<MembroCliente> Listar(string membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarPorDocumento(documento, "");
            return _membroClienteRepository.Listar(request, skip, limit);
        }

        /// <summary>
        /// Builds one filter from the store id plus an optional document and email, then runs it
        /// twice: once for the requested page and once for the count. Resultado therefore reports
        /// the full match count alongside at most limit rows. The document is normalized with
        /// ToReplaceCpfCnpj; the email is used as passed.
        /// </summary>
        public Resultado ListarPor(string membroPaiId, string documento = null, string email = null, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");

            if (!string.IsNullOrWhiteSpace(documento))
            {
                request?.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(documento), "");
            }
            if (!string.IsNullOrWhiteSpace(email))
                request?.PreencherListarPorEmail(email, "");

            var query = _membroClienteRepository.ListarPaginado(request, skip, limit);
            var total = _membroClienteRepository.ListarTotalRegistros(request);
            return new Resultado(query, limit, skip, total);
        }

        /// <summary>
        /// Counts the store's members with the same filter that ListarPor starts from, without
        /// loading the records.
        /// </summary>
        public long ObterTotalPor(string membroPaiId)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            var total = _membroClienteRepository.ListarTotalRegistros(request);
            return total;
        }

        /// <summary>
        /// When a date is given, the repository filter narrows by the birthday day-month key, and
        /// the page it returns is filtered again in memory. The total comes from the repository
        /// filter alone, so it can exceed the rows that survive the in-memory step, and a page may
        /// hold fewer than limit rows.
        /// </summary>
        public Resultado ListarAniversariantes(string membroPaiId, DateTime? dataAniversario, string documento, string email, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            if (dataAniversario != null)
            {
                request?.PreencherListarNascimentoDiaMes(dataAniversario);
            }

            if (!string.IsNullOrWhiteSpace(documento))
            {
                request?.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(documento), "");
            }
            if (!string.IsNullOrWhiteSpace(email))
                request?.PreencherListarPorEmail(email, "");

            var query = _membroClienteRepository.ListarPaginado(request, skip, limit);
            // Keeps a row only when its birthdate's dd/MM text equals the requested date's. The
            // value must also not be the default DateTime or 1 January of year 1, and its year
            // must not be 2017 to 2020 or 2022 to 2025. For a request of 25 March 2024, a
            // birthdate of 25 March 1990 is kept and one of 25 March 2018 is dropped.
            if (dataAniversario != null)
                query = query.Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario?.ToString("dd/MM") && (x.Birthdate.HasValue && x.Birthdate.Value != new DateTime() && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025")).ToList();

            var total = _membroClienteRepository.ListarTotalRegistros(request);
            return new Resultado(query, limit, skip, total);
        }

        /// <summary>
        /// Applies the same rules as ListarAniversariantes with a required date. The page is
        /// fetched by store and day-month key, and the in-memory dd/MM and excluded-year filter
        /// then runs on that page, so fewer than limit rows may come back.
        /// </summary>
        public IList<MembroCliente> ExportarAniversariantes(string membroPaiId, DateTime dataAniversario, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarNascimentoDiaMes(dataAniversario);

            return _membroClienteRepository.ListarPaginado(request, skip, limit).ToList().Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && (x.Birthdate.HasValue && x.Birthdate.Value != new DateTime() && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025")).ToList();
        }

        public long ObterTotal(string membroPaiId)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            var total = _membroClienteRepository.ListarTotalRegistros(request);
            return total;
        }

        /// <summary>
        /// Truncates the registration date to midnight by formatting it as yyyy-MM-dd 00:00:00 and
        /// parsing it back with Util.ToDate; 10 May 2024 14:30 becomes 10 May 2024 00:00. No store
        /// criterion is set.
        /// </summary>
        public IList<MembroCliente> ListarPor(DateTime dataCadastro)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")), "");
            return _membroClienteRepository.Listar(request);
        }

        /// <summary>
        /// Store-scoped form of the midnight-truncated registration-date listing.
        /// </summary>
        public IList<MembroCliente> ListarPor(string membroPaiId, DateTime dataCadastro)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")), "");
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        /// <summary>
        /// Filters on SendWelcome equal to "send". The store id is added only when given, so a
        /// blank membroPaiId leaves no store criterion in the filter.
        /// </summary>
        public IList<MembroCliente> ListarParaEnvioBemVindo(string membroPaiId, int skip = 0, int limit = 20)
        {
            MembroCliente request = new MembroCliente
            {
                SendWelcome = "send"
            };

            if (!string.IsNullOrWhiteSpace(membroPaiId))
                request?.PreencherListarPorMembroPaiId(membroPaiId, "");

            var response = _membroClienteRepository.Listar(request, skip, limit);
            return response;
        }

        /// <summary>
        /// Sets no store criterion. The repository narrows by the day-month key, and the full
        /// result is then filtered in memory with the same dd/MM and excluded-year rules as
        /// ListarAniversariantes.
        /// </summary>
        public IList<MembroCliente> ListarPorDataAniversario(DateTime dataAniversario)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarNascimentoDiaMes(dataAniversario);

            return _membroClienteRepository.Listar(request).Where(x => x.Birthdate.HasValue && x.Birthdate.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && (x.Birthdate.HasValue && x.Birthdate.Value != new DateTime() && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025")).ToList();
        }

        /// <summary>
        /// Reads a store's birthdays from an HTTP data API instead of the repository. The Preencher
        /// calls serve only to compute the StoreId and BirthdateDayMonth values copied into the API
        /// filter. The URL, the api-key header value and the database name come from environment
        /// variables through RManager, and one variable supplies both database and dataSource.
        /// </summary>
        public IList<MembroClienteAPIDocumento> ListarPorDataAniversarioPorApi(string membroPaiId, DateTime dataAniversario)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarNascimentoDiaMes(dataAniversario);

            List<MembroClienteAPIDocumento> dados = new List<MembroClienteAPIDocumento>(0);

            MembroClienteAPIBody json = new MembroClienteAPIBody
            {
                collection = "MembroCliente",
                database = RManager.GetEnvironmentVariable("database_mongodb"),
                dataSource = RManager.GetEnvironmentVariable("database_mongodb"),
                filter = new MembroClienteAPIBodyFilter()
                {
                    DataNascimentoDiaMes = request.BirthdateDayMonth,
                    MembroPaiId = request.StoreId
                },
                limit = 100,
                skip = 0
            };

            // Requests 100 documents per POST, adds each page to dados, and advances skip by 100
            // until a response has no documents. With 230 matches, the calls use skip 0, 100, 200
            // and 300, and the fourth, empty response ends the loop. Each pass builds a new
            // RestClient.
            while (true)
            {
                var client = new RestClient(RManager.GetEnvironmentVariable("url_api_mongodb"));
                var REQUEST = new RestRequest(Method.POST);
                REQUEST.AddHeader("api-key", RManager.GetEnvironmentVariable("api_key_mongodb"));
                REQUEST.AddHeader("Content-Type", "application/json");
                REQUEST.AddParameter("application/json", JsonConvert.SerializeObject(json), ParameterType.RequestBody);
                MembroClienteAPI response = Newtonsoft.Json.JsonConvert.DeserializeObject<MembroClienteAPI>(client.Execute(REQUEST).Content);
                dados.AddRange(response.Documents);
                if (!response.Documents.Any())
                    break;

                json.skip += 100;
            }

            // Applies the same dd/MM text and excluded-year checks used by the other birthday
            // listings, here on DataNascimento.
            return dados.Where(x => x.DataNascimento.HasValue && x.DataNascimento.Value.ToString("dd/MM") == dataAniversario.ToString("dd/MM") && (x.DataNascimento.HasValue && x.DataNascimento.Value != new DateTime() && x.DataNascimento.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.DataNascimento.Value.ToString("yyyy") != "2017" && x.DataNascimento.Value.ToString("yyyy") != "2018" && x.DataNascimento.Value.ToString("yyyy") != "2019" && x.DataNascimento.Value.ToString("yyyy") != "2020" && x.DataNascimento.Value.ToString("yyyy") != "2022" && x.DataNascimento.Value.ToString("yyyy") != "2023" && x.DataNascimento.Value.ToString("yyyy") != "2024" && x.DataNascimento.Value.ToString("yyyy") != "2025")).ToList();
        }

        /// <summary>
        /// Fetches one page from the data API with no filter, so callers walk the collection by
        /// advancing skip themselves; limit defaults to 100.
        /// </summary>
        public IList<MembroClienteAPIDocumento> ListarParaMigrar(int skip, int limit = 100)
        {
            MembroClienteAPIBody json = new MembroClienteAPIBody
            {
                collection = "MembroCliente",
                database = RManager.GetEnvironmentVariable("database_mongodb"),
                dataSource = RManager.GetEnvironmentVariable("database_mongodb"),
                limit = limit,
                skip = skip
            };

            var client = new RestClient(RManager.GetEnvironmentVariable("url_api_mongodb"));
            var REQUEST = new RestRequest(Method.POST);
            REQUEST.AddHeader("api-key", RManager.GetEnvironmentVariable("api_key_mongodb"));
            REQUEST.AddHeader("Content-Type", "application/json");
            REQUEST.AddParameter("application/json", JsonConvert.SerializeObject(json), ParameterType.RequestBody);
            MembroClienteAPI response = JsonConvert.DeserializeObject<MembroClienteAPI>(client.Execute(REQUEST).Content);

            return response.Documents;
        }

        /// <summary>
        /// Compares the stored BirthdateDayMonth integer with the value computed into request,
        /// instead of formatting dd/MM text as the other birthday listings do. A record whose
        /// stored key differs from its birthdate is therefore dropped even when the date matches.
        /// The excluded-year rules are the same.
        /// </summary>
        public IList<MembroCliente> ListarPorDataAniversario(string membroPaiId, DateTime dataAniversario)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            request?.PreencherListarNascimentoDiaMes(dataAniversario);

            return _membroClienteRepository.Listar(request).Where(x => x.Birthdate.HasValue && x.BirthdateDayMonth == request.BirthdateDayMonth && (x.Birthdate.HasValue && x.Birthdate.Value != new DateTime() && x.Birthdate.Value.ToString("dd/MM/yyyy") != "01/01/0001" && x.Birthdate.Value.ToString("yyyy") != "2017" && x.Birthdate.Value.ToString("yyyy") != "2018" && x.Birthdate.Value.ToString("yyyy") != "2019" && x.Birthdate.Value.ToString("yyyy") != "2020" && x.Birthdate.Value.ToString("yyyy") != "2022" && x.Birthdate.Value.ToString("yyyy") != "2023" && x.Birthdate.Value.ToString("yyyy") != "2024" && x.Birthdate.Value.ToString("yyyy") != "2025")).ToList();
        }

        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId)
        {
            return ListarPorMembroPaiId(membroPaiId.ToString());
        }

        /// <summary>
        /// Passes the date as given to PreencherListarPorData. ListarPor(DateTime), by contrast,
        /// truncates to midnight and uses PreencherListarPorDataCadastro.
        /// </summary>
        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, DateTime dataCadastro, int skip, int limit)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId.ToString(), "");
            request?.PreencherListarPorData(dataCadastro);
            var response = _membroClienteRepository.Listar(request, skip, limit);
            return response;
        }

        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, int skip, int limit)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId.ToString(), "");
            var response = _membroClienteRepository.Listar(request, skip, limit);
            return response;
        }

        /// <summary>
        /// Loads every member of the store with no paging; RelatorioClientesInativos reads the
        /// whole list once per report.
        /// </summary>
        public IList<MembroCliente> ListarPorMembroPaiId(string membroPaiId)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        /// <summary>
        /// Normalizes the document and lists its matches with no store criterion. AlterarSenha and
        /// AdicionarOuAtualizarComRetorno use this to reach each store's record for the same
        /// CPF/CNPJ.
        /// </summary>
        public IList<MembroCliente> ListarPor(string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, "");
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        public IList<MembroCliente> ListarPorEmail(string email)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorEmail(email, "");
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        /// <summary>
        /// The CNPJ is not passed through ToReplaceCpfCnpj here, unlike the document lookups.
        /// </summary>
        public IList<MembroCliente> ListarPorCnpj(string cnpj)
        {
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorCnpj(cnpj);
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        /// <summary>
        /// Returns a single record through Obter, matched on the normalized document, the
        /// lowercased email and the store, or null when none matches.
        /// </summary>
        public MembroCliente ListarPor(Guid membroPaiId, string documento, string email)
        {
            documento = Util.ToReplaceCpfCnpj(documento);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, "");
            request?.PreencherListarPorEmail(email?.ToLower(), "");
            request?.PreencherListarPorMembroPaiId(membroPaiId.ToString(), "");
            var response = _membroClienteRepository.Obter(request);
            return response;
        }

        /// <summary>
        /// Same match as ListarPor(Guid, string, string), with the caller's language forwarded to
        /// the filter builders.
        /// </summary>
        public MembroCliente ObterPorEmail(Guid membroPaiId, string documento, string email, string language)
        {
            documento = Util.ToReplaceCpfCnpj(documento);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, language);
            request?.PreencherListarPorEmail(email?.ToLower(), language);
            request?.PreencherListarPorMembroPaiId(membroPaiId.ToString(), language);
            var response = _membroClienteRepository.Obter(request);
            return response;
        }

        /// <summary>
        /// Lowercases the email before matching and returns the store's record or null.
        /// </summary>
        public MembroCliente ListarPorEmail(Guid membroPaiId, string email)
        {
            email = Util.ToLowerCase(email);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorEmail(email?.ToLower(), "");
            request?.PreencherListarPorMembroPaiId(membroPaiId.ToString(), "");
            var response = _membroClienteRepository.Obter(request);
            return response;
        }

        public IList<MembroCliente> ListarPor(Guid membroPaiId, string documento)
        {
            return ListarPor(membroPaiId.ToString(), documento);
        }

        public IList<MembroCliente> ListarPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);
            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, "");
            request?.PreencherListarPorMembroPaiId(membroPaiId, "");
            var response = _membroClienteRepository.Listar(request);
            return response;
        }

        /// <summary>
        /// Searches by the normalized document with no store criterion. Throws instead of returning
        /// null when nothing matches or Validar returns true; a blank document throws the Settings
        /// required-field message first.
        /// </summary>
        public MembroCliente Obter(string documento)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Usuário"));

            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente request = new MembroCliente();
            request?.PreencherListarPorDocumento(documento, "");

            var response = _membroClienteRepository.Obter(request);
            if (response == null || MembroClienteValidation.Validar(response))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return response;
        }

        /// <summary>
        /// Treats username as a document, loads the member through Obter, and passes the stored
        /// document and email to the other overload.
        /// </summary>
        public void RecuperarSenha(string username, string language)
        {
            var dados = Obter(username);
            if (dados == null)
                throw new Exception("Usuário ou senha inválido.");

            RecuperarSenha(dados.Document, dados.Email, language);
        }

        /// <summary>
        /// Both values must be non-blank. After the document is normalized and the email
        /// lowercased, the member is loaded again by document through Obter, which throws when no
        /// qualifying record exists.
        /// </summary>
        public void RecuperarSenha(string documento, string email, string language)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Usuário"));

            if (string.IsNullOrWhiteSpace(email))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("E-mail"));

            documento = Util.ToReplaceCpfCnpj(documento);
            email = Util.ToLowerCase(email);

            var membro = Obter(documento);
            if (membro == null)
                throw new Exception("Usuário ou senha inválido.");
        }

        /// <summary>
        /// The confirmation check runs before the blank check, so mismatched values are reported
        /// first; two blank values are equal and then fail the blank check. The old password is
        /// compared with the encrypted value on every record that shares the document. On success,
        /// each of those records, whatever its store, gets the new encrypted password.
        /// </summary>
        public MembroCliente AlterarSenha(string documento, string senha, string novaSenha, string confirmarSenha)
        {
            if (novaSenha != confirmarSenha)
                throw new Exception("Informe a senha confirmação de senha iguais. Senhas não conferem.");

            if (string.IsNullOrWhiteSpace(novaSenha))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Senha"));

            documento = Util.ToReplaceCpfCnpj(documento);
            var listaMembros = ListarPor(documento);
            if (!listaMembros.Any())
                throw new Exception("Nenhum usuário encontrado, verifique os dados informados.");

            if (!listaMembros.Any(x => x.Password == Util.EncryptOne(senha)))
                throw new Exception("A senha antiga é diferente da informada. Senhas não conferem.");

            // AnswerChange records the document as the author of the change, and DataChange takes
            // the time from Util.DataHoraBrasilia.
            foreach (var item in listaMembros)
            {
                item.Password = Util.EncryptOne(novaSenha);
                item.AnswerChange = documento;
                item.DataChange = Util.DataHoraBrasilia;
                _membroClienteRepository.Atualizar(item);
            }

            // Returns the first updated record; the list is known to be non-empty at this point.
            return listaMembros?.FirstOrDefault();
        }

        /// <summary>
        /// Register-and-sync entry point. It rejects a document already registered in this store,
        /// checks the required fields, and inserts the member for this store when absent. It then
        /// applies the same data through Atualizar to each record that shares the document.
        /// </summary>
        public MembroCliente AdicionarOuAtualizarComRetorno(MembroCliente document)
        {
            if (JaCadastrado(document.StoreId, document.Document, document.Language))
                throw new Exception("Este CPF já existe em nossa base.");

            if (string.IsNullOrWhiteSpace(document.AnswerChange) && !string.IsNullOrWhiteSpace(document.AccountManager))
                document.AnswerChange = document.AccountManager;

            // With both name parts blank this yields a single space, which IsNullOrWhiteSpace
            // still treats as blank, so Nome is reported below.
            if (string.IsNullOrWhiteSpace(document.Name))
                document.Name = document.Firstname + " " + document.Lastname;

            var lista = new List<string>(0);
            if (string.IsNullOrWhiteSpace(document.Name))
                lista.Add("Nome");

            if (string.IsNullOrWhiteSpace(document.StoreId))
                lista.Add("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.Email))
                lista.Add("E-mail inválido.");

            if (string.IsNullOrWhiteSpace(document.Name) && string.IsNullOrWhiteSpace(document.Firstname) && string.IsNullOrWhiteSpace(document.Lastname))
                lista.Add("Nome");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                lista.Add("Responsável cadastro");

            if (string.IsNullOrWhiteSpace(document.Document))
                lista.Add("CPF/CNPJ");

            if (string.IsNullOrWhiteSpace(document.Id))
                lista.Add("Informe o id");

            // All missing fields are gathered first and thrown together in one joined message, for
            // example "Nome, CPF/CNPJ".
            if (lista.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", lista)));

            document.PreencherListarPorCnpj(document.CnpjCompany);
            document.PreencherListarPorDocumento(document.Document, "");
            document.PreencherListarPorId(document.Id, "");
            document.PreencherListarPorEmail(document.Email, "");
            document.PreencherListarNome(document);
            document.PreencherListarPorSenha(document.Password, "");
            document.PreencherListarNascimentoDiaMes(document.Birthdate);
            document.DateRegister = Util.DataHoraBrasilia;
            document.Profile = 3;
            if (string.IsNullOrWhiteSpace(document.Name))
                document.Name = document.Firstname + " " + document.Lastname;

            // Collects existing records for the same normalized document with no store criterion.
            // A failed lookup leaves the list empty instead of stopping the call.
            var lisado = new List<MembroCliente>();
            try
            {
                lisado.AddRange(ListarPor(document.Document));
            }
            catch { }

            document.PreencherListarNome(document);
            // When no listed record has this store and document, the member is inserted through
            // Adicionar. AnswerChange and DataChange are cleared first, and the password is the
            // given one or a random 8-character one, encrypted with EncryptOne. Otherwise, a given
            // password is encrypted in place.
            if (!lisado.Any(x => x.StoreId == document.StoreId && x.Document == document.Document))
            {
                document.AnswerChange = null;
                document.DataChange = null;
                document.Password = Util.EncryptOne(!string.IsNullOrWhiteSpace(document.Password) ? document.Password : Util.CreatePassword(8));
                this.Adicionar(document);
            }
            else if (!string.IsNullOrWhiteSpace(document.Password))
                document.Password = Util.EncryptOne(document.Password);

            // lisado was read before the insert, so the new record is not in it. Each pass
            // rewrites the same document object and sets its StoreId to that record's store before
            // calling Atualizar, so the returned object ends with the last record's StoreId.
            // AnswerChange is set twice and keeps the document value.
            foreach (var item in lisado)
            {
                document.Password = string.IsNullOrWhiteSpace(document.Password) ? item.Password : document.Password;
                document.AnswerChange = item.AccountManager;
                document.DataChange = Util.DataHoraBrasilia;
                document.AnswerChange = document.Document;
                document.StoreId = item.StoreId;
                this.Atualizar(document);
            }

            return document;
        }

        /// <summary>
        /// Loads the stored record by store and document and copies the incoming fields onto it;
        /// this method itself does not copy Id, Document, StoreId or Password. A record with
        /// UpdatedManual set can only be changed when the caller sets UpdatedByClient; otherwise
        /// ClienteAtualizadoManual is thrown.
        /// </summary>
        public void Atualizar(MembroCliente document)
        {
            var dados = this.ObterPor(document.StoreId, document.Document);
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            if (!string.IsNullOrWhiteSpace(dados.UpdatedManual) && !document.UpdatedByClient)
                throw new Exception(RManagerLang.ClienteAtualizadoManual(document.Language));

            dados.PreencherListarNascimentoDiaMes(document.Birthdate);
            dados.Language = document.Language;
            // UpdatedManual is set only once: a stored value is kept, and an incoming value is
            // lowercased and stored only when none exists.
            dados.UpdatedManual = string.IsNullOrWhiteSpace(dados.UpdatedManual) ? Util.ToLowerCase(document.UpdatedManual) : dados.UpdatedManual;
            dados.IAgreeToReceiveSms = document.IAgreeToReceiveSms;
            dados.IAgreeToReceiveEmail = document.IAgreeToReceiveEmail;
            dados.IAcceptRegulation = document.IAcceptRegulation;
            dados.District = document.District;
            // Cellphone, ZipCode, CnpjCompany and Telephone go through the same ToReplaceCpfCnpj
            // normalizer as documents.
            dados.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);
            dados.ZipCode = Util.ToReplaceCpfCnpj(document.ZipCode);
            dados.City = document.City;
            dados.CnpjCompany = Util.ToReplaceCpfCnpj(document.CnpjCompany);
            dados.Complement = document.Complement;
            dados.DataChange = Util.DataHoraBrasilia;
            dados.Firstname = document.Firstname;
            dados.Birthdate = document.Birthdate;
            dados.Lastname = document.Lastname;
            dados.Email = Util.ToLowerCase(document.Email);
            dados.Token = document.Token;
            dados.Photo = document.Photo;
            dados.Latitude = document.Latitude;
            dados.Address = document.Address;
            dados.Longitude = document.Longitude;
            dados.AnswerChange = document.AccountManager;
            dados.Number = document.Number;
            dados.Telephone = Util.ToReplaceCpfCnpj(document.Telephone);
            dados.Url = document.Url;
            dados.State = document.State;
            dados.Branch = document.Branch;
            dados.CompanyName = document.CompanyName;
            dados.Sex = document.Sex;
            // Profile is forced to 3 on every update, as on insert.
            dados.Profile = 3;
            // LGPD consent can be turned on here but not off: a false input keeps the stored
            // value, whereas AceiteLgpd sets it either way.
            dados.AccordingToLgpd = document.AccordingToLgpd ? document.AccordingToLgpd : dados.AccordingToLgpd;
            dados.PreencherListarNome(dados);
            dados.PreencherCodigo(dados, document);
            dados.PreencherEmails(dados, document);
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// Normalizes the caller's Document in place, so the object passed in is changed too. Only
        /// the birth date, its day-month key, the change author and time, and the name fields
        /// filled by PreencherListarNome are updated.
        /// </summary>
        public void AtualizarDataAniversario(MembroCliente document)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var dados = this.ObterPor(document.StoreId, document.Document);
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            dados.PreencherListarNascimentoDiaMes(document.Birthdate);
            dados.Birthdate = document.Birthdate;
            dados.AnswerChange = document.AccountManager;
            dados.DataChange = Util.DataHoraBrasilia;
            dados.PreencherListarNome(dados);
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// Works like AtualizarDataAniversario and also copies the normalized cellphone and the
        /// birth-date description.
        /// </summary>
        public void AtualizarDataAniversarioCelular(MembroCliente document)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var dados = this.ObterPor(document.StoreId, document.Document);
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            dados.PreencherListarNascimentoDiaMes(document.Birthdate);
            dados.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);
            dados.Birthdate = document.Birthdate;
            dados.BirthdateDescription = document.BirthdateDescription;
            dados.AnswerChange = document.AccountManager;
            dados.DataChange = Util.DataHoraBrasilia;
            dados.PreencherListarNome(dados);
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// With validar false, the passed object itself is treated as the stored record and written
        /// back, so it must already hold everything that should be saved. The new email is appended
        /// lowercased to the Emails history without a duplicate check, while Email takes the value
        /// as typed, so mixed-case input differs between the two fields.
        /// </summary>
        public void AtualizarEmail(MembroCliente document, bool validar = true)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var dados = validar ? this.ObterPor(document.Id, document.StoreId, document.Document) : document;
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            var lista = dados.Emails?.ToList() ?? new List<string>(0);
            lista?.Add(Util.ToLowerCase(document.Email));
            dados.Emails = lista.ToArray();
            dados.Email = document.Email;
            dados.AnswerChange = document.AnswerChange;
            dados.DataChange = Util.DataHoraBrasilia;
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// Uses the same load-or-use-as-is rule as AtualizarEmail and applies the input's
        /// welcome-send data through PreencherEnviadoBemVindo.
        /// </summary>
        public void AtualizarEnviadoBemVindo(MembroCliente document, bool validar = true)
        {
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            var dados = validar ? this.ObterPor(document.Id, document.StoreId, document.Document) : document;
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            dados.PreencherEnviadoBemVindo(document);
            dados.AnswerChange = document.AnswerChange;
            dados.DataChange = Util.DataHoraBrasilia;
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// ValidateEmail selects the duplicate check: by email within the store, counting only
        /// complete records, or by normalized document within the store. Either match throws
        /// JaCadastrado. Password is not encrypted in this method; AdicionarOuAtualizarComRetorno
        /// encrypts it before calling.
        /// </summary>
        public void Adicionar(MembroCliente document)
        {
            if (document.ValidateEmail)
            {
                if (JaCadastrado(document))
                    throw new Exception(RManagerLang.JaCadastrado(document.Language));
            }
            else
            {
                if (JaCadastrado(document.StoreId, Util.ToReplaceCpfCnpj(document.Document), document.Language))
                    throw new Exception(RManagerLang.JaCadastrado(document.Language));
            }

            // Normalization runs before the search fields are filled, so the document passed to
            // PreencherListarPorDocumento is already cleaned.
            document.UpdatedManual = Util.ToLowerCase(document.UpdatedManual);
            document.Document = Util.ToReplaceCpfCnpj(document.Document);
            document.ZipCode = Util.ToReplaceCpfCnpj(document.ZipCode);
            document.Telephone = Util.ToReplaceCpfCnpj(document.Telephone);
            document.Cellphone = Util.ToReplaceCpfCnpj(document.Cellphone);
            document.PreencherListarPorCnpj(document.CnpjCompany);
            document.PreencherListarPorDocumento(document.Document, document.Language);
            document.PreencherListarPorId(document.Id, document.Language);
            document.PreencherListarPorEmail(document.Email, document.Language);
            document.PreencherListarNome(document);
            document.PreencherListarPorSenha(document.Password, document.Language);
            document.PreencherListarNascimentoDiaMes(document.Birthdate);
            document.DateRegister = Util.DataHoraBrasilia;
            document.Profile = 3;
            // Runs after every derived field is set, so validation sees the final record.
            MembroClienteValidation.ValidarCadastro(document);
            _membroClienteRepository.Adicionar(document);
        }

        /// <summary>
        /// Chooses update or insert with a store-and-document check on the raw document; Atualizar
        /// also looks the record up with the document as passed.
        /// </summary>
        public void AdicionarOuAtualizar(MembroCliente document)
        {
            if (JaCadastrado(document.StoreId, document.Document, document.Language))
            {
                Atualizar(document);
            }
            else
            {
                Adicionar(document);
            }
        }

        /// <summary>
        /// Bulk insert that leaves out failing items instead of stopping. Each item gets a new Guid
        /// id when empty, is checked against stored records in its store, then filled and
        /// validated; any exception is printed and that item is skipped. The remaining items are
        /// written in one repository call at the end.
        /// </summary>
        public void Adicionar(List<MembroCliente> documents)
        {
            List<MembroCliente> list = new List<MembroCliente>();
            foreach (var item in documents)
            {
                try
                {
                    if (string.IsNullOrEmpty(item.Id))
                        item.Id = Guid.NewGuid().ToString();

                    if (JaCadastrado(item.StoreId, item.Document, item.Language))
                        throw new Exception(RManagerLang.JaCadastrado(item.Language));

                    item.PreencherListarPorCnpj(item.CnpjCompany);
                    item.PreencherListarPorDocumento(item.Document, "");
                    item.PreencherListarPorId(item.Id, "");
                    item.PreencherListarPorEmail(item.Email, "");
                    item.PreencherListarNome(item);
                    item.PreencherListarNascimentoDiaMes(item.Birthdate);
                    item.PreencherListarPorSenha(item.Password, "");
                    item.DateRegister = Util.DataHoraBrasilia;
                    item.Profile = 3;
                    item.UpdatedManual = Util.ToLowerCase(item.UpdatedManual);
                    MembroClienteValidation.ValidarCadastro(item);

                    list.Add(item);
                    Console.WriteLine(item.Firstname);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            _membroClienteRepository.Adicionar(list);
        }

        /// <summary>
        /// Sets the LGPD flag to the incoming value, true or false, and builds an audit line in
        /// AnswerChange. Input AnswerChange "A" with AccountManager "B" gives "A", a line break,
        /// then "B - " followed by the Util.DataHoraBrasilia time.
        /// </summary>
        public void AceiteLgpd(MembroCliente document)
        {
            var dados = this.ObterPor(document.StoreId, document.Document);
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(document.Language));

            dados.AccordingToLgpd = document.AccordingToLgpd;
            dados.DataChange = Util.DataHoraBrasilia;
            dados.AnswerChange = string.Format("{0}{1}{2} - {3}", document.AnswerChange, Environment.NewLine, document.AccountManager, Util.DataHoraBrasilia);
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// Soft delete. The stored record must exist, and an entry built from the caller's object
        /// is first added through the removed-members service. That entry has a new Guid id, the
        /// normalized document, the store, the Active value, the language, and the document as
        /// AccountManager. If that insert throws, the stored record stays active.
        /// </summary>
        public void Remover(MembroCliente obj)
        {
            var dados = this.ObterPor(obj.StoreId, obj.Document);
            if (dados == null)
                throw new Exception(RManagerLang.NenhumRegistro(obj.Language));

            _membroClienteRemovidoService.Adicionar(new MembroClienteRemovido()
            {
                Active = obj.Active,
                Document = Util.ToReplaceCpfCnpj(obj.Document),
                StoreId = obj.StoreId,
                Id = Guid.NewGuid().ToString(),
                AccountManager = obj.Document,
                Language = obj.Language
            });

            dados.Active = false;
            dados.Language = obj.Language;
            _membroClienteRepository.Atualizar(dados);
        }

        /// <summary>
        /// Deletes by _id with no lookup and no audit entry, unlike Remover.
        /// </summary>
        public void RemoverPorId(MembroCliente membro)
        {
            _membroClienteRepository.Deletar(membro._id);
        }

        /// <summary>
        /// Relatório de clientes inativos
        /// </summary>
        public List<ClientesInativosViewModel> RelatorioClientesInativos(Guid membroPaiId)
        {
            // Entries from _motorDePontoRepository drive the report; when there are none, an empty
            // list is returned before any member query.
            var motoresDePonto = _motorDePontoRepository.ListarClientesInativosPorLoja(membroPaiId);
            if (!motoresDePonto.Any())
                return new List<ClientesInativosViewModel>();

            // The store's members are loaded once and matched in memory by Document for each
            // entry.
            var clientes = this.ListarPorMembroPaiId(membroPaiId);
            var listaClientesInativos = new List<ClientesInativosViewModel>();

            foreach (var item in motoresDePonto)
            {
                // An entry with no matching member still yields a row, with Email and Nome left
                // null.
                var member = clientes.FirstOrDefault(x => x.Document == item.Documento);
                // DataUltimaCompra comes from the entry's DataCadastro, and UltimaCompraEmDias
                // from its Premios.
                var clientesInativo = new ClientesInativosViewModel()
                {
                    Documento = item?.Documento,
                    Email = member?.Email,
                    Nome = member?.Name,
                    DataUltimaCompra = item.DataCadastro,
                    UltimaCompraEmDias = item.Premios
                };
                listaClientesInativos.Add(clientesInativo);
            }

            return listaClientesInativos;
        }
    }
}
