/*
 * Creates or lightly updates a member record when it arrives with an order. AdicionarOuAtualizar
 * first looks up the member through Obter. When no member is found, it fills defaults on the
 * request, validates it and inserts it. When a member is found, it updates only the name, phones
 * and change stamps, then saves with Atualizar.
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
    public class MembroClientePedidoService : IMembroClienteTipoService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;

        public MembroClientePedidoService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
        }

        #region IMembroClienteTipoService

        public string Tipo => SettingsEnum.MembroClienteTipo.Pedido.ToDescription();

        /// <inheritdoc />
        public MembroClientePostgreSql AdicionarOuAtualizar(MembroClientePostgreSql request)
        {
            // Unlike the other member services, validation is not run before the lookup. It runs
            // only on the insert path, after the defaults are filled in.
            var resultado = Obter(request);
            if (resultado == null)
            {
                request.Nome = request.PrimeiroNome + " " + request.Sobrenome;
                request.Id = Guid.NewGuid();
                request.Ativo = true;
                request.AtualizadoManual = false;
                request.AtualizadoPorCliente = false;
                // A blank or whitespace password is replaced by one from Util.CreatePassword(8).
                // Because this happens before ValidarCadastro, validation sees the generated
                // value.
                request.Senha = string.IsNullOrWhiteSpace(request.Senha) ? Util.CreatePassword(8) : request.Senha;
                // Emails is defaulted only when null. There is no check that an existing list
                // contains Email.
                request.Emails = request.Emails ?? new[] { request.Email };
                request.Perfil = SettingsEnum.Perfil.Membro;
                // Validation runs after Nome, Id, Perfil and Senha are set, so those defaults
                // count toward it.
                MembroClienteValidation.ValidarCadastro(request);
                request.PreencherDataCadastro();
                request.PreencherDataAlteracao();
                request.PreencherResponsavelAlteracao(request.ResponsavelCadastro);
                request.PreencherSenha(request.Senha);
                _membroClienteRepository.Adicionar(request);
                return request;
            }

            resultado.Nome = request.PrimeiroNome + " " + request.Sobrenome;
            resultado.PrimeiroNome = request.PrimeiroNome;
            resultado.Sobrenome = request.Sobrenome;
            // A null phone in the request keeps the stored number, so a missing phone never erases
            // one. An empty string still overwrites it.
            resultado.Celular = request.Celular ?? resultado.Celular;
            resultado.Telefone = request.Telefone ?? resultado.Telefone;
            resultado.PreencherDataAlteracao();
            resultado.PreencherResponsavelAlteracao(request.ResponsavelCadastro);
            _membroClienteRepository.Atualizar(resultado);
            return resultado;
        }

        #endregion

        #region Métodos Privados

        private MembroClientePostgreSql Obter(MembroClientePostgreSql request)
        {
            request.Documento = !string.IsNullOrWhiteSpace(request.Documento) ? request.Documento.ToReplaceCpfCnpj() : null;
            return _membroClienteRepository.ObterPor(request);
        }

        #endregion
    }
}
