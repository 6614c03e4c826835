/*
 * Creates or updates a member's registration when it is entered through the panel by someone other
 * than the member. AdicionarOuAtualizar validates the request and looks up an existing member
 * through Obter. If none is found, the private Adicionar turns the request object itself into a
 * new member and the repository inserts it. If one is found, the private Atualizar copies a subset
 * of the request's fields onto the stored entity and the repository saves it with AtualizarTodos.
 * Both paths set AtualizadoManual to true and AtualizadoPorCliente to false.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MembrosCliente
{
    public class MembroClientePainelService : IMembroClienteTipoService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;

        public MembroClientePainelService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
        }

        #region IMembroClienteTipoService

        public string Tipo => SettingsEnum.MembroClienteTipo.Painel.ToDescription();

        /// <inheritdoc />
        public MembroClientePostgreSql AdicionarOuAtualizar(MembroClientePostgreSql request)
        {
            MembroClienteValidation.ValidarCadastro(request);
            var resultado = Obter(request);
            // A null lookup result is the only thing that picks the insert path. Obter has already
            // normalized request.Documento at this point.
            if (resultado.IsNull())
            {
                _membroClienteRepository.Adicionar(Adicionar(request));
                // Adicionar fills and returns the same request instance, so the returned object is
                // the inserted member, with its new Id.
                return request;
            }
            resultado = Atualizar(resultado, request);
            _membroClienteRepository.AtualizarTodos(resultado);
            return resultado;
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Mutates request rather than copying it. It assigns a fresh Guid as Id, forces
        /// AceitoRegulamento, AceitoReceberEmail and Ativo to true whatever the caller sent, and
        /// stamps the registration date and password.
        /// </summary>
        private MembroClientePostgreSql Adicionar(MembroClientePostgreSql request)
        {
            request.Nome = request.PrimeiroNome + " " + request.Sobrenome;
            request.Id = Guid.NewGuid();
            request.PreencherListarPorEmail(request.Email, request.Language);
            // If Emails is null, it becomes a one-item array. If it does not contain Email, it is
            // replaced by a one-item array, so any other entries are dropped.
            request.Emails = request.Emails ?? new[] { request.Email };
            if (!request.Emails.Any(x => x == request.Email)) request.Emails = new[] { request.Email };
            request.Perfil = SettingsEnum.Perfil.Membro;
            request.AceitoRegulamento = true;
            request.AceitoReceberEmail = true;
            request.Ativo = true;
            request.AtualizadoManual = true;
            request.AtualizadoPorCliente = false;
            request.PreencherDataCadastro();
            request.PreencherSenha(request.Senha);
            return request;
        }

        /// <summary>
        /// Overwrites only the listed profile, address and consent fields. Fields it does not
        /// assign, such as RazaoSocial, Cnpj, DeAcordoComLgpd and Perfil, keep their stored values.
        /// </summary>
        private MembroClientePostgreSql Atualizar(MembroClientePostgreSql resultado, MembroClientePostgreSql request)
        {
            resultado.Nome = request.PrimeiroNome + " " + request.Sobrenome;
            resultado.Sobrenome = request.Sobrenome;
            resultado.PrimeiroNome = request.PrimeiroNome;
            resultado.DataNascimento = request.DataNascimento;
            resultado.Sexo = request.Sexo;
            resultado.PreencherListarPorEmail(request.Email, request.Language);
            resultado.Emails = resultado.Emails ?? new[] { resultado.Email };
            if (!resultado.Emails.Any(x => x == resultado.Email)) resultado.Emails = new[] { resultado.Email };
            resultado.Celular = request.Celular;
            resultado.Telefone = request.Telefone;
            resultado.Logradouro = request.Logradouro;
            resultado.Numero = request.Numero;
            resultado.Complemento = request.Complemento;
            resultado.Cidade = request.Cidade;
            resultado.Bairro = request.Bairro;
            resultado.Cep = request.Cep;
            resultado.Uf = request.Uf;
            resultado.AceitoReceberEmail = request.AceitoReceberEmail;
            resultado.AceitoReceberSMS = request.AceitoReceberSMS;
            resultado.AceitoRegulamento = request.AceitoRegulamento;
            resultado.AtualizadoManual = true;
            resultado.AtualizadoPorCliente = false;
            resultado.PreencherDataAlteracao();
            // Here the responsible party is the request's ResponsavelCadastro, not its Documento.
            resultado.PreencherResponsavelAlteracao(request.ResponsavelCadastro);
            // PreencherSenha receives the stored entity's own Senha, so a password sent in the
            // request is not applied on this path.
            resultado.PreencherSenha(resultado.Senha);
            return resultado;
        }

        private MembroClientePostgreSql Obter(MembroClientePostgreSql request)
        {
            // Rewrites the caller's request.Documento: blank input becomes null, and any other
            // value goes through ToReplaceCpfCnpj before ObterPor uses the request as the search
            // criteria.
            request.Documento = !string.IsNullOrWhiteSpace(request.Documento) ? request.Documento.ToReplaceCpfCnpj() : null;
            return _membroClienteRepository.ObterPor(request);
        }

        #endregion
    }
}
