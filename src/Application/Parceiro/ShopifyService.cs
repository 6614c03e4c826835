/*
 * Maps a Shopify customer payload (ClienteModels) onto the PostgreSQL member entity and onto the
 * older MembroCliente entity, both in the same way. The document is not read from the payload; it
 * is derived from the customer's e-mail by a Settings helper. A blank e-mail gets a fixed fallback
 * value instead of an error. Coupon creation is not supported for this partner and throws.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class ShopifyService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Partner group id from Settings that identifies this implementation.
        /// </summary>
        public Guid Parceiro { get { return Settings.GrupoParceiroShopifyId; } }

        /// <summary>
        /// Always throws NotSupportedException, so callers must not send coupons through this
        /// partner.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds an unsaved member from a Shopify customer. Unlike the NuvemShop version it never
        /// returns null; a missing document or name throws.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            //Entrada
            var orderResult = clienteParceiroViewModel.Data as ClienteModels;

            // Joining the names with a space means a customer with neither first nor last name
            // gets " ", which the name checks below treat as blank.
            var nome = orderResult.FirstName + " " + orderResult.LastName;
            var sexo = SettingsEnum.Sexo.NaoInformado;
            // The document comes from the customer's e-mail through a Settings helper called with
            // 11 and '0', not from any document field in the payload.
            var documento = Settings.GetClientVtexId(orderResult.Email, 11, '0');

            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            // Phone, Codigo and Emails fall back to an empty string or empty array when the source
            // is blank, and DataNascimento is left null.
            var item = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Nome = nome,
                PrimeiroNome = orderResult.FirstName,
                Sobrenome = orderResult.LastName,
                Documento = documento,
                Celular = !string.IsNullOrWhiteSpace(orderResult.Phone) ? orderResult.Phone : "",
                Sexo = sexo,
                Email = Util.ToLowerCase(orderResult.Email),
                Codigo = !string.IsNullOrWhiteSpace(orderResult.Id) ? new string[] { orderResult.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(orderResult.Email) ? new string[] { Util.ToLowerCase(orderResult.Email) } : new string[] { },
                Ativo = true,
                DataNascimento = null
            };

            if (item.MembroPaiId == default(Guid))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            // A blank e-mail is replaced by a fixed literal instead of rejecting the customer, so
            // the member always has an Email.
            if (string.IsNullOrWhiteSpace(item.Email))
                item.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(item.ResponsavelCadastro))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(item.Documento))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            // For a customer with no first or last name, Nome is " ", the rebuild gives " " again,
            // and the next check throws "Informe seu nome".
            if (string.IsNullOrWhiteSpace(item.Nome))
                item.Nome = item.PrimeiroNome + (" " + item.Sobrenome);

            if (string.IsNullOrWhiteSpace(item.Nome))
                throw new Exception("Informe seu nome");

            // Only the document and e-mail are normalized; no Cnpj is set by this partner.
            item.Documento = Util.ToReplaceCpfCnpj(item.Documento);
            item.Email = Util.ToLowerCase(item.Email);
            item.Id = Guid.NewGuid();
            return item;
        }

        /// <summary>
        /// Same mapping and checks as the PostgreSQL version, with the store id and member Id
        /// stored as strings on the older MembroCliente shape.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            //Entrada
            var orderResult = clienteParceiroViewModel.Data as ClienteModels;

            var nome = orderResult.FirstName + " " + orderResult.LastName;
            var sexo = SettingsEnum.Sexo.NaoInformado;
            var documento = Settings.GetClientVtexId(orderResult.Email, 11, '0');

            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            var membro = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Name = nome,
                Firstname = orderResult.FirstName,
                Lastname = orderResult.LastName,
                Document = documento,
                Cellphone = !string.IsNullOrWhiteSpace(orderResult.Phone) ? orderResult.Phone : "",
                Sex = (int)sexo,
                Email = Util.ToLowerCase(orderResult.Email),
                Code = !string.IsNullOrWhiteSpace(orderResult.Id) ? new string[] { orderResult.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(orderResult.Email) ? new string[] { Util.ToLowerCase(orderResult.Email) } : new string[] { },
                Active = true,
                Birthdate = null
            };

            if (clienteParceiroViewModel.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(membro.Email))
                membro.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(membro.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(membro.Document))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            if (string.IsNullOrWhiteSpace(membro.Name))
                membro.Name = membro.Firstname + (" " + membro.Lastname);

            if (string.IsNullOrWhiteSpace(membro.Name))
                throw new Exception("Informe seu nome");

            membro.Document = Util.ToReplaceCpfCnpj(membro.Document);
            membro.Email = Util.ToLowerCase(membro.Email);
            membro.Id = Guid.NewGuid().ToString();
            // Birthdate is set to null above and not changed, so BirthdateDayMonth here is always
            // 0.
            membro.BirthdateDayMonth = membro.Birthdate.HasValue && membro.Birthdate.HasValue ? Convert.ToInt32(membro.Birthdate.Value.ToString("ddMM")) : 0;
            return membro;
        }
    }
}
