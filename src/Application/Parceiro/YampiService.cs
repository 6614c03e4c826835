/*
 * Maps a Yampi customer record into a new MembroClientePostgreSql member, in the same steps as the
 * Simplo7 mapping. The Yampi payload differs: the document comes from Cpf, the phone is joined
 * from area code and number, the names come from separate first and last fields, and no birth date
 * is read. Validation failures throw localized exceptions. Coupon creation throws
 * NotSupportedException.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class YampiService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Partner group id read from Settings for Yampi.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroYampiId;

        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            throw new NotSupportedException();
        }

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // A Data value that is not a ClienteModelsDatum becomes null here, and the later
            // cliente accesses throw.
            var cliente = clienteParceiroViewModel.Data as ClienteModelsDatum;

            var sexo = SettingsEnum.Sexo.Indefinido;

            var documento = Util.ToReplaceCpfCnpj(cliente.Cpf);

            // Joins the phone parts, e.g. "11" and "987654321" give "11987654321". A null Phone
            // gives "", because string concatenation treats null as empty.
            var celularYampi = cliente.Phone?.AreaCode + cliente.Phone?.Number;

            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(_localizers["lbinformeodocumento"]);

            // Nome is not assigned here, so the step further down builds it from PrimeiroNome and
            // Sobrenome.
            var membroCliente = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                PrimeiroNome = Util.GetFirstName(cliente.FirstName),
                Sobrenome = Util.GetLastName(cliente.LastName),
                Documento = documento,
                Celular = celularYampi,
                Sexo = sexo,
                Email = Util.ToLowerCase(cliente.Email),
                Codigo = !string.IsNullOrWhiteSpace(cliente.Id) ? new[] { cliente.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(cliente.Email) ? new[] { Util.ToLowerCase(cliente.Email) } : new string[] { },
                Ativo = true,
                DataNascimento = default(DateTime?)
            };

            if (membroCliente.MembroPaiId == default(Guid))
                throw new Exception(_localizers["desculpenenhumalojaencontrada"]);

            // The fixed fallback address fills Email only; Emails stays empty.
            if (string.IsNullOrWhiteSpace(membroCliente.Email))
                membroCliente.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(membroCliente.ResponsavelCadastro))
                throw new Exception(_localizers["informeoresponsavelcadastro"]);

            if (string.IsNullOrWhiteSpace(membroCliente.Documento))
                throw new Exception(_localizers["lbdocumentoinvalido"]);

            if (string.IsNullOrWhiteSpace(membroCliente.Nome))
                membroCliente.Nome = membroCliente.PrimeiroNome + " " + membroCliente.Sobrenome;

            // If both name parts are empty, the joined value is " ". That string is whitespace, so
            // the exception is thrown.
            if (string.IsNullOrWhiteSpace(membroCliente.Nome))
                throw new Exception(_localizers["lbnome"]);

            membroCliente.Documento = Util.ToReplaceCpfCnpj(membroCliente.Documento);

            membroCliente.Email = Util.ToLowerCase(membroCliente.Email);

            // A fresh Id is set only after all validations pass.
            membroCliente.Id = Guid.NewGuid();

            return membroCliente;
        }
    }
}
