/*
 * Converts a Tiny ERP contact, carried in the view model's Data, into a new member-client record
 * that is returned unsaved. Two methods do the same mapping for two target entities: Adicionar
 * fills the PostgreSql entity with an enum sex and a Guid id, while AdicionarOld fills the older
 * entity with string ids, an integer sex and a day-month birthday key. Each one repairs a birth
 * year below 1900, fills defaults, checks store, account manager, document and name by throwing,
 * and then normalizes document and email before assigning a new id.
 */
using System;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class TinyService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Identifies the partner group this service handles, read from the configured Tiny group
        /// id in Settings.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroTinyId;

        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
        }

        /// <summary>
        /// Maps the contact onto a MembroClientePostgreSql and returns it; any failed check throws
        /// an Exception with a user-facing message instead of returning.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must hold a ContatoDetalheTinyClienteModels, because the as-cast yields null
            // for any other type.
            var customer = clienteParceiroViewModel.Data as ContatoDetalheTinyClienteModels;

            var nome = customer.Nome;
            // Documento is normalized here and again just before return, while Cnpj keeps the raw
            // CpfCnpj until the final normalization step.
            var documento = customer.CpfCnpj.ToReplaceCpfCnpj();

            // Only the exact strings "0", "1" and "2" are carried over; a blank or any other Sexo
            // value falls back to "0".
            var sex = "0";

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "0")
                sex = 0.ToString();

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "1")
                sex = 1.ToString();

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "2")
                sex = 2.ToString();

            var dataNascimento = customer.DataNascimento;

            // Two-digit or three-digit years parse as years below 1900, and they are rebuilt as
            // 19xx dates in dd/MM/yyyy text; years of 1900 or later pass through unchanged.
            if (customer.DataNascimento.IsDate())
            {
                if (customer.DataNascimento.ToDate().Year < 1900)
                {
                    var dia = customer.DataNascimento.ToDate().Day;
                    var mes = customer.DataNascimento.ToDate().Month;
                    var ano = customer.DataNascimento.ToDate().Year.ToString();
                    // Example: year 85 gives "85" and 1985; year 985 keeps characters 1–2, "85",
                    // and also gives 1985; a one-digit year such as 5 falls to the else branch and
                    // becomes 1900.
                    if (!string.IsNullOrWhiteSpace(ano) && ano.Length == 2)
                        dataNascimento = $"{dia}/{mes}/19{ano}".ToDate().ToString("dd/MM/yyyy");
                    else if (!string.IsNullOrWhiteSpace(ano) && ano.Length == 3)
                        dataNascimento = $"{dia}/{mes}/19{ano.Substring(1, 2)}".ToDate().ToString("dd/MM/yyyy");
                    else
                        dataNascimento = $"{dia}/{mes}/{1900}".ToDate().ToString("dd/MM/yyyy");
                }
            }

            // The password is a random 8-character value, encrypted; the account starts active
            // with all three consent flags set to true.
            var clienteEngajamento = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                Nome = nome,
                PrimeiroNome = Util.GetFirstName(nome),
                Sobrenome = Util.GetAllLastName(nome),
                Ativo = true,
                AceitoReceberEmail = true,
                AceitoReceberSMS = true,
                AceitoRegulamento = true,
                Documento = documento,
                Cnpj = customer.CpfCnpj,
                RazaoSocial = customer.Nome,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Celular = customer.Celular,
                Sexo = (Packages.Common.Enums.SettingsEnum.Sexo)sex.ToInt(),
                Email = customer.Email,
                Codigo = !string.IsNullOrWhiteSpace(customer.Id) ? new string[] { customer.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new string[] { customer.Email.ToLowerCase() } : new string[] { },

            };

            // The birth date is set only when the final text parses as a date; otherwise the
            // entity keeps its default value.
            if (!string.IsNullOrWhiteSpace(dataNascimento) && dataNascimento.IsDate())
            {
                clienteEngajamento.DataNascimento = dataNascimento.ToDate();
            }

            // The checks run after mapping, so a missing store, account manager or document aborts
            // before an id is assigned.
            if (clienteEngajamento.MembroPaiId == default(Guid))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            // A blank email is replaced by a fixed placeholder address, so the email check never
            // blocks creation; Emails stays empty in that case.
            if (string.IsNullOrWhiteSpace(clienteEngajamento.Email))
                clienteEngajamento.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(clienteEngajamento.ResponsavelCadastro))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Documento))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            // If Nome is blank it is rebuilt from the first and last name parts, and the next
            // check throws only if that is still blank.
            if (string.IsNullOrWhiteSpace(clienteEngajamento.Nome))
                clienteEngajamento.Nome = $"{clienteEngajamento.PrimeiroNome} {clienteEngajamento.Sobrenome}";

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Nome))
                throw new Exception("Informe seu nome");

            clienteEngajamento.Documento = clienteEngajamento.Documento.ToReplaceCpfCnpj();
            clienteEngajamento.Cnpj = clienteEngajamento.Cnpj.ToReplaceCpfCnpj();
            clienteEngajamento.Email = clienteEngajamento.Email.ToLowerCase();
            // Each call generates a new Guid, so converting the same contact twice yields two
            // distinct ids.
            clienteEngajamento.Id = Guid.NewGuid();
            return clienteEngajamento;
        }

        /// <summary>
        /// Performs the same mapping and checks as Adicionar for the older MembroCliente entity,
        /// using English property names, a string StoreId and Id, an integer Sex, and an added
        /// BirthdateDayMonth.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var customer = clienteParceiroViewModel.Data as ContatoDetalheTinyClienteModels;

            var nome = customer.Nome;
            var documento = customer.CpfCnpj.ToReplaceCpfCnpj();

            var sex = "0";

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "0")
                sex = 0.ToString();

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "1")
                sex = 1.ToString();

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && customer.Sexo == "2")
                sex = 2.ToString();

            var dataNascimento = customer.DataNascimento;

            if (customer.DataNascimento.IsDate())
            {
                if (customer.DataNascimento.ToDate().Year < 1900)
                {
                    var dia = customer.DataNascimento.ToDate().Day;
                    var mes = customer.DataNascimento.ToDate().Month;
                    var ano = customer.DataNascimento.ToDate().Year.ToString();
                    if (!string.IsNullOrWhiteSpace(ano) && ano.Length == 2)
                        dataNascimento = $"{dia}/{mes}/19{ano}".ToDate().ToString("dd/MM/yyyy");
                    else if (!string.IsNullOrWhiteSpace(ano) && ano.Length == 3)
                        dataNascimento = $"{dia}/{mes}/19{ano.Substring(1, 2)}".ToDate().ToString("dd/MM/yyyy");
                    else
                        dataNascimento = $"{dia}/{mes}/{1900}".ToDate().ToString("dd/MM/yyyy");
                }
            }

            var clienteEngajamento = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = nome,
                Firstname = Util.GetFirstName(nome),
                Lastname = Util.GetAllLastName(nome),
                Active = true,
                IAgreeToReceiveEmail = true,
                IAgreeToReceiveSms = true,
                IAcceptRegulation = true,
                Document = documento,
                CnpjCompany = customer.CpfCnpj,
                CompanyName = customer.Nome,
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Cellphone = customer.Celular,
                Sex = sex.ToInt(),
                Email = customer.Email,
                Code = !string.IsNullOrWhiteSpace(customer.Id) ? new string[] { customer.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new string[] { customer.Email.ToLowerCase() } : new string[] { },

            };

            if (!string.IsNullOrWhiteSpace(dataNascimento) && dataNascimento.IsDate())
            {
                clienteEngajamento.Birthdate = dataNascimento.ToDate();
            }

            // Checks the view model's MembroPaiId directly, since StoreId has already been turned
            // into a string.
            if (clienteParceiroViewModel.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Email))
                clienteEngajamento.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(clienteEngajamento.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Document))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Name))
                clienteEngajamento.Name = $"{clienteEngajamento.Firstname} {clienteEngajamento.Lastname}";

            if (string.IsNullOrWhiteSpace(clienteEngajamento.Name))
                throw new Exception("Informe seu nome");

            clienteEngajamento.Document = clienteEngajamento.Document.ToReplaceCpfCnpj();
            clienteEngajamento.CnpjCompany = clienteEngajamento.CnpjCompany.ToReplaceCpfCnpj();
            clienteEngajamento.Email = clienteEngajamento.Email.ToLowerCase();
            clienteEngajamento.Id = Guid.NewGuid().ToString();
            // Stores the birthday as a day-then-month integer, or 0 with no birth date; for
            // example, 25 March gives "2503" and 2503, and 7 January gives "0701" and 701.
            clienteEngajamento.BirthdateDayMonth = !clienteEngajamento.Birthdate.HasValue ? 0 : Convert.ToInt32(clienteEngajamento.Birthdate.Value.ToString("ddMM"));
            return clienteEngajamento;
        }
    }
}
