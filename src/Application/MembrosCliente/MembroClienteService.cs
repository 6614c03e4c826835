/*
 * Application service for customer members (MembroClientePostgreSql). It normalizes incoming
 * fields, validates the document and the parent-member id, and hands storage to
 * IMembroClienteRepository. Creation is routed by request.Tipo to one of the injected
 * IMembroClienteTipoService implementations. Every update method runs the same sequence: validate,
 * normalize the document with ToReplaceCpfCnpj, stamp who made the change and when, then call the
 * matching repository update. Remover overwrites personal data with MD5 hashes, marks the member
 * inactive and records the removal through two audit services, while Login finds a member by
 * document and password and issues a JWT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using IMembroClienteService = LordaVio.Shared.Domain.Interfaces.Application.IMembroClienteService;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application.MembrosCliente
{
    public class MembroClienteService : IMembroClienteService
    {
        /// <summary>
        /// One creation strategy per Tipo, such as "widget" for MembroClienteWidgetService;
        /// Adicionar picks among them by exact match.
        /// </summary>
        private readonly IEnumerable<IMembroClienteTipoService> _membroClienteTipoServices;
        private readonly IMembroClienteRepository _membroClienteRepository;
        private readonly IMembroClienteDescadastradoService _membroClienteDescadastradoService;
        private readonly IMembroClienteRemovidoService _membroClienteRemovidoService;
        /// <summary>
        /// Built here rather than injected; only GerarToken uses it.
        /// </summary>
        private readonly JwtHelper _jwtHelper;

        public MembroClienteService(IEnumerable<IMembroClienteTipoService> membroClienteTipoServices,
            IMembroClienteRepository membroClienteRepository, IMembroClienteDescadastradoService membroClienteDescadastradoService,
            IMembroClienteRemovidoService membroClienteRemovidoService)
        {
            _membroClienteRepository = membroClienteRepository;
            _membroClienteTipoServices = membroClienteTipoServices;
            _jwtHelper = new JwtHelper();
            _membroClienteRemovidoService = membroClienteRemovidoService;
            _membroClienteDescadastradoService = membroClienteDescadastradoService;
        }

        /// <summary>
        /// Routes creation to the first tipo service whose Tipo equals request.Tipo. When no
        /// service matches, FirstOrDefault yields null and the call throws NullReferenceException.
        /// </summary>
        public void Adicionar(MembroClientePostgreSql request)
            => _membroClienteTipoServices.FirstOrDefault(x => x.Tipo == request.Tipo)
                .AdicionarOuAtualizar(request);

        #region Atualizar

        /// <summary>
        /// Runs both single-field updates under one set of change stamps, the cellphone first and
        /// then the birth date. Celular goes through the same ToReplaceCpfCnpj helper as the
        /// document.
        /// </summary>
        public void AtualizarDataAniversarioCelular(MembroClientePostgreSql document)
        {
            MembroClienteValidation.ValidarDocumento(document);
            MembroClienteValidation.ValidarMembroPaiId(document);

            // The document is normalized only after validation, so validation sees the value as it
            // was sent.
            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);
            document.Celular = Util.ToReplaceCpfCnpj(document.Celular);

            // PreencherResponsavelAlteracao receives the entity's own ResponsavelAlteracao, so the
            // caller must set that field beforehand.
            document.PreencherResponsavelAlteracao(document.ResponsavelAlteracao);
            document.PreencherDataAlteracao();

            _membroClienteRepository.AtualizarCelular(document);
            _membroClienteRepository.AtualizarDataNascimento(document);
        }

        public void AtualizarCelular(MembroClientePostgreSql document)
        {
            MembroClienteValidation.ValidarDocumento(document);
            MembroClienteValidation.ValidarMembroPaiId(document);

            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);
            document.Celular = Util.ToReplaceCpfCnpj(document.Celular);

            document.PreencherResponsavelAlteracao(document.ResponsavelAlteracao);
            document.PreencherDataAlteracao();
            _membroClienteRepository.AtualizarCelular(document);
        }

        public void AtualizarDataNascimento(MembroClientePostgreSql document)
        {
            MembroClienteValidation.ValidarDocumento(document);
            MembroClienteValidation.ValidarMembroPaiId(document);

            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);

            document.PreencherResponsavelAlteracao(document.ResponsavelAlteracao);
            document.PreencherDataAlteracao();
            _membroClienteRepository.AtualizarDataNascimento(document);
        }

        public void AtualizarEmail(MembroClientePostgreSql document)
        {
            MembroClienteValidation.ValidarDocumento(document);
            MembroClienteValidation.ValidarMembroPaiId(document);

            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);
            // The email is lower-cased, as it is in Obter, ObterPorEmail and ListarRelatorio.
            document.Email = Util.ToLowerCase(document.Email);

            document.PreencherResponsavelAlteracao(document.ResponsavelAlteracao);
            document.PreencherDataAlteracao();
            _membroClienteRepository.AtualizarEmail(document);
        }

        public void AtualizarDetalhe(MembroClientePostgreSql membro)
        {
            MembroClienteValidation.ValidarDocumento(membro);
            MembroClienteValidation.ValidarMembroPaiId(membro);

            membro.Documento = Util.ToReplaceCpfCnpj(membro.Documento);

            // PreencherDetalhe receives the entity's own Resultado, which the caller must set.
            membro.PreencherDetalhe(membro.Resultado);
            membro.PreencherResponsavelAlteracao(membro.ResponsavelAlteracao);
            membro.PreencherDataAlteracao();
            _membroClienteRepository.AtualizarDetalhe(membro);
        }

        public void AtualizarEnviadoBemVindo(MembroClientePostgreSql membro)
        {
            MembroClienteValidation.ValidarDocumento(membro);
            MembroClienteValidation.ValidarMembroPaiId(membro);

            membro.Documento = Util.ToReplaceCpfCnpj(membro.Documento);
            membro.PreencherResponsavelAlteracao(membro.ResponsavelAlteracao);
            membro.PreencherDataAlteracao();
            _membroClienteRepository.AtualizarEnviadoBemVindo(membro);
        }
        #endregion

        #region Remover

        public void Remover(MembroClientePostgreSql request)
        {
            MembroClienteValidation.ValidarDocumento(request);
            // If no member matches the document, IsNullWithException stops the method with the
            // given message before anything is changed.
            var resultado = ObterPorDocumento(request);
            Util.IsNullWithException(resultado, "Nenhum usuário encontrado, verifique os dados informados.");

            // The audit label carries a hashed form of the document, not the document itself.
            var responsavelAlteracao = $"Usuário responsável pelo dado: {Anonimizar(resultado.Documento)}";

            // Built before the fields below are anonymized, so this record keeps the original
            // email.
            var descadastrado = new MembroClienteDescadastrado
            {
                DateRegister = Util.DataHoraBrasilia,
                Id = resultado.Id.ToString(),
                Email = resultado.Email,
                Active = true,
                Removed = false,
                StoreId = resultado.MembroPaiId.ToString(),
                AccountManager = responsavelAlteracao
            };

            // Also built before anonymization, so this record keeps the original document value.
            var removido = new MembroClienteRemovido()
            {
                DateRegister = Util.DataHoraBrasilia,
                Id = resultado.Id.ToString(),
                Document = resultado.Documento,
                Active = true,
                StoreId = resultado.MembroPaiId.ToString(),
                AccountManager = responsavelAlteracao
            };

            resultado.Nome = Anonimizar(resultado.Nome);
            resultado.Sobrenome = Anonimizar(resultado.Sobrenome);
            resultado.PrimeiroNome = Anonimizar(resultado.PrimeiroNome);
            resultado.RazaoSocial = Anonimizar(resultado.RazaoSocial);
            resultado.Cnpj = Anonimizar(resultado.Cnpj);
            resultado.Email = Anonimizar(resultado.Email);
            // The Emails list is emptied rather than hashed, Uf is cleared and Ativo is set to
            // false.
            resultado.Emails = new string[] { };
            resultado.Celular = Anonimizar(resultado.Celular);
            resultado.Telefone = Anonimizar(resultado.Telefone);
            resultado.Logradouro = Anonimizar(resultado.Logradouro);
            resultado.Numero = Anonimizar(resultado.Numero);
            resultado.Complemento = Anonimizar(resultado.Complemento);
            resultado.Cidade = Anonimizar(resultado.Cidade);
            resultado.Bairro = Anonimizar(resultado.Bairro);
            resultado.Cep = Anonimizar(resultado.Cep);
            resultado.Uf = null;
            resultado.Ativo = false;
            resultado.PreencherDataAlteracao();
            resultado.PreencherResponsavelAlteracao(responsavelAlteracao);

            // The member update runs before the two audit inserts, so if an insert throws, the
            // member is already anonymized.
            _membroClienteRepository.Remover(resultado);
            _membroClienteDescadastradoService.Adicionar(descadastrado);
            _membroClienteRemovidoService.Adicionar(removido);
        }

        /// <summary>
        /// Non-empty values get a random GUID appended before hashing, so the same input hashes
        /// differently on every call and cannot be matched by hashing it again. Null or empty input
        /// is hashed with no suffix.
        /// </summary>
        private static string Anonimizar(string valor)
            => string.IsNullOrEmpty(valor)
                ? Util.GetMd5Hash(valor)
                : Util.GetMd5Hash(valor + Guid.NewGuid().ToString("N"));
        #endregion

        #region Listar

        public IEnumerable<MembroClientePostgreSql> Listar(MembroClientePostgreSql membro)
        => _membroClienteRepository.Listar(membro);

        public IEnumerable<MembroClientePostgreSql> ListarParaEnvioBemVindo(MembroClientePostgreSql request)
        => _membroClienteRepository.ListarParaEnvioBemVindo(request);

        /// <summary>
        /// Unlike Listar, this validates MembroPaiId before querying; paging comes from the Limit
        /// and Offset fields set by the caller.
        /// </summary>
        public IEnumerable<MembroClientePostgreSql> ListarAniversariantes(MembroClientePostgreSql membro)
        {
            MembroClienteValidation.ValidarMembroPaiId(membro);
            return _membroClienteRepository.ListarAniversariantes(membro);
        }

        /// <summary>
        /// The same normalized request feeds both the page query and ObterTotal, so the total
        /// counts the same filter as the rows, and Resultado also receives Limit and Offset.
        /// </summary>
        public Resultado ListarRelatorio(MembroClientePostgreSql request)
        {
            request.Email = Util.ToLowerCase(request.Email);
            request.Documento = Util.ToReplaceCpfCnpj(request.Documento);

            // The default check skips DateTime.MinValue. A set date is widened to the whole day,
            // so a DataNascimento at 14:30 gives DataInicio 00:00:00 and DataFim 23:59:59 of that
            // same day.
            if (request.DataNascimento.HasValue && request.DataNascimento.Value != default)
            {
                request.DataInicio = new DateTime(request.DataNascimento.Value.Year, request.DataNascimento.Value.Month, request.DataNascimento.Value.Day, 0, 0, 0);
                request.DataFim = new DateTime(request.DataNascimento.Value.Year, request.DataNascimento.Value.Month, request.DataNascimento.Value.Day, 23, 59, 59);
            }
            var resultado = Listar(request);
            var total = _membroClienteRepository.ObterTotal(request);
            return new Resultado(resultado, total, request.Limit, request.Offset);
        }
        #endregion

        #region Obter
        /// <summary>
        /// Blank fields become null, so they reach the repository as absent filters. A non-blank
        /// Senha is passed through EncryptOne before the query.
        /// </summary>
        public MembroClientePostgreSql Obter(MembroClientePostgreSql membro)
        {
            membro.Senha = !string.IsNullOrWhiteSpace(membro.Senha) ? Util.EncryptOne(membro.Senha) : null;
            membro.Email = !string.IsNullOrWhiteSpace(membro.Email) ? Util.ToLowerCase(membro.Email) : null;
            membro.Documento = !string.IsNullOrWhiteSpace(membro.Documento) ? Util.ToReplaceCpfCnpj(membro.Documento) : null;
            return _membroClienteRepository.Obter(membro);
        }

        /// <summary>
        /// Does no normalization; Login(Guid) calls it with only Id set.
        /// </summary>
        MembroClientePostgreSql ObterPorId(MembroClientePostgreSql membro)
            => _membroClienteRepository.Obter(membro);

        /// <summary>
        /// Searches with a fresh object holding only the email and parent id, so any other fields
        /// of membro are ignored.
        /// </summary>
        public MembroClientePostgreSql ObterPorEmail(MembroClientePostgreSql membro)
        {
            if (string.IsNullOrWhiteSpace(membro.Email))
                throw new Exception(RManagerLang.NenhumEmail(membro.Language));

            membro.Email = Util.ToLowerCase(membro.Email);

            var busca = new MembroClientePostgreSql();
            busca?.PreencherListarPorEmail(membro.Email, membro.Language);
            busca?.PreencherListarPorMembroPaiId(membro.MembroPaiId, membro.Language);

            var resultado = _membroClienteRepository.Obter(busca);

            // Throws the localized not-registered message when no member is found or when
            // ValidarAtivo returns true for the result.
            if (resultado == null || MembroClienteValidation.ValidarAtivo(resultado))
                throw new Exception(RManagerLang.UsuarioNaoCadastrado(membro.Language));

            return resultado;
        }

        public long ObterTotal(MembroClientePostgreSql membro)
        => _membroClienteRepository.ObterTotal(membro);

        /// <summary>
        /// This calls the repository's Obter, whereas ObterPorDocumento below calls the
        /// repository's ObterPor.
        /// </summary>
        public MembroClientePostgreSql ObterPor(MembroClientePostgreSql membro)
        {
            membro.Documento = !string.IsNullOrWhiteSpace(membro.Documento) ? Util.ToReplaceCpfCnpj(membro.Documento) : null;
            return _membroClienteRepository.Obter(membro);
        }

        public MembroClientePostgreSql ObterPorDocumento(MembroClientePostgreSql membro)
        {
            membro.Documento = !string.IsNullOrWhiteSpace(membro.Documento) ? Util.ToReplaceCpfCnpj(membro.Documento) : null;
            return _membroClienteRepository.ObterPor(membro);
        }

        /// <summary>
        /// Runs the same lookup as Login(documento, senha) but returns the member without creating
        /// a token.
        /// </summary>
        public MembroClientePostgreSql ObterPorUsuarioSenha(string documento, string senha)
        {
            var busca = new MembroClientePostgreSql();
            busca.PreencherListarPorDocumento(documento);
            busca.PreencherListarPorSenha(senha);
            busca.Perfil = SettingsEnum.Perfil.Cliente;

            var resultado = _membroClienteRepository.Obter(busca);

            if (Util.IsNull(resultado))
                throw new Exception(
                    "Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return resultado;
        }
        #endregion

        #region Login
        /// <summary>
        /// The Name claim holds the document, and a null Email becomes an empty string because
        /// Claim rejects null values. Key is the token string and Value its expiry, as Login reads
        /// them.
        /// </summary>
        private KeyValuePair<string, DateTime> GerarToken(MembroClientePostgreSql membroCliente)
            => _jwtHelper.CriarToken(new ClaimsIdentity(new Claim[]
            {
                new Claim(ClaimTypes.Name, membroCliente.Documento),
                new Claim(ClaimTypes.Email, membroCliente.Email ?? string.Empty),
            }));

        /// <summary>
        /// The search also sets Perfil to Cliente, so only members with the client profile can log
        /// in this way.
        /// </summary>
        public Autenticacao Login(string documento, string senha)
        {
            var busca = new MembroClientePostgreSql();
            busca.PreencherListarPorDocumento(documento);
            busca.PreencherListarPorSenha(senha);
            busca.Perfil = SettingsEnum.Perfil.Cliente;

            var resultado = _membroClienteRepository.Obter(busca);

            if (Util.IsNull(resultado))
                throw new Exception(
                    "Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            var jwtToken = GerarToken(resultado);

            // The token is stored only on the returned entity object; this method does not save
            // it.
            resultado.JwtToken = jwtToken.Key;

            return new Autenticacao
            {
                AccessToken = resultado.JwtToken,
                Expired = jwtToken.Value,
                MemberId = resultado.Id,
                StoreId = resultado.MembroPaiId,
                Username = resultado.Documento,
                ProfileId = (int)resultado.Perfil,
                CompanyName = resultado.PrimeiroNome,
                Cnpj = resultado.Cnpj
            };
        }

        /// <summary>
        /// Loads the member by id, decrypts the stored Senha with DecryptOne and calls the
        /// document-and-password Login, so the full lookup and token creation run again.
        /// </summary>
        public Autenticacao Login(Guid id)
        {
            var resultado = ObterPorId(new MembroClientePostgreSql { Id = id });

            if (Util.IsNull(resultado))
                throw new Exception(
                    "Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return Login(resultado.Documento, Util.DecryptOne(resultado.Senha));
        }
        #endregion
    }
}
