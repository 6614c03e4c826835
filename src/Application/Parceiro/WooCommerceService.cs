/*
 * Connects the loyalty platform to WooCommerce stores: it creates single-use coupons through the
 * injected WooCommerce client and maps WooCommerce customer records into the two member entity
 * shapes. Both customer overloads follow the same sequence. They derive name, sex and document
 * from the customer and its Billing block, build the entity, and fill or reject fields through
 * checks that throw with user-facing messages. They then normalize document, CNPJ and e-mail and
 * assign a new id. Unlike the WBuy mapping, a missing document throws rather than returning null,
 * and the generated password goes through Util.EncryptOne.
 */
using System;
using System.Globalization;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class WooCommerceService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// WooCommerce API client, used here only for coupon creation.
        /// </summary>
        private readonly IWooCommerceService _wooCommerceService;


        public WooCommerceService(IWooCommerceService wooCommerceService)
        {
            _wooCommerceService = wooCommerceService;
        }

        /// <summary>
        /// Identifies WooCommerce as the partner.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroWooCommerceId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // Coupons allow one use in total and one per user, and individual_use is set to true.
            // The amount uses the invariant culture, so 10.5 is sent as "10.5".
            var data = new CouponModels
            {
                code = obj.Coupon,
                amount = obj.Store.Resultado.ValorCupom.ToString(CultureInfo.InvariantCulture),
                individual_use = true,
                usage_limit = "1",
                usage_limit_per_user = "1"
            };

            // Expiry is 15 years after the current Brasília time, formatted yyyy-MM-dd.
            var dataAtual = Util.DataHoraBrasilia;
            dataAtual = dataAtual.AddYears(15);

            data.expiry_date = dataAtual.ToString("yyyy-MM-dd");
            data.description = obj.Description;
            data.enable_free_shipping = false;
            data.free_shipping = false;
            data.exclude_sale_items = false;
            data.minimum_amount = "0";
            data.maximum_amount = "0";
            // TipoCupom 0 becomes a fixed cart discount, and any other value becomes a percentage.
            data.type = obj.Store.Resultado.TipoCupom == 0 ? "fixed_cart" : "percent";

            // The argument order here is subdomain, then ChaveSeguranca, then ApiKey, which
            // differs from the WBuy client call.
            _wooCommerceService.CouponAdd(obj.Integration.SubdominioParceiro, obj.Integration.ChaveSeguranca, obj.Integration.ApiKey, data);
        }

        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must hold CustomerModels; a failed as-cast leaves data null, and the name line
            // then throws.
            var data = clienteParceiroViewModel.Data as CustomerModels;

            // Joins first and last names with a space, so two blank parts give " " rather than an
            // empty string.
            var name = $"{data.FirstName} {data.LastName}";
            // Sex starts as Banido and becomes Feminino or Masculino only for "f" or "m" in either
            // case; for example, "F" lowercases to "f". Any other value keeps Banido.
            var sexEncontrado = SettingsEnum.Sexo.Banido;

            if (!string.IsNullOrWhiteSpace(data.Billing.Sex) && data.Billing.Sex.ToLowerCase() == "f")
            {
                sexEncontrado = SettingsEnum.Sexo.Feminino;
            }

            if (!string.IsNullOrWhiteSpace(data.Billing.Sex) && data.Billing.Sex.ToLowerCase() == "m")
            {
                sexEncontrado = SettingsEnum.Sexo.Masculino;
            }

            // The CPF is normalized here when present. Otherwise the raw CNPJ is used and
            // normalized at the end with the document.
            var doc = !string.IsNullOrWhiteSpace(data.Billing.Cpf) ? data.Billing.Cpf.ToReplaceCpfCnpj() : data.Billing.Cnpj;

            // Missing both CPF and CNPJ throws before any entity is built.
            if (string.IsNullOrWhiteSpace(doc))
            {
                throw new Exception($"Informe o CPF");
            }

            // Birthdate starts null and is filled only when IsDate accepts the billing value.
            // Emails is lowercased here, while Email is lowercased only at the end.
            var model = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Active = true,
                Birthdate = null,
                Name = name,
                Firstname = data.FirstName,
                Lastname = data.LastName,
                Document = doc,
                CnpjCompany = data.Billing.Cnpj,
                CompanyName = !string.IsNullOrWhiteSpace(data.Billing.Company) ? data.Billing.Company : null,
                Cellphone = data.Billing.Cellphone,
                Telephone = data.Billing.Phone,
                Sex = (int)sexEncontrado,
                Email = data.Email,
                Address = data.Billing.Address1,
                Number = data.Billing.Number,
                Complement = data.Billing.Address2,
                City = data.Billing.City,
                District = data.Billing.Neighborhood,
                ZipCode = data.Billing.Postcode,
                State = data.Billing.State,
                Code = !string.IsNullOrWhiteSpace(data.Id.ToString()) ? new[] { data.Id.ToString() } : new string[0],
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new[] { data.Email.ToLowerCase() } : new string[0]
            };

            if (data.Billing.Birthdate.IsDate())
            {
                model.Birthdate = Util.ToDate(data.Billing.Birthdate);
            }

            if (model.StoreId is null)
            {
                throw new Exception($"Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            // A blank e-mail is replaced with a fixed placeholder address instead of being
            // rejected.
            if (string.IsNullOrWhiteSpace(model.Email))
            {
                model.Email = "cpf@cpf.com";
            }

            // The registering responsible party is mandatory; a blank value aborts the mapping.
            if (string.IsNullOrWhiteSpace(model.AccountManager))
            {
                throw new Exception($"Informe o responsável pelo cadastro");
            }

            if (string.IsNullOrWhiteSpace(model.Document))
            {
                throw new Exception($"Documento inválido ou não informado (CPF e/ou CNPJ).");
            }

            if (string.IsNullOrWhiteSpace(model.Name))
            {
                model.Name = $"{model.Firstname} {model.Lastname}";
            }

            // A name of only whitespace means both parts were blank; the fallback above rebuilds
            // the same " ", so this check throws.
            if (string.IsNullOrWhiteSpace(model.Name))
            {
                throw new Exception($"Informe seu nome");
            }

            // Final normalization covers the document, the CNPJ and the lowercased e-mail.
            // BirthdateDayMonth is then computed as ddMM; for example, 7 September gives "0709" =
            // 709.
            model.Document = model.Document.ToReplaceCpfCnpj();
            model.CnpjCompany = model.CnpjCompany.ToReplaceCpfCnpj();
            model.Email = model.Email.ToLowerCase();
            model.Id = Guid.NewGuid().ToString();
            model.BirthdateDayMonth = model.Birthdate.HasValue ? Convert.ToInt32(model.Birthdate.Value.ToString("ddMM")) : 0;

            return model;
        }

        /// <summary>
        /// Follows the same sequence as AdicionarOld for the PostgreSQL entity. Sexo keeps the enum
        /// value, the store check compares MembroPaiId with its default, and no day-month value is
        /// computed.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var data = clienteParceiroViewModel.Data as CustomerModels;

            var name = $"{data.FirstName} {data.LastName}";
            var sexEncontrado = SettingsEnum.Sexo.Banido;

            if (!string.IsNullOrWhiteSpace(data.Billing.Sex) && data.Billing.Sex.ToLowerCase() == "f")
            {
                sexEncontrado = SettingsEnum.Sexo.Feminino;
            }

            if (!string.IsNullOrWhiteSpace(data.Billing.Sex) && data.Billing.Sex.ToLowerCase() == "m")
            {
                sexEncontrado = SettingsEnum.Sexo.Masculino;
            }

            // As in AdicionarOld, only the CPF is normalized at this point; a CNPJ fallback stays
            // raw until the end.
            var doc = !string.IsNullOrWhiteSpace(data.Billing.Cpf) ? data.Billing.Cpf.ToReplaceCpfCnpj() : data.Billing.Cnpj;

            if (string.IsNullOrWhiteSpace(doc))
            {
                throw new Exception($"Informe o CPF");
            }

            var model = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Ativo = true,
                DataNascimento = null,
                Nome = name,
                PrimeiroNome = data.FirstName,
                Sobrenome = data.LastName,
                Documento = doc,
                Cnpj = data.Billing.Cnpj,
                RazaoSocial = !string.IsNullOrWhiteSpace(data.Billing.Company) ? data.Billing.Company : null,
                Celular = data.Billing.Cellphone,
                Telefone = data.Billing.Phone,
                Sexo = sexEncontrado,
                Email = data.Email,
                Logradouro = data.Billing.Address1,
                Numero = data.Billing.Number,
                Complemento = data.Billing.Address2,
                Cidade = data.Billing.City,
                Bairro = data.Billing.Neighborhood,
                Cep = data.Billing.Postcode,
                Uf = data.Billing.State,
                Codigo = !string.IsNullOrWhiteSpace(data.Id.ToString()) ? new[] { data.Id.ToString() } : new string[0],
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new[] { data.Email.ToLowerCase() } : new string[0]
            };

            if (data.Billing.Birthdate.IsDate())
            {
                model.DataNascimento = Util.ToDate(data.Billing.Birthdate);
            }

            // A MembroPaiId equal to its default value means no store was resolved, and the
            // mapping is aborted.
            if (model.MembroPaiId == default)
            {
                throw new Exception($"Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            // A blank e-mail gets the same placeholder address as in AdicionarOld.
            if (string.IsNullOrWhiteSpace(model.Email))
            {
                model.Email = "cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(model.ResponsavelCadastro))
            {
                throw new Exception($"Informe o responsável pelo cadastro");
            }

            if (string.IsNullOrWhiteSpace(model.Documento))
            {
                throw new Exception($"Documento inválido ou não informado (CPF e/ou CNPJ).");
            }

            if (string.IsNullOrWhiteSpace(model.Nome))
            {
                model.Nome = $"{model.PrimeiroNome} {model.Sobrenome}";
            }

            // A name of only whitespace after the fallback means both name parts were blank, so
            // the customer is rejected.
            if (string.IsNullOrWhiteSpace(model.Nome))
            {
                throw new Exception($"Informe seu nome");
            }

            // Normalization runs after validation, so the checks above see the CNPJ fallback in
            // its raw form.
            model.Documento = model.Documento.ToReplaceCpfCnpj();
            model.Cnpj = model.Cnpj.ToReplaceCpfCnpj();
            model.Email = model.Email.ToLowerCase();
            model.Id = Guid.NewGuid();

            return model;
        }
    }
}
