/*
 * Adapts requests for one partner group. A coupon request becomes a fixed-value or percentage
 * coupon call on the injected partner service. A partner customer record is validated and mapped
 * into a new member entity. The class keeps no state besides the injected service, so each method
 * works only on its argument. The customer mapping returns the entity with a fresh Id.
 */
using System;
using System.Linq;
using LordaVio.Shared.Data.Messages;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Extensions;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class EcomPlusService : BaseParceiroService, IParceiroService
    {
        private readonly IEcomPlusParceiroService _ecomPlusParceiroService;

        public EcomPlusService(IEcomPlusParceiroService ecomPlusParceiroService)
        {
            _ecomPlusParceiroService = ecomPlusParceiroService;
        }

        public Guid Parceiro => Settings.GrupoParceiroEcomPlusId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // The coupon value is cut to its integer part at the first comma or, failing that, the
            // first dot, so "12,75" becomes "12" and "10.5" becomes "10" before ToDecimal.
            var valorCupomStr = obj.Store.Resultado.ValorCupom.ToString();
            valorCupomStr = 
                valorCupomStr.Contains(",") ? valorCupomStr.Split(',')[0] : valorCupomStr.Contains(".") 
                ? valorCupomStr.Split('.')[0] : valorCupomStr;
            // The integration's ApiKey is passed as the store id for the partner call.
            var input = new ConfiguracaoModels
            {
                LojaId = obj.Integration.ApiKey
            };
            // Every coupon type other than fixed value is sent as a percentage coupon, and
            // Acumulativo must be set because Value is read on a nullable.
            if (obj.Store.Resultado.TipoCupom == (int)CupomTipoEnome.ValorFixo)
                _ecomPlusParceiroService.AdicionarCupomValorFixo(input, obj.Coupon, valorCupomStr.ToDecimal(), obj.Integration.Acumulativo.Value);
            else
                _ecomPlusParceiroService.AdicionarCupomPorcentagem(input, obj.Coupon, valorCupomStr.ToDecimal(), obj.Integration.Acumulativo.Value);
        }

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must be a ResultClienteModels, otherwise the cast yields null and the next line
            // fails on dereference.
            var data = clienteParceiroViewModel.Data as ResultClienteModels;
            // The three name parts are joined with spaces, so a missing middle name leaves a
            // double space between first and family names.
            var nome = data.Name.IsNotNull() ? $"{data.Name.GivenName} {data.Name.MiddleName} {data.Name.FamilyName}" : string.Empty;
            // Only the first phone number is kept, and an absent or empty phone list gives an
            // empty string.
            var celular = data.Phones.IsNotNull() ? data.Phones.FirstOrDefault()?.Number ?? string.Empty : string.Empty;
            var email = data.Email;
            DateTime? dataNascimento = null;

            // When BirthDate exists, its year, month and day must all have values, because reading
            // Value on a missing part throws.
            if (data.BirthDate != null)
                dataNascimento =
                    new DateTime(data.BirthDate.Year.Value, data.BirthDate.Month.Value, data.BirthDate.Day.Value);

            SettingsEnum.Sexo sexo = SettingsEnum.Sexo.Nao_informado;
            var cpf = data.DocNumber;

            // The document is checked before the model is built, so a missing document fails
            // before any password is generated.
            if (string.IsNullOrWhiteSpace(cpf))
                throw new Exception(_localizers["lbinformeodocumento"]);

            // A random 8-character password is created and stored encrypted, and Codigo and Emails
            // become empty arrays when the id or email is blank.
            var model = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Nome = nome,
                PrimeiroNome = Util.GetFirstName(nome),
                Sobrenome = Util.GetAllLastName(nome),
                Documento = cpf,
                Celular = celular,
                Sexo = sexo,
                Email = email.ToLowerCase(),
                Codigo = !string.IsNullOrWhiteSpace(data.Id) ? new string[] { data.Id } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(email) ? new string[] { email.ToLowerCase() } : new string[] { },
                Ativo = true,
                DataNascimento = null as DateTime?
            };

            model.DataNascimento = dataNascimento;

            // An all-zero MembroPaiId means no parent store was supplied.
            if (model.MembroPaiId == new Guid())
                throw new Exception(_localizers["desculpenenhumalojaencontrada"]);

            // A fixed placeholder address stands in when the customer has no email.
            if (string.IsNullOrWhiteSpace(model.Email))
                model.Email = "cpf@cpf.com";

            if (string.IsNullOrWhiteSpace(model.ResponsavelCadastro))
                throw new Exception(_localizers["informeoresponsavelcadastro"]);

            if (string.IsNullOrWhiteSpace(model.Documento))
                throw new Exception(_localizers["lbdocumentoinvalido"]);

            // A blank name is rebuilt from its first and last parts, and if that is still blank
            // the next check rejects it.
            if (string.IsNullOrWhiteSpace(model.Nome))
                model.Nome = $"{model.PrimeiroNome} {model.Sobrenome}";

            if (string.IsNullOrWhiteSpace(model.Nome))
                throw new Exception(_localizers["lbnome"]);

            // The document is normalized only after validation, and the email is lowercased again
            // so the placeholder is covered too.
            model.Documento = model.Documento.ToReplaceCpfCnpj();
            model.Email = model.Email.ToLowerCase();
            model.Id = Guid.NewGuid();

            return model;
        }

        /// <summary>
        /// This partner does not support the older member type, so the method always throws.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            throw new NotImplementedException();
        }
    }
}
