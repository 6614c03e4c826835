/*
 * Maps a Simplo7 customer record from a partner payload into a new MembroClientePostgreSql member.
 * The override reads the customer from the view model's Data, normalizes the CPF/CNPJ document and
 * email, fills defaults, and runs the validations, throwing localized exceptions for missing data.
 * The method builds and returns the entity without storing it. Coupon creation through this
 * service throws NotSupportedException for any input.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class Simplo7Service : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Partner group id read from Settings for Simplo7.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroSimplo7Id;

        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            throw new NotSupportedException();
        }

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must be a ResultClienteModels; for any other type the as cast yields null and
            // reading Clientes throws.
            var cliente = (clienteParceiroViewModel.Data as ResultClienteModels).Clientes;

            var sexo = SettingsEnum.Sexo.Indefinido;

            var documento = Util.ToReplaceCpfCnpj(cliente.Cpfcnpj);

            // Rejects the customer before building anything when the normalized document is blank.
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(_localizers["lbinformeodocumento"]);

            // Senha gets a newly generated 8-character password run through Util.EncryptOne.
            // Codigo and Emails become one-element arrays, or empty when the source value is
            // blank.
            var membroCliente = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Nome = cliente.RazaoSocial,
                PrimeiroNome = Util.GetFirstName(cliente.RazaoSocial),
                Sobrenome = Util.GetLastName(cliente.RazaoSocial),
                Documento = documento,
                Celular = !string.IsNullOrWhiteSpace(cliente.Celular) ? cliente.Celular : "",
                Sexo = sexo,
                Email = Util.ToLowerCase(cliente.Email),
                Codigo = !string.IsNullOrWhiteSpace(cliente.Id) ? new[] { cliente.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(cliente.Email) ? new[] { Util.ToLowerCase(cliente.Email) } : new string[] { },
                Ativo = true,
                DataNascimento = cliente.DataNascimento == null ? default(DateTime?) : Util.ToDate(cliente.DataNascimento)
            };

            // The member must belong to a parent store, so an empty Guid is refused.
            if (membroCliente.MembroPaiId == default(Guid))
                throw new Exception(_localizers["desculpenenhumalojaencontrada"]);

            // Only Email falls back to this fixed address; Emails stays empty in that case.
            if (string.IsNullOrWhiteSpace(membroCliente.Email))
                membroCliente.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(membroCliente.ResponsavelCadastro))
                throw new Exception(_localizers["informeoresponsavelcadastro"]);

            if (string.IsNullOrWhiteSpace(membroCliente.Documento))
                throw new Exception(_localizers["lbdocumentoinvalido"]);

            // If RazaoSocial is blank, the name is rebuilt from its first and last parts.
            if (string.IsNullOrWhiteSpace(membroCliente.Nome))
                membroCliente.Nome = membroCliente.PrimeiroNome + " " + membroCliente.Sobrenome;

            if (string.IsNullOrWhiteSpace(membroCliente.Nome))
                throw new Exception(_localizers["lbnome"]);

            membroCliente.Documento = Util.ToReplaceCpfCnpj(membroCliente.Documento);

            membroCliente.Email = Util.ToLowerCase(membroCliente.Email);

            // The Id is assigned only once every check has passed.
            membroCliente.Id = Guid.NewGuid();

            return membroCliente;
        }
    }
}
