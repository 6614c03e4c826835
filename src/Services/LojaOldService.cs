/*
 * Manages store accounts (Loja). Registration, lookups and field updates go through the SQL
 * repository, while login and bulk import read stores from the PostgreSQL side and issue JWTs
 * through a JwtHelper the service creates itself. Registration fills defaults, normalizes
 * documents and phones, sets the password through PreencherSenha, validates, rejects a duplicate
 * user and then optionally links a segment through IMembroSegmentoService. Password login picks
 * one injected ILojaAplicativoService by application number, lets it check the credentials, and
 * turns the store it returns into an Autenticacao. Failures surface as Exception or
 * UnauthorizedAccessException with Portuguese messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.ResourceManager;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using ILojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Sql.ILojaRepository;
using ILojaPostgreRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository;

namespace LordaVio.Shared.Domain.Services
{
    public class LojaOldService : BaseService, ILojaOldService
    {
        #region Dependecy Injection
        /// <summary>
        /// Used for every read and write except login and the import source.
        /// </summary>
        private readonly ILojaRepository _lojaRepository;
        private readonly IMembroSegmentoService _membroSegmentoService;
        /// <summary>
        /// Built in the constructor rather than injected, so each service instance has its own
        /// helper; its _diasParaExpirar also drives ExpiresIn in AutenticacaoResponse.
        /// </summary>
        private readonly JwtHelper _jwtHelper;
        /// <summary>
        /// One implementation per application; Login takes the first whose Aplicativo equals the
        /// requested number.
        /// </summary>
        private readonly IEnumerable<ILojaAplicativoService> _lojaParceiroService;
        private readonly IStoreSqliteRepository _storeSqliteRepository;
        private readonly ILojaPostgreRepository _lojaPostgreRepository;

        public LojaOldService(
            ILojaRepository lojaRepository,
            IMembroSegmentoService membroSegmentoService,
            ILojaPostgreRepository lojaPostgreRepository,
            IEnumerable<ILojaAplicativoService> lojaParceiroService,
            IStoreSqliteRepository storeSqliteRepository)
        {
            _lojaRepository = lojaRepository;
            _jwtHelper = new JwtHelper();
            _membroSegmentoService = membroSegmentoService;
            _lojaParceiroService = lojaParceiroService;
            _storeSqliteRepository = storeSqliteRepository;
            _lojaPostgreRepository = lojaPostgreRepository;
        }
        #endregion

        #region Validações 
        /// <summary>
        /// Looks the e-mail up as a user name through ObterPorUsuario, so it only catches a store
        /// whose Usuario equals the given address; any match throws.
        /// </summary>
        private void ValidarSeEmailJaCadastrado(string email)
        {
            var loja = _lojaRepository.ObterPorUsuario(email);
            if (loja != null) throw new Exception("E-mail já cadastrado");
        }

        #endregion

        /// <summary>
        /// Copies each store returned by ObterLojasDaLI into a LojaRequest and registers it through
        /// Adicionar, so imported stores get the same defaults, validation and duplicate check as a
        /// normal sign-up. A failure on one store is only written to the console and the loop
        /// continues; stores added before it stay saved.
        /// </summary>
        public void CadastrarLojasLIRecomendadoParaFidelidade()
        {
            foreach (var store in _lojaPostgreRepository.ObterLojasDaLI())
            {
                try
                {
                    // Sex and Type are not mapped, so Adicionar receives their default values for
                    // them.
                    var storeRequest = new LojaRequest
                    {
                        Id = store.Id,
                        AcceptedRegulation = store.AceitoRegulamento,
                        AcceptReceiveEmail = store.AceitoReceberEmail,
                        Active = store.Ativo,
                        FcmToken = store.FcmToken,
                        Username = store.Usuario,
                        AcceptReceiveSms = store.AceitoReceberSMS,
                        Address = store.Logradouro,
                        AccountManager = store.ResponsavelCadastro,
                        BirthDate = store.DataNascimento,
                        CellPhone = store.Celular,
                        City = store.Cidade,
                        Document = store.Cpf,
                        CompanyCnpj = store.Cnpj,
                        CompanyName = store.RazaoSocial,
                        FirstAccess = store.PrimeiroAcesso,
                        FirstName = store.PrimeiroNome,
                        Lastname = store.Sobrenome,
                        Email = store.Email,
                        Telephone = store.Telefone,
                        Password = store.Senha,
                        MemberAffiliatesId = store.MembroFiliaisId,
                        MemberFoundUsId = store.MembroNosEncontrouId,
                        SegmentId = store.SegmentoId,
                        TotalClient = store.TotalCliente,
                        Url = store.Url
                    };
                    Adicionar(storeRequest);
                    // The company name is printed only after Adicionar returns, so a printed name
                    // means the store was saved.
                    Console.WriteLine(store.RazaoSocial);
                } catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
        
        public IEnumerable<Loja> ListarGiraLeadOld()
        {
            return _lojaRepository.ListarGiraLeadOld();
        }
        
        public IEnumerable<Loja> Listar()
        {
            return _lojaRepository.Listar();
        }
        
        public IEnumerable<Loja> ListarPorCpfCnpj(string cpfCnpj)
        {
            // Digits are normalized with the same ToReplaceCpfCnpj that Adicionar applies before
            // storing Cpf and Cnpj, so formatted and unformatted input search alike.
            return _lojaRepository.ListarPorCpfCnpj(cpfCnpj.ToReplaceCpfCnpj());
        }

        /// <summary>
        /// The Name claim carries the store Id as a string and the Email claim its e-mail; the
        /// helper returns the token as Key and its expiry as Value.
        /// </summary>
        private KeyValuePair<string, DateTime> GerarToken(LojaPostgreSql loja)
        {
            return _jwtHelper.CriarToken(new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.Name, loja.Id.ToString()),
                new Claim(ClaimTypes.Email, loja.Email)
            }));
        }
        
        /// <summary>
        /// Besides building the response, writes the token into lojaResponse.JwtToken, so the
        /// caller's object is changed. MemberId and StoreId both receive the store Id.
        /// </summary>
        private Autenticacao AutenticacaoResponse(LojaPostgreSql lojaResponse)
        {
            var jwtToken = GerarToken(lojaResponse);
            lojaResponse.JwtToken = jwtToken.Key;
            // Built from whole days only, so TotalMinutes is a whole number and long.Parse of its
            // text succeeds; for 30 days it is 43200.
            var tempoExpiracao = new TimeSpan(_jwtHelper._diasParaExpirar, 0, 0, 0);
            return new Autenticacao
            {
                AccessToken = lojaResponse.JwtToken,
                TokenType = "Jwt",
                Expired = jwtToken.Value,
                ExpiresIn = long.Parse(tempoExpiracao.TotalMinutes.ToString()),
                MemberId = lojaResponse.Id,
                StoreId = lojaResponse.Id,
                Username = lojaResponse.Usuario,
                ProfileId = (int) lojaResponse.Perfil,
                CompanyName = lojaResponse.RazaoSocial,
                Background = string.IsNullOrWhiteSpace(lojaResponse.BackgroundClient) ? "" :  lojaResponse.BackgroundClient,
                BackgroundSecond = string.IsNullOrWhiteSpace(lojaResponse.BackgroundClient) ? "" :  lojaResponse.BackgroundClient,
                Color = string.IsNullOrWhiteSpace(lojaResponse.Color) ? "" : lojaResponse.Color,
                ReportValue = lojaResponse.InformarValor,
                CashBack = lojaResponse.CashBack,
                FirstAccess = lojaResponse.PrimeiroAcesso,
                Logo = !string.IsNullOrWhiteSpace(lojaResponse.Logo) && !string.IsNullOrWhiteSpace(lojaResponse.Url)
                    ? Settings.File.CaminhoVirtualCdnFull(lojaResponse.Id, "logo", lojaResponse.Logo.Replace(lojaResponse.Url, ""))
                    : Settings.UrlLogoPadrao,
                LogoImage = lojaResponse.Logo,
                Cnpj = lojaResponse.Cnpj,
                PaymentOk = false
            };
        }
        /// <summary>
        /// Only user name and password are set on a blank store; the chosen application service
        /// decides whether they match and returns the store used for the token. An unknown
        /// application is refused before any credential check.
        /// </summary>
        public Autenticacao Login(string usuario, string senha, int aplicativo = (int) Aplicativo.ClientesFelizes)
        {
            var loja = new LojaPostgreSql();
            loja.PreencherUsuario(usuario);
            loja.PreencherSenha(senha);

            var lojaParceiroServ =
                _lojaParceiroService.FirstOrDefault(x => x.Aplicativo == aplicativo);
            if (lojaParceiroServ == null) throw new UnauthorizedAccessException("Serviço não encontrado");

            var lojaResponse = lojaParceiroServ.Login(loja);

            var accessToken = AutenticacaoResponse(lojaResponse);
            // No notifications are produced here; an empty list is passed to CreateResponse.
            var notificacoes = new List<string>(0);
            return CreateResponse(accessToken, notificacoes);
        }
        
        /// <summary>
        /// Password-less login for addresses in the service's own domain. It does not look up the
        /// caller: it loads the single store whose user name comes from the decrypted admin_key
        /// variable and issues a token for it.
        /// </summary>
        public Autenticacao Login(string usuario)
        {
            if (string.IsNullOrWhiteSpace(usuario)) throw new UnauthorizedAccessException("Nenhum usuário informado.");

            // Takes the text after the first '@': "x@domain" gives "domain", "a@b@c" gives "b",
            // and a value without '@' gives null, which fails the comparison below.
            var itens = usuario?.Split('@')?.ElementAtOrDefault(1);
            if (itens?.Trim().TrimEnd().TrimStart().ToLower() != "lordavio.example") throw new UnauthorizedAccessException("Nenhum usuário encontrado.");

            var sHash = RManager.GetEnvironmentVariable("admin_key").DecryptOne();
            var loja = _lojaPostgreRepository.ObterPorUsuario(sHash);
            if (loja == null) throw new UnauthorizedAccessException("Nenhum usuário encontrado.");

            // Changed only on the in-memory object, never saved, so the token's Email claim and
            // the response Username show the caller's address instead of the stored account's.
            loja.Email = usuario;
            loja.Usuario = usuario;

            var accessToken = AutenticacaoResponse(loja);
            var notificacoes = new List<string>(0);
            return CreateResponse(accessToken, notificacoes);
        }

        /// <summary>
        /// Reuses the password flow with the stored password decrypted, so the selected application
        /// service checks it exactly as if it had been typed.
        /// </summary>
        public Autenticacao LoginPorId(Guid id, int aplicativo = (int) Aplicativo.ClientesFelizes)
        {
            var loja = ObterPorId(id);
            if (loja == null) throw new UnauthorizedAccessException("Loja não encontrada");

            return Login(loja.Usuario, loja.Senha.DecryptOne(), aplicativo);
        }

        public Loja ObterPorId(Guid id)
        {
            return _lojaRepository.ObterPorId(id);
        }

        public Loja ObterAgendorPorId(Guid id)
        {
            return _lojaRepository.ObterAgendorPorId(id);
        }

        /// <summary>
        /// Unlike ObterPorId, which hands back null, this throws when no store has the user name.
        /// </summary>
        public Loja ObterPorUsuario(string usuario)
        {
            var loja = _lojaRepository.ObterPorUsuario(usuario);
            if (loja == null) throw new Exception("Loja não encontrada");
            return loja;
        }

        public Loja ObterPorFcmToken(string fcmToken)
        {
            return _lojaRepository.ObterPorFcmToken(fcmToken);
        }

        public void AtualizarTotalCliente(Loja obj)
        {
            _lojaRepository.AtualizarTotalCliente(obj);
        }

        public void AtualizarIdAgendor(string idAgendor, Guid lojaId)
        {
            _lojaRepository.AtualizarAgendorId(idAgendor, lojaId);
        }

        /// <summary>
        /// Requires a stored password; the message body carries it decrypted and is sent to the
        /// store's Usuario as the recipient address.
        /// </summary>
        public void RecuperarSenha(string usuario)
        {
            var loja = _lojaRepository.ObterPorUsuario(usuario);
            if (loja == null || string.IsNullOrWhiteSpace(loja.Senha)) throw new Exception("Loja não encontrada");

            var config = SendMais.GetFileSetings;

            var sbHtml = new StringBuilder();

            sbHtml.AppendLine("Olá " + loja.PrimeiroNome + "!");
            sbHtml.AppendLine("<br />");
            sbHtml.AppendLine("<br />");
            sbHtml.AppendLine("Conforme solicitado, segue a senha de acesso.");
            sbHtml.AppendLine("<br />");
            sbHtml.AppendLine("<strong>Senha: </strong>" + loja.Senha.DecryptOne());
            sbHtml.AppendLine("<br />");
            sbHtml.AppendLine("<br />");
            sbHtml.AppendLine("Bom trabalho e até a próxima ;)");
           
            // The template is downloaded from the configured URL on every call; %html% receives
            // the message and %logo% the default logo.
            var html = Util.GetHtmlByUrl(Settings.TemplateEmailPadrao);
            html = html.Replace("%html%", sbHtml.ToString());
            html = html.Replace("%logo%", Settings.UrlLogoPadrao);
            var title = "Recuperação da senha";

            SendMais.SendRawClient(new SendDefaultModels()
            {
                Contact = "atendimento@lordavio.example",
                Logo = loja.Logo,
                StoreId = loja.Id.ToString(),
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = "recuperar-senha",
                TextFrom = "LordaVio",
                
                StoreName = loja.RazaoSocial,
                WebsiteVisible = "https://lordavio.example",
                Website = "https://lordavio.example".LinkWithUtm(),
                Unsubscribe = Settings.UrlDescadastrar(loja.Id, loja.Usuario),

                Template = html,
                Body = html,
                Content = html,
                Subject = title,
                IsHtml = true,
                ProgramName = "",
                PointsName = "",
                ButtonName = "",
                BackgroundButtonPoints = "",
                ColorButtonPoints = "",
                HtmlNps = "",
                WebsiteNps = "",
                Attachments = new List<string>(),
                Points = "",
                MemberId = loja.Id.ToString(),
                Title = title,
                To = loja.Usuario,
                ToName = loja.PrimeiroNome
            }, config, 1);
        }

        /// <summary>
        /// Returns the new store's Id. Missing values get defaults: a fresh Guid when Id is empty,
        /// fixed referral and affiliate ids when those are null, Cnpj as Cpf when Document is
        /// blank, and a fixed early date when BirthDate is null.
        /// </summary>
        public Guid Adicionar(LojaRequest lojaRequest)
        {
            // Written back into the request, so after the call the caller's object holds the
            // generated password.
            if (string.IsNullOrWhiteSpace(lojaRequest.Password)) lojaRequest.Password = Util.CreatePassword(8);

            var loja = new Loja
            {
                Id = lojaRequest.Id == default(Guid) ? Guid.NewGuid() : lojaRequest.Id,
                MembroNosEncontrouId = lojaRequest.MemberFoundUsId ?? Guid.Parse("aa69512d-b902-4b3a-9861-e0ca02950e97"),
                MembroFiliaisId = lojaRequest.MemberAffiliatesId ?? Guid.Parse("fd6739d5-3602-4b96-8985-33126404c628"),
                Cpf = string.IsNullOrWhiteSpace(lojaRequest.Document) ? lojaRequest.CompanyCnpj.ToReplaceCpfCnpj() : lojaRequest.Document.ToReplaceCpfCnpj(),
                Cnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj(),
                Celular = lojaRequest.CellPhone.ToReplaceCpfCnpj(),
                Telefone = lojaRequest.Telephone.ToReplaceCpfCnpj(),
                Ativo = true,
                Email = lojaRequest.Email.ToLowerCase(),
                Perfil = Perfil.Loja,
                DataNascimento = lojaRequest.BirthDate ?? new DateTime(1753, 1, 1),
                ResponsavelCadastro = lojaRequest.AccountManager,
                Sexo = (Sexo) lojaRequest.Sex,
                PrimeiroNome = lojaRequest.FirstName,
                Sobrenome = lojaRequest.Lastname,
                AceitoReceberEmail = lojaRequest.AcceptReceiveEmail,
                AceitoReceberSMS = lojaRequest.AcceptReceiveSms,
                AceitoRegulamento = true,
                RazaoSocial = lojaRequest.CompanyName,
                FcmToken = lojaRequest.FcmToken,
                Usuario = lojaRequest.Username,
                Url = lojaRequest.Url,
                Latitude = 0,
                TotalCliente = lojaRequest.TotalClient,
                Tipo = lojaRequest.Type,
                Longitude = 0,
                LatitudeOutro = 0,
                LongitudeOutro = 0,
                LatitudeTrabalho = 0,
                LongitudeTrabalho = 0
            };

            if (!string.IsNullOrWhiteSpace(lojaRequest.Username) && string.IsNullOrWhiteSpace(lojaRequest.Email))
                loja.Email = lojaRequest.Username.ToLowerCase();

            if (string.IsNullOrWhiteSpace(loja.Usuario))
                loja.Usuario = lojaRequest.Email.ToLowerCase();

            // Set after the fields are final and before validation, so LojaValidation sees the
            // complete entity.
            loja.PreencherSenha(lojaRequest.Password);

            LojaValidation.Validar(loja);
            // Runs after the entity checks and before the insert, so invalid data is reported
            // before a duplicate user.
            ValidarSeEmailJaCadastrado(lojaRequest.Email);

            var storeId = _lojaRepository.Adicionar(loja);

            // The segment link uses the Id returned by the repository, so it can only be made
            // after the store row exists.
            if (lojaRequest.SegmentId.HasValue)
                _membroSegmentoService.Adicionar(new MembroSegmento
                {
                    Id = Guid.NewGuid(),
                    MembroId = storeId,
                    Ativo = true,
                    DataAlteracao = Util.DataHoraBrasilia,
                    SegmentoId = lojaRequest.SegmentId.Value,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    ResponsavelAlteracao = lojaRequest.AccountManager
                });

            return storeId;
        }

        /// <summary>
        /// Only switches Ativo and records who changed it and when; a missing store throws before
        /// validation.
        /// </summary>
        public void Atualizar(Guid membroPaiId, string responsavelAlteracao, bool ativo)
        {
            var loja = ObterPorId(membroPaiId);
            if (loja == null) throw new Exception("Nenhuma loja encontrada");

            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = responsavelAlteracao;
            loja.Ativo = ativo;

            LojaValidation.Validar(loja);
            _lojaRepository.Atualizar(loja);
        }

        /// <summary>
        /// Overwrites every owner field with the request's values, blanks included, then runs the
        /// general, regulation and secondary-data validations before saving.
        /// </summary>
        public void AtualizarDadosDoResponsavel(LojaRequest lojaRequest)
        {
            var loja = ObterPorId(lojaRequest.Id);

            loja.PrimeiroNome = lojaRequest.FirstName;
            loja.Sobrenome = lojaRequest.Lastname;
            loja.DataNascimento = lojaRequest.BirthDate;
            loja.Celular = lojaRequest.CellPhone.ToReplaceCpfCnpj();
            loja.Telefone = lojaRequest.Telephone.ToReplaceCpfCnpj();
            loja.Email = lojaRequest.Email.ToLowerCase();
            loja.Cpf = lojaRequest.Document.ToReplaceCpfCnpj();
            loja.Sexo = (Sexo)lojaRequest.Sex;
            loja.Logradouro = lojaRequest.Address;
            loja.Numero = lojaRequest.Number;
            loja.Complemento = lojaRequest.Complement;
            loja.Cidade = lojaRequest.City;
            loja.Bairro = lojaRequest.District;
            loja.Cep = lojaRequest.ZipCode;
            loja.Uf = lojaRequest.State;
            loja.AceitoReceberEmail = lojaRequest.AcceptReceiveEmail;
            loja.AceitoReceberSMS = lojaRequest.AcceptReceiveSms;
            loja.AceitoRegulamento = lojaRequest.AcceptedRegulation;
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = lojaRequest.AccountManager;

            LojaValidation.Validar(loja);
            LojaValidation.ValidarRegulamento(loja);
            LojaValidation.ValidarDadosSecundarios(loja);
            _lojaRepository.Atualizar(loja);
        }

        /// <summary>
        /// Updates company data, then tries to upload a new logo; the store is saved whether or not
        /// the upload works.
        /// </summary>
        public void AtualizarDadosDaLoja(LojaRequest lojaRequest)
        {
            var loja = ObterPorId(lojaRequest.Id);

            loja.RazaoSocial = lojaRequest.CompanyName;
            loja.Email = lojaRequest.Email;
            loja.Cnpj = lojaRequest.CompanyCnpj.ToReplaceCpfCnpj();
            loja.MembroNosEncontrouId = lojaRequest.MemberFoundUsId;
            loja.MembroFiliaisId = lojaRequest.MemberAffiliatesId;
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = lojaRequest.AccountManager;
            loja.SegmentoId = lojaRequest.SegmentId;

            LojaValidation.Validar(loja);
            LojaValidation.ValidarDadosDaLoja(loja);


            //Faz upload da logo direto para CDN
            var msgWarning = "";
            if (!string.IsNullOrWhiteSpace(lojaRequest.Logo))
            {
                try
                {
                    // The image name is a new Guid without dashes, in lower case, which gives 32
                    // hex characters.
                    var imageName = Guid.NewGuid().ToString().Replace("-", "").ToLower();
                    var result = _cdnsClient.Post(new CdnsModels
                    {
                        Name = imageName,
                        Path = Settings.File.CaminhoVirtualCdn(lojaRequest.Id, "fidelizar/image"),
                        Extension = lojaRequest.Extension,
                        Content = lojaRequest.Logo
                    });
                    // Only a successful upload replaces Foto; on failure the previous value stays.
                    loja.Foto = result.Https;
                }
                catch (Exception ex)
                {
                    msgWarning = "Seus dados foram salvos com sucesso, porém o logo não foi salvo, tente salva-lo novamente mais tarde.";
                    Console.WriteLine(ex.Message);
                } 
            }
              

            _lojaRepository.Atualizar(loja);

            // Each call with a segment adds a new MembroSegmento row instead of changing an
            // existing one.
            if (lojaRequest.SegmentId.HasValue)
                _membroSegmentoService.Adicionar(new MembroSegmento
                {
                    Id = Guid.NewGuid(),
                    MembroId = loja.Id,
                    Ativo = true,
                    DataAlteracao = Util.DataHoraBrasilia,
                    SegmentoId = lojaRequest.SegmentId.Value,
                    ResponsavelCadastro = lojaRequest.AccountManager,
                    ResponsavelAlteracao = lojaRequest.AccountManager
                });

            // Thrown last, after the store and segment are saved, so the caller gets an error
            // although the data was stored.
            if (!string.IsNullOrWhiteSpace(msgWarning)) throw new Exception(msgWarning);
        }

        /// <summary>
        /// A user name already held by another store is refused; finding this same store under the
        /// name is allowed.
        /// </summary>
        public void AtualizarUsuario(LojaRequest lojaRequest)
        {
            var loja = ObterPorId(lojaRequest.Id);
            var usuario = _lojaRepository.ObterPorUsuario(lojaRequest.Username);

            // Comparing Ids lets a store keep or re-save its own user name.
            if (usuario != null && usuario.Id != lojaRequest.Id)
                throw new Exception("E-mail já cadastrado.");

            loja.Usuario = lojaRequest.Username;
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = lojaRequest.AccountManager;

            LojaValidation.Validar(loja);
            _lojaRepository.Atualizar(loja);
        }

        /// <summary>
        /// Checks the request fields first, then lets the entity compare the current stored
        /// password with the supplied one and check the new pair, before the new password is set.
        /// </summary>
        public void AtualizarSenha(LojaRequest lojaRequest)
        {
            LojaValidation.ValidarAlterarSenha(lojaRequest);
            var loja = ObterPorId(lojaRequest.Id);
            loja.ValidarAlterarSenha(loja.Senha, lojaRequest.Password, lojaRequest.NewPassword, lojaRequest.ConfirmNewPassword);

            loja.PreencherSenha(lojaRequest.NewPassword);
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.ResponsavelAlteracao = lojaRequest.AccountManager;
            
            _lojaRepository.Atualizar(loja);
        }
        
        /// <summary>
        /// With storeId true the token argument is taken as a raw store Id and looked up directly;
        /// otherwise the store Id is read from the JWT. Guid.Parse throws FormatException on text
        /// that is not a Guid, and a missing store ends in UnauthorizedAccessException.
        /// </summary>
        public void ValidarAcesso(string token, bool storeId = false)
        {
            if (!storeId && !_jwtHelper.IsAuthenticated(token)) return;

            var membroId = storeId ? token : _jwtHelper.ObterMembroClienteId(token);

            if (ObterPorId(Guid.Parse(membroId)) != null)
                return;

            throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");
        }
        
        /// <summary>
        /// Returns the store Id held in the token as text; a token the helper does not accept
        /// throws UnauthorizedAccessException before anything is read.
        /// </summary>
        public string ObterLojaId(string token)
        {
            if (!_jwtHelper.IsAuthenticated(token))
                throw new UnauthorizedAccessException("Desculpe nenhuma loja encontrada, contate o suporte.");

            return _jwtHelper.ObterMembroClienteId(token);
        }
    }
}
