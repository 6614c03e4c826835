/*
 * Maps a partner contact record carried in the view model's Data into a new customer entity,
 * either the PostgreSql entity (Adicionar) or the older MembroCliente (AdicionarOld). Both set an
 * encrypted random 8-character password, copy name, document, phone and address fields, and set
 * the birth date only when it parses. They then check, in order, the store id, the registrant, the
 * document and the name, throwing a plain Exception at the first failure. Finally they normalize
 * the email and assign a fresh Id; the coupon overload is not supported.
 */
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class BlingService : BaseParceiroService, IParceiroService
    {
        public Guid Parceiro => Settings.GrupoParceiroBlingId;

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // With an as cast, a Data of any other type yields null, and the next line then throws
            // NullReferenceException.
            var data = clienteParceiroViewModel.Data as ContatoClienteResultModels;
            // The document comes from the contact's Cnpj field, which per the error message below
            // may hold a CPF or a CNPJ.
            var cpfOrCnpj = Util.ToReplaceCpfCnpj(data.Cnpj);
            // This mapping never reads the contact's Tipo, so Sexo is always Undefined, unlike
            // AdicionarOld.
            var gender = SettingsEnum.Sexo.Undefined;

            // Codigo and Emails get one element when the source value is present and are empty
            // arrays otherwise.
            var cliente = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Ativo = true,
                DataNascimento = null,
                Nome = data.Nome,
                PrimeiroNome = Util.GetFirstName(data.Nome),
                Sobrenome = Util.GetAllLastName(data.Nome),
                Documento = cpfOrCnpj,
                RazaoSocial = !string.IsNullOrWhiteSpace(data.Fantasia) ? data.Fantasia : null,
                Celular = data.Fone,
                Sexo = gender,
                Email = data.Email,
                Logradouro = data.Endereco,
                Numero = data.Numero,
                Complemento = data.Complemento,
                Bairro = data.Bairro,
                Cep = data.Cep,
                Cidade = data.Cidade,
                Uf = data.Uf,
                Codigo = !string.IsNullOrWhiteSpace(data.Id) ? new string[] { data.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { Util.ToLowerCase(data.Email) } : new string[] { }
            };

            // A blank or unparseable birth date leaves DataNascimento null without raising an
            // error.
            if (Util.IsDate(data.DataNascimento))
            {
                cliente.DataNascimento = Convert.ToDateTime(Util.ToDate(data.DataNascimento));
            }

            // Validation runs only after the entity is built, so each failure message reflects the
            // mapped values.
            if (cliente.MembroPaiId == default(Guid))
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }
            if (string.IsNullOrWhiteSpace(cliente.ResponsavelCadastro))
            {
                throw new Exception("Informe o responsável pelo cadastro");
            }
            if (string.IsNullOrWhiteSpace(cliente.Documento))
            {
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            }
            // Both name parts come from the same Nome, so if both are empty the fallback is a
            // single space, which the next check still rejects.
            if (string.IsNullOrWhiteSpace(cliente.Nome))
            {
                cliente.Nome = $"{cliente.PrimeiroNome} {cliente.Sobrenome}";
            }
            if (string.IsNullOrWhiteSpace(cliente.Nome))
            {
                throw new Exception("Informe seu nome");
            }

            cliente.Cnpj = Util.ToReplaceCpfCnpj(cliente.Cnpj);
            // A blank email is replaced by a fixed placeholder address; any other email is
            // lower-cased.
            cliente.Email = string.IsNullOrWhiteSpace(cliente.Email) ? "cpf@cpf.com" : Util.ToLowerCase(cliente.Email);
            // Each call creates a new Id, so mapping the same contact twice gives two distinct
            // customers; nothing here checks for duplicates.
            cliente.Id = Guid.NewGuid();
            return cliente;
        }

        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var data = clienteParceiroViewModel.Data as ContatoClienteResultModels;
            var cpfOrCnpj = Util.ToReplaceCpfCnpj(data.Cnpj);
            // Tipo "f" or "m", in any case, becomes F or M; any other value becomes Undefined, and
            // Sex stores the enum's integer value.
            var gender = Util.ToLowerCase(data.Tipo) == "f" ? SettingsEnum.Sexo.F : (Util.ToLowerCase(data.Tipo) == "m" ? SettingsEnum.Sexo.M : SettingsEnum.Sexo.Undefined);

            var cliente = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Active = true,
                Birthdate = null,
                Name = data.Nome,
                Firstname = Util.GetFirstName(data.Nome),
                Lastname = Util.GetAllLastName(data.Nome),
                Document = cpfOrCnpj,
                CompanyName = !string.IsNullOrWhiteSpace(data.Fantasia) ? data.Fantasia : null,
                Cellphone = data.Fone,
                Sex = (int)gender,
                Email = data.Email,
                Address = data.Endereco,
                Number = data.Numero,
                Complement = data.Complemento,
                District = data.Bairro,
                ZipCode = data.Cep,
                City = data.Cidade,
                State = data.Uf,
                Code = !string.IsNullOrWhiteSpace(data.Id) ? new string[] { data.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { Util.ToLowerCase(data.Email) } : new string[] { }
            };

            if (Util.IsDate(data.DataNascimento))
            {
                cliente.Birthdate = Convert.ToDateTime(Util.ToDate(data.DataNascimento));
            }

            // Checks the view model's Guid directly, because StoreId above holds only its string
            // form.
            if (clienteParceiroViewModel.MembroPaiId == default(Guid))
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }
            if (string.IsNullOrWhiteSpace(cliente.AccountManager))
            {
                throw new Exception("Informe o responsável pelo cadastro");
            }
            if (string.IsNullOrWhiteSpace(cliente.Document))
            {
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            }
            if (string.IsNullOrWhiteSpace(cliente.Name))
            {
                cliente.Name = $"{cliente.Firstname} {cliente.Lastname}";
            }
            if (string.IsNullOrWhiteSpace(cliente.Name))
            {
                throw new Exception("Informe seu nome");
            }

            cliente.Document = Util.ToReplaceCpfCnpj(cliente.Document);
            cliente.CnpjCompany = Util.ToReplaceCpfCnpj(cliente.CnpjCompany);
            cliente.Email = string.IsNullOrWhiteSpace(cliente.Email) ? "cpf@cpf.com" : Util.ToLowerCase(cliente.Email);
            cliente.Id = Guid.NewGuid().ToString();
            // Day then month as one integer: a birth date of 7 March gives "0703" → 703 and 25
            // December gives 2512; no birth date gives 0.
            cliente.BirthdateDayMonth = cliente.Birthdate == null ? 0 : Convert.ToInt32(cliente.Birthdate.Value.ToString("ddMM"));
            return cliente;
        }
        

        /// <summary>
        /// Hides the base's no-op coupon overload and throws NotSupportedException instead.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            throw new NotSupportedException();
        }
    }
}
