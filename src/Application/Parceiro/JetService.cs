/*
 * Converts a JetNeo customer payload into member records for the JetNeo partner group. Adicionar
 * and AdicionarOld run the same sequence. Each casts the view model's Data, normalises and pads
 * the CPF/CNPJ, fills a fallback email, maps the gender code and copies the first address. Each
 * then checks the store, the registrant, the document and the name, and assigns a new Id.
 * Adicionar builds a MembroClientePostgreSql. AdicionarOld builds a MembroCliente with string ids
 * and a day-month birthday number. Neither method persists anything; the caller receives the built
 * object.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class JetService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Identifies the JetNeo partner group through the shared settings.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroJetNeoId;

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must hold a CustomerModels; any other type makes the as-cast return null, and
            // the first Entity access below then throws NullReferenceException.
            var jetCustomer = clienteParceiroViewModel.Data as CustomerModels;

            // The cleaned document is checked before any padding, so an empty or whitespace value
            // stops here with "Informe o CPF".
            var cpfCnpj = Util.ToReplaceCpfCnpj(jetCustomer.Entity.CpfCnpj);
            if (string.IsNullOrWhiteSpace(cpfCnpj)) { throw new Exception("Informe o CPF"); }
            cpfCnpj = Util.ToReplaceCpfCnpj(cpfCnpj);
            // The fallback address is written back into the payload itself, so both Email and
            // Emails in the initializer below receive it.
            if (string.IsNullOrWhiteSpace(jetCustomer.Entity.Email))
            {
                jetCustomer.Entity.Email = $"cpf@cpf.com";
            }
            var cellphone = jetCustomer.Entity.Phone?.Phone1;
            var sexo = SettingsEnum.Sexo.Indefinido;
            // Gender code 1 maps to Masculino and 2 maps to Feminino; any other value keeps
            // Indefinido.
            if (jetCustomer.Entity.Gender == 1)
            {
                sexo = SettingsEnum.Sexo.Masculino;
            }
            if (jetCustomer.Entity.Gender == 2)
            {
                sexo = SettingsEnum.Sexo.Feminino;
            }
            // Documents of up to 11 characters are left-padded with zeros to CPF length, and
            // longer ones to CNPJ length. For example, "1234567890" becomes "01234567890", a
            // 13-character value gains one leading zero, and anything over 14 characters is left
            // unchanged.
            if (cpfCnpj.Length <= 11)
            {
                cpfCnpj = cpfCnpj.PadLeft(11, '0');
            }
            else
            {
                cpfCnpj = cpfCnpj.PadLeft(14, '0');
            }
            // Senha receives an eight-character generated password passed through EncryptOne.
            // Codigo and Emails are one-element arrays built from the customer id and the lowered
            // email.
            var customer = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Ativo = true,
                DataNascimento = jetCustomer.Entity.DateBirth,
                Nome = jetCustomer.Entity.Name,
                PrimeiroNome = Util.GetFirstName(jetCustomer.Entity.Name),
                Sobrenome = Util.GetAllLastName(jetCustomer.Entity.Name),
                Documento = cpfCnpj,
                Celular = cellphone,
                Sexo = sexo,
                Email = jetCustomer.Entity.Email,
                Codigo = !string.IsNullOrWhiteSpace(jetCustomer.Entity.IdCustomer.ToString()) ? new[] { jetCustomer.Entity.IdCustomer.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(jetCustomer.Entity.Email) ? new[] { Util.ToLowerCase(jetCustomer.Entity.Email) } : new string[] { }
            };
            // Only the first address is copied, and Address must not be null, because Any throws
            // on a null sequence.
            if (jetCustomer.Entity.Address.Any())
            {
                var address = jetCustomer.Entity.Address.FirstOrDefault();
                customer.Logradouro = address?.StreetAddress;
                customer.Numero = address?.Number;
                customer.Cidade = address?.City;
                customer.Bairro = address?.Neighbourhood;
                customer.Cep = address?.ZipCode;
                customer.Uf = address?.State;
            }
            // The store check runs after mapping, so a MembroPaiId equal to Guid.Empty is reported
            // only once the object has been built.
            if (customer.MembroPaiId == default(Guid)) { throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte."); }

            if (string.IsNullOrWhiteSpace(customer.Email))
            {
                customer.Email = "cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(customer.ResponsavelCadastro)) { throw new Exception("Informe o responsável pelo cadastro"); }
            if (string.IsNullOrWhiteSpace(customer.Documento)) { throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ)."); }
            // A blank Nome is rebuilt from its parts. If both parts are empty, the result is a
            // single space, which is whitespace and so fails the next check.
            if (string.IsNullOrWhiteSpace(customer.Nome)) { customer.Nome = $"{customer.PrimeiroNome} {customer.Sobrenome}"; }
            if (string.IsNullOrWhiteSpace(customer.Nome)) { throw new Exception("Informe seu nome"); }

            // Document, CNPJ and email are normalised again on the finished object, and every call
            // assigns a new Guid as Id.
            customer.Documento = Util.ToReplaceCpfCnpj(customer.Documento);
            customer.Cnpj = Util.ToReplaceCpfCnpj(customer.Cnpj);
            customer.Email = Util.ToLowerCase(customer.Email);
            customer.Id = Guid.NewGuid();

            return customer;
        }

        /// <summary>
        /// Produces a MembroCliente with the same validations in the same order as Adicionar. Here
        /// StoreId and Id are strings, Sex is the enum's integer value, and the field names are in
        /// English.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var jetCustomer = clienteParceiroViewModel.Data as CustomerModels;

            var cpfCnpj = Util.ToReplaceCpfCnpj(jetCustomer.Entity.CpfCnpj);
            if (string.IsNullOrWhiteSpace(cpfCnpj)) { throw new Exception("Informe o CPF"); }
            cpfCnpj = Util.ToReplaceCpfCnpj(cpfCnpj);
            if (string.IsNullOrWhiteSpace(jetCustomer.Entity.Email))
            {
                jetCustomer.Entity.Email = $"cpf@cpf.com";
            }
            var cellphone = jetCustomer.Entity.Phone?.Phone1;
            var sexo = SettingsEnum.Sexo.Indefinido;
            if (jetCustomer.Entity.Gender == 1)
            {
                sexo = SettingsEnum.Sexo.Masculino;
            }
            if (jetCustomer.Entity.Gender == 2)
            {
                sexo = SettingsEnum.Sexo.Feminino;
            }
            if (cpfCnpj.Length <= 11)
            {
                cpfCnpj = cpfCnpj.PadLeft(11, '0');
            }
            else
            {
                cpfCnpj = cpfCnpj.PadLeft(14, '0');
            }
            var customer = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Active = true,
                Birthdate = jetCustomer.Entity.DateBirth,
                Name = jetCustomer.Entity.Name,
                Firstname = Util.GetFirstName(jetCustomer.Entity.Name),
                Lastname = Util.GetAllLastName(jetCustomer.Entity.Name),
                Document = cpfCnpj,
                Cellphone = cellphone,
                Sex = (int)sexo,
                Email = jetCustomer.Entity.Email,
                Code = !string.IsNullOrWhiteSpace(jetCustomer.Entity.IdCustomer.ToString()) ? new[] { jetCustomer.Entity.IdCustomer.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(jetCustomer.Entity.Email) ? new[] { Util.ToLowerCase(jetCustomer.Entity.Email) } : new string[] { }
            };
            if (jetCustomer.Entity.Address.Any())
            {
                var address = jetCustomer.Entity.Address.FirstOrDefault();
                customer.Address = address?.StreetAddress;
                customer.Number = address?.Number;
                customer.City = address?.City;
                customer.District = address?.Neighbourhood;
                customer.ZipCode = address?.ZipCode;
                customer.State = address?.State;
            }
            // Tests the view model's MembroPaiId directly, because StoreId on this type already
            // holds the string form.
            if (clienteParceiroViewModel.MembroPaiId == default) { throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte."); }

            if (string.IsNullOrWhiteSpace(customer.Email))
            {
                customer.Email = "cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(customer.AccountManager)) { throw new Exception("Informe o responsável pelo cadastro"); }
            if (string.IsNullOrWhiteSpace(customer.Document)) { throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ)."); }
            if (string.IsNullOrWhiteSpace(customer.Name)) { customer.Name = $"{customer.Firstname} {customer.Lastname}"; }
            if (string.IsNullOrWhiteSpace(customer.Name)) { throw new Exception("Informe seu nome"); }

            customer.Document = Util.ToReplaceCpfCnpj(customer.Document);
            customer.CnpjCompany = Util.ToReplaceCpfCnpj(customer.CnpjCompany);
            customer.Email = Util.ToLowerCase(customer.Email);
            customer.Id = Guid.NewGuid().ToString();
            // Stores the birthday as a day-then-month integer: 7 March formats as "0703" and
            // becomes 703, and a null Birthdate gives 0.
            customer.BirthdateDayMonth = customer.Birthdate == null || !customer.Birthdate.HasValue ? 0 : Convert.ToInt32(customer.Birthdate.Value.ToString("ddMM"));

            return customer;
        }

    }
}
