/*
 * Prepares a member from a process request and hands it to the repository's
 * AdicionarOuAtualizarProcesso. That repository call decides between insert and update, because
 * this method does no lookup of its own. The request object itself is filled with defaults,
 * validated, stamped and returned.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.MembrosCliente
{
    public class MembroClienteProcessoService : IMembroClienteTipoService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;

        public MembroClienteProcessoService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
        }

        #region IMembroClienteTipoService

        public string Tipo => SettingsEnum.MembroClienteTipo.Processo.ToDescription();

        /// <inheritdoc />
        public MembroClientePostgreSql AdicionarOuAtualizar(MembroClientePostgreSql request)
        {
            request.Nome = request.PrimeiroNome + " " + request.Sobrenome;
            // A new Guid is assigned on every call, even when the repository ends up matching an
            // existing member.
            request.Id = Guid.NewGuid();
            request.Ativo = true;
            request.AtualizadoManual = true;
            request.AtualizadoPorCliente = false;
            // A blank or whitespace password is replaced by Util.CreatePassword(8) before
            // PreencherListarPorSenha and validation read it.
            request.Senha = string.IsNullOrWhiteSpace(request.Senha) ? request.Senha = Util.CreatePassword(8) : request.Senha;
            request.PreencherListarPorSenha(request.Senha, request.Language);
            request.Emails = request.Emails ?? new[] { request.Email };
            request.Perfil = SettingsEnum.Perfil.Membro;
            MembroClienteValidation.ValidarCadastro(request);
            request.PreencherDataCadastro();
            request.PreencherDataAlteracao();
            request.PreencherResponsavelAlteracao(request.ResponsavelCadastro);
            request.PreencherSenha(request.Senha);
            _membroClienteRepository.AdicionarOuAtualizarProcesso(request);
            return request;
        }

        #endregion
    }
}
