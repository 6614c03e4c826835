/*
 * Application service for customer members, backed by a PostgreSQL repository. It handles
 * registration with duplicate checks, normalized lookups, contact updates, reports and login with
 * a JWT. A single MembroClientePostgreSql serves both as the entity and as the query filter:
 * methods normalize its fields, fill its lookup values through the Preencher calls, then hand it
 * to the repository. Several lookups rewrite the caller's object in place. Login runs a
 * document-and-password lookup fixed to the membro_cliente profile, builds a token with GerarToken
 * and packs the result into Autenticacao; LoginPorId loads a member by id and then re-enters
 * Login.
 */
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application
{
    public class MembroClienteService : IMembroClienteService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;
        /// <summary>
        /// Created in the constructor rather than injected, so each service instance holds its own
        /// helper used only by GerarToken.
        /// </summary>
        private readonly JwtHelper _jwtHelper;

        public MembroClienteService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
            _jwtHelper = new JwtHelper();
        }

        public void Adicionar(MembroClientePostgreSql membro)
        {
            // ObterPorDocumento normalizes membro.Documento on this same object, so from here on
            // membro carries the transformed document.
            var membroClientePostgreSql = ObterPorDocumento(membro);

            // A match by document is rejected in both branches; only when ValidarEmail is set does
            // a second lookup by email within the same MembroPaiId also reject.
            if (membro.ValidarEmail)
            {
                if (!Util.IsNull(membroClientePostgreSql))
                {
                    throw new System.Exception(RManagerLang.JaCadastrado(membro.Language));
                }

                // A fresh object carries only the lowercased email and parent id as lookup values,
                // instead of every field of membro.
                var filtroEmail = new MembroClientePostgreSql();

                filtroEmail.PreencherListarPorEmail(Util.ToLowerCase(membro.Email), membro.Language);
                filtroEmail.PreencherListarPorMembroPaiId(membro.MembroPaiId, membro.Language);

                membroClientePostgreSql = _membroClienteRepository.Obter(filtroEmail);

                if (!Util.IsNull(membroClientePostgreSql))
                {
                    throw new System.Exception(RManagerLang.JaCadastrado(membro.Language));
                }
            }
            else
            {
                if (!Util.IsNull(membroClientePostgreSql))
                {
                    throw new System.Exception(RManagerLang.JaCadastrado(membro.Language));
                }
            }

            // Cep, Telefone and Celular go through the same ToReplaceCpfCnpj helper as the
            // document before validation and storage.
            membro.Documento = Util.ToReplaceCpfCnpj(membro.Documento);
            membro.Cep = Util.ToReplaceCpfCnpj(membro.Cep);
            membro.Telefone = Util.ToReplaceCpfCnpj(membro.Telefone);
            membro.Celular = Util.ToReplaceCpfCnpj(membro.Celular);

            // Each field is fed back into the member's own Preencher calls before ValidarCadastro
            // runs on it; unlike the others, the Cnpj call takes no language.
            membro.PreencherListarPorCnpj(membro.Cnpj);
            membro.PreencherListarPorDocumento(membro.Documento, membro.Language);
            membro.PreencherListarPorId(membro.Id, membro.Language);
            membro.PreencherListarPorEmail(membro.Email, membro.Language);
            membro.PreencherListarNome(membro);
            membro.PreencherListarPorSenha(membro.Senha, membro.Language);

            MembroClienteValidation.ValidarCadastro(membro);

            // The detail is filled from membro.Resultado right before insertion, the same step
            // AtualizarDetalhe performs before its update.
            membro.PreencherDetalhe(membro.Resultado);

            _membroClienteRepository.Adicionar(membro);
        }

        public void Atualizar(MembroClientePostgreSql membro) => _membroClienteRepository.Atualizar(membro);

        public void AtualizarDescadastrado(MembroClientePostgreSql membro) => _membroClienteRepository.AtualizarDescadastrado(membro);

        public void AtualizarDetalhe(MembroClientePostgreSql membro)
        {
            membro.PreencherDetalhe(membro.Resultado);

            _membroClienteRepository.AtualizarDetalhe(membro);
        }

        public void AtualizarEnviadoBemVindo(MembroClientePostgreSql membro) => _membroClienteRepository.AtualizarEnviadoBemVindo(membro);

        public IEnumerable<MembroClientePostgreSql> Listar(MembroClientePostgreSql membro) => _membroClienteRepository.Listar(membro);

        public MembroClientePostgreSql Obter(MembroClientePostgreSql membro)
        {
            // The password goes through Util.EncryptOne, so the query uses the encrypted form.
            // Blank or whitespace-only values become null instead of being transformed, and the
            // caller's object is changed in place.
            membro.Senha = !string.IsNullOrWhiteSpace(membro.Senha) ? Util.EncryptOne(membro.Senha) : null;
            membro.Email = !string.IsNullOrWhiteSpace(membro.Email) ? Util.ToLowerCase(membro.Email) : null;
            membro.Documento = !string.IsNullOrWhiteSpace(membro.Documento) ? Util.ToReplaceCpfCnpj(membro.Documento) : null;

            return _membroClienteRepository.Obter(membro);
        }

        private MembroClientePostgreSql ObterPorId(MembroClientePostgreSql membro) => _membroClienteRepository.ObterPorId(membro);

        /// <summary>
        /// Throws NenhumEmail when the email is blank. It also throws UsuarioNaoCadastrado when no
        /// record matches the email and MembroPaiId, or when ValidarAtivo returns true for the
        /// match.
        /// </summary>
        public MembroClientePostgreSql ObterPorEmail(MembroClientePostgreSql membro)
        {
            if (string.IsNullOrWhiteSpace(membro.Email))
            {
                throw new System.Exception(RManagerLang.NenhumEmail(membro.Language));
            }

            membro.Email = Util.ToLowerCase(membro.Email);

            var membroClientePostgreSql = new MembroClientePostgreSql();

            membroClientePostgreSql?.PreencherListarPorEmail(membro.Email, membro.Language);
            membroClientePostgreSql?.PreencherListarPorMembroPaiId(membro.MembroPaiId, membro.Language);

            var result = _membroClienteRepository.Obter(membroClientePostgreSql);

            if (result == null || MembroClienteValidation.ValidarAtivo(result))
            {
                throw new System.Exception(RManagerLang.UsuarioNaoCadastrado(membro.Language));
            }

            return result;
        }

        /// <summary>
        /// Only Celular, DataNascimento and ResponsavelAlteracao are copied from the request onto
        /// the stored record, and DataAlteracao is stamped with Util.DataHoraBrasilia; every other
        /// field of the stored record is saved back as loaded. Throws NenhumRegistro when the
        /// document is not found under MembroPaiId.
        /// </summary>
        public void AtualizarDataAniversarioCelular(MembroClientePostgreSql document)
        {
            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);

            var membroClientePostgreSql = ObterPorDocumento(new MembroClientePostgreSql { MembroPaiId = document.MembroPaiId, Documento = document.Documento });

            if (membroClientePostgreSql == null)
            {
                throw new System.Exception(RManagerLang.NenhumRegistro(document.Language));
            }


            membroClientePostgreSql.Celular = Util.ToReplaceCpfCnpj(document.Celular);
            membroClientePostgreSql.DataNascimento = document.DataNascimento;
            membroClientePostgreSql.ResponsavelAlteracao = document.ResponsavelAlteracao;
            membroClientePostgreSql.DataAlteracao = Util.DataHoraBrasilia;

            _membroClienteRepository.Atualizar(membroClientePostgreSql);
        }

        public void AtualizarEmail(MembroClientePostgreSql document)
        {
            document.Documento = Util.ToReplaceCpfCnpj(document.Documento);

            var membroClientePostgreSql = ObterPorDocumento(new MembroClientePostgreSql { MembroPaiId = document.MembroPaiId, Documento = document.Documento });

            if (membroClientePostgreSql == null)
            {
                throw new System.Exception(RManagerLang.NenhumRegistro(document.Language));
            }

            // A null Emails history starts as an empty list. The new address is appended
            // lowercased with no duplicate check, while Email keeps the request's casing: history
            // ["a@x"] plus "B@X" gives ["a@x","b@x"] and Email "B@X".
            var emails = membroClientePostgreSql.Emails?.ToList() ?? new List<string>();

            emails.Add(Util.ToLowerCase(document.Email));

            membroClientePostgreSql.Emails = emails.ToArray();
            membroClientePostgreSql.Email = document.Email;
            membroClientePostgreSql.ResponsavelAlteracao = document.ResponsavelAlteracao;
            membroClientePostgreSql.DataAlteracao = Util.DataHoraBrasilia;

            _membroClienteRepository.Atualizar(membroClientePostgreSql);
        }

        public IEnumerable<MembroClientePostgreSql> ListarParaEnvioBemVindo(MembroClientePostgreSql request)
        {
            // A blank Campos defaults to "*" before the repository call.
            request.Campos = string.IsNullOrWhiteSpace(request.Campos) ? "*" : request.Campos;

            return _membroClienteRepository.ListarParaEnvioBemVindo(request);
        }

        public long ObterTotal(MembroClientePostgreSql membro) => _membroClienteRepository.ObterTotal(membro);

        public IEnumerable<MembroClientePostgreSql> ListarAniversariantes(MembroClientePostgreSql membro) => _membroClienteRepository.ListarAniversariantes(membro);

        /// <summary>
        /// Calls the repository's Obter, while ObterPorDocumento below calls the repository's
        /// ObterPor; both rewrite membro.Documento on the caller's object first.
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
        /// Document and password are used as given, with no normalization or encryption here, and
        /// an empty language string. The not-registered message is a fixed Portuguese text rather
        /// than a localized one.
        /// </summary>
        public MembroClientePostgreSql ObterPorUsuarioSenha(string documento, string senha)
        {
            var membroClientePostgreSql = new MembroClientePostgreSql();

            membroClientePostgreSql.PreencherListarPorDocumento(documento, "");
            membroClientePostgreSql.PreencherListarPorSenha(senha, "");
            membroClientePostgreSql.Perfil = Packages.Common.Enums.SettingsEnum.Perfil.membro_cliente;

            var result = _membroClienteRepository.Obter(membroClientePostgreSql);

            if (Util.IsNull(result))
            {
                throw new System.Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");
            }

            return result;
        }

        /// <summary>
        /// The token carries two claims, the name claim set to Documento and the emailaddress claim
        /// set to Email. The pair from CriarToken is read as token in Key and expiry in Value.
        /// </summary>
        private KeyValuePair<string, System.DateTime> GerarToken(MembroClientePostgreSql membroCliente) =>
            _jwtHelper.CriarToken(new System.Security.Claims.ClaimsIdentity(new[]
            {
                new System.Security.Claims.Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", membroCliente.Documento),
                new System.Security.Claims.Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress",  membroCliente.Email)
            }));

        /// <summary>
        /// Uses the same lookup and not-registered message as ObterPorUsuarioSenha, then issues a
        /// token. The token is also stored on result.JwtToken, and Autenticacao maps Id to
        /// MemberId, MembroPaiId to StoreId, Documento to Username, Perfil cast to int to
        /// ProfileId, and PrimeiroNome to CompanyName.
        /// </summary>
        public Autenticacao Login(string documento, string senha)
        {
            var membroClientePostgreSql = new MembroClientePostgreSql();

            membroClientePostgreSql.PreencherListarPorDocumento(documento, "");
            membroClientePostgreSql.PreencherListarPorSenha(senha, "");
            membroClientePostgreSql.Perfil = Packages.Common.Enums.SettingsEnum.Perfil.membro_cliente;

            var result = _membroClienteRepository.Obter(membroClientePostgreSql);

            if (Util.IsNull(result))
            {
                throw new System.Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");
            }

            var responseToken = GerarToken(result);

            result.JwtToken = responseToken.Key;

            return new Autenticacao()
            {
                AccessToken = result.JwtToken,
                Expired = responseToken.Value,
                MemberId = result.Id,
                StoreId = result.MembroPaiId,
                Username = result.Documento,
                ProfileId = (int)result.Perfil,
                CompanyName = result.PrimeiroNome,
                Cnpj = result.Cnpj
            };

        }

        /// <summary>
        /// Makes two repository queries: one by id, then Login's lookup using the stored Documento
        /// and Senha of the found record.
        /// </summary>
        public Autenticacao LoginPorId(System.Guid id)
        {
            var result = ObterPorId(new MembroClientePostgreSql { Id = id });

            if (Util.IsNull(result))
            {
                throw new System.Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");
            }

            return Login(result.Documento, result.Senha);
        }

        /// <summary>
        /// Text filters are lowercased and the document normalized. A DataNascimento is widened to
        /// that whole day, for example 1990-05-12 14:30 becomes DataInicio 1990-05-12 00:00:00 and
        /// DataFim 1990-05-12 23:59:59.
        /// </summary>
        public Resultado ListarRelatorio(MembroClientePostgreSql request)
        {
            request.Nome = Util.ToLowerCase(request.Nome);
            request.PrimeiroNome = Util.ToLowerCase(request.PrimeiroNome);
            request.Sobrenome = Util.ToLowerCase(request.Sobrenome);
            request.Email = Util.ToLowerCase(request.Email);
            request.Documento = Util.ToReplaceCpfCnpj(request.Documento);

            if (request.DataNascimento != null)
            {
                request.DataInicio = new System.DateTime(request.DataNascimento.Value.Year, request.DataNascimento.Value.Month,
                    request.DataNascimento.Value.Day);

                request.DataFim = new System.DateTime(request.DataNascimento.Value.Year, request.DataNascimento.Value.Month,
                    request.DataNascimento.Value.Day, 23, 59, 59);
            }

            // The page and the total come from two separate queries on the same request object,
            // and Resultado wraps both with the request's Limit and Offset.
            var result = _membroClienteRepository.Listar(request);

            var total = _membroClienteRepository.ObterTotal(request);

            return new Resultado(result, total, request.Limit, request.Offset);
        }
    }
}
