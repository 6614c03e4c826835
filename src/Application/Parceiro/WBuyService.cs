/*
 * Connects the loyalty program to a WBuy shop through IWBuyService, and every platform call needs
 * both the integration's ApiKey and its ChaveSeguranca. The service creates referral coupons with
 * a far-off expiry and publishes the loyalty widget script, recording its id through
 * ILojaScriptService. It also maps a WBuy customer into either member shape. A customer without
 * any document yields null instead of an exception. A failed script update is caught and ignored,
 * and the record is then saved with the previous id. Credits are accepted and ignored.
 */
using System;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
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
    public class WBuyService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Platform client. Every call here passes ApiKey and ChaveSeguranca together, so both must
        /// be set on the integration.
        /// </summary>
        private readonly IWBuyService _wBuyService;
        private readonly IRegrasService _regrasService;
        private readonly ILojaScriptService _lojaScriptService;

        public WBuyService(IWBuyService wBuyService, IRegrasService regrasService, ILojaScriptService lojaScriptService)
        {
            _wBuyService = wBuyService;
            _regrasService = regrasService;
            _lojaScriptService = lojaScriptService;
        }

        /// <summary>
        /// Partner id for WBuy. It scopes the stored script record and is passed to the script
        /// builder.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroWBuyId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // The value is formatted with the invariant culture, so 12.50m travels as "12.50"
            // regardless of the server culture.
            var data = new CupomSendModels
            {
                valor = obj.Store.Resultado.ValorCupom.ToString(CultureInfo.InvariantCulture),
                cupom = obj.Coupon
            };

            // The coupon expires 15 years after the current Brasília date and time; for example, a
            // call on 2024-03-01 gives vencimento "2039-03-01".
            var dataAtual = Util.DataHoraBrasilia;
            dataAtual = dataAtual.AddYears(15);

            data.vencimento = dataAtual.ToString("yyyy-MM-dd");
            // TipoCupom 0 maps to WBuy type "3" and any other value maps to "2"; the tests pair
            // fixed-price coupons with "3" and percentage coupons with "2".
            data.tipo = obj.Store.Resultado.TipoCupom == 0 ? "3" : "2";

            var cpnModel = new AddCouponDoocaModels
            {
                Value = Util.RemoveDecimal(obj.Store.Resultado.ValorCupom),
                Document = obj.Document,
                Description = obj.Description
            };

            // The response is not inspected, so no coupon id is kept locally.
            _wBuyService.CupomCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, data);
        }

        /// <summary>
        /// Builds a MembroCliente from a WBuy customer. Data must be a DatumClienteModels, and the
        /// normalizations below rewrite that object in place, so the caller's instance ends up
        /// holding lower-cased email and stripped documents and phones.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var data = clienteParceiroViewModel.Data as DatumClienteModels;
            data.Email = data.Email.ToLowerCase();
            data.Doc1 = data.Doc1.ToReplaceCpfCnpj();
            data.Doc2 = data.Doc2.ToReplaceCpfCnpj();
            // Doc1 is preferred; Doc2 is used only when Doc1 is blank after normalization.
            var docEncontrado = !string.IsNullOrWhiteSpace(data.Doc1) ? data.Doc1 : data.Doc2;

            // With no document at all the customer is skipped by returning null rather than
            // throwing, so callers must handle a null member.
            if (string.IsNullOrWhiteSpace(docEncontrado))
                return null;

            // Phones go through the same normalizer as documents. Telefone2 is preferred as the
            // cellphone and Telefone1 is the fallback.
            data.Telefone1 = data.Telefone1.ToReplaceCpfCnpj();
            data.Telefone2 = data.Telefone2.ToReplaceCpfCnpj();
            var telephoneEncontrado = !string.IsNullOrWhiteSpace(data.Telefone2) ? data.Telefone2 : data.Telefone1;

            // A News value of exactly "1" sets both email and SMS consent; any other value,
            // including null, leaves both false. The regulation is never marked accepted here.
            // CnpjCompany is always Doc2, even when Doc2 also became the document.
            var model = new MembroCliente
            {
                Password = Util.CreatePassword(8),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = data.Nome,
                Firstname = Util.GetFirstName(data.Nome),
                Lastname = Util.GetAllLastName(data.Nome),
                Active = true,
                IAgreeToReceiveEmail = data.News == "1",
                IAgreeToReceiveSms = data.News == "1",
                IAcceptRegulation = false,
                Document = docEncontrado,
                CnpjCompany = data.Doc2,
                CompanyName = data.Fantasia,
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro
            };

            // Any non-null birth date string is parsed with Util.ToDate; there is no Util.IsDate
            // check first.
            if (data.Nascimento != null)
            {
                model.Birthdate = Util.ToDate(data.Nascimento);
            }

            // WBuy data carries no sex, so it is always stored as 0.
            model.Sex = 0;
            model.Email = data.Email;
            model.Cellphone = telephoneEncontrado;
            model.Telephone = data.Telefone1.ToReplaceCpfCnpj();
            model.Code = !string.IsNullOrWhiteSpace(data.Id) ? new[] { data.Id } : new string[0];
            model.Emails = !string.IsNullOrWhiteSpace(data.Email) ? new[] { data.Email } : new string[0];

            model.Id = Guid.NewGuid().ToString();
            // Same "ddMM" key as elsewhere: 17/05/1990 gives 1705, and no birth date gives 0.
            model.BirthdateDayMonth = model.Birthdate.HasValue ? Convert.ToInt32(model.Birthdate.Value.ToString("ddMM")) : 0;

            return model;
        }

        /// <summary>
        /// Same mapping and null-on-no-document rule as AdicionarOld, for the PostgreSql entity. It
        /// also copies the first address, and it stores the generated password only in encrypted
        /// form.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var data = clienteParceiroViewModel.Data as DatumClienteModels;
            data.Email = data.Email.ToLowerCase();
            data.Doc1 = data.Doc1.ToReplaceCpfCnpj();
            data.Doc2 = data.Doc2.ToReplaceCpfCnpj();
            var docEncontrado = !string.IsNullOrWhiteSpace(data.Doc1) ? data.Doc1 : data.Doc2;

            if (string.IsNullOrWhiteSpace(docEncontrado))
                return null;

            data.Telefone1 = data.Telefone1.ToReplaceCpfCnpj();
            data.Telefone2 = data.Telefone2.ToReplaceCpfCnpj();
            var telephoneEncontrado = !string.IsNullOrWhiteSpace(data.Telefone2) ? data.Telefone2 : data.Telefone1;

            var model = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                Nome = data.Nome,
                PrimeiroNome = Util.GetFirstName(data.Nome),
                Sobrenome = Util.GetAllLastName(data.Nome),
                Ativo = true,
                AceitoReceberEmail = data.News == "1",
                AceitoReceberSMS = data.News == "1",
                AceitoRegulamento = false,
                Documento = docEncontrado,
                Cnpj = data.Doc2,
                RazaoSocial = data.Fantasia,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro
            };

            if (data.Nascimento != null)
            {
                model.DataNascimento = Util.ToDate(data.Nascimento);
            }

            // Sexo is left at its enum default because WBuy sends no sex.
            model.Sexo = default;
            model.Email = data.Email;
            model.Celular = telephoneEncontrado;
            model.Telefone = data.Telefone1.ToReplaceCpfCnpj();
            model.Codigo = !string.IsNullOrWhiteSpace(data.Id) ? new[] { data.Id } : new string[0];
            model.Emails = !string.IsNullOrWhiteSpace(data.Email) ? new[] { data.Email } : new string[0];

            // Enderecos must not be null, because FirstOrDefault on a null sequence throws
            // ArgumentNullException. Only the first address is copied; any further addresses are
            // ignored.
            var endereco = data.Enderecos.FirstOrDefault();

            if (data.Enderecos.Any())
            {
                model.Logradouro = endereco.Endereco;
                model.Numero = endereco.Endnum;
                model.Complemento = endereco.Complemento;
                model.Cidade = endereco.Cidade;
                model.Bairro = endereco.Bairro;
                model.Cep = endereco.Cep;
                model.Uf = endereco.Uf;
            }

            // A new id is issued per call; the member is returned, not stored.
            model.Id = Guid.NewGuid();

            return model;
        }

        /// <summary>
        /// Credits are not sent to WBuy; the call returns without doing anything.
        /// </summary>
        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {
        }

        /// <summary>
        /// Publishes or refreshes the loyalty widget on the shop and records its id and content.
        /// Switching off sends the empty script into the same script entry instead of removing it.
        /// </summary>
        public override void Adicionar(ScriptParceiroViewModel obj)
        {
            var scriptEncontrado = _lojaScriptService.Obter(new LojaScriptViewModel
            {
                StoreId = obj.StoreId,
                PartnerId = Parceiro
            });

            // Rules are read for the Fidelidade app. When none exist, the fallback below supplies
            // a default Config so that Plano can be read safely.
            var regras = _regrasService.Obter(new RegraViewModel
            {
                StoreId = obj.StoreId,
                App = SettingsEnum.App.Fidelidade
            });

            regras ??= new RegrasPostgreSql
            {
                Regras = new RegrasFidelidadePostgreSql
                {
                    Config = new RegrasConfigFidelidadePostgreSql()
                }
            };

            // scriptId is null until a script exists; the create path below fills it.
            var scriptId = scriptEncontrado?.ScriptId;
            var codigoScript = obj.Active ? _script(obj.StoreId, Parceiro, regras.Regras.Config.Plano) : JsEmptyScript;

            // The same payload is used for create and update. ativo stays "1" even when the widget
            // is turned off; deactivation works only through the empty script content.
            var model = new ScriptSendModels
            {
                ativo = "1",
                codigo = codigoScript,
                pagina = "1",
                posicao = "3",
                titulo = "LordaVio - Fidelidade"
            };

            if (scriptEncontrado is null)
            {
                // The new id is the first entry of the response's Data. An empty Data leaves
                // scriptId null, and that null is what gets saved.
                scriptId = _wBuyService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, model).Data.FirstOrDefault()?.Id;
            }

            // An update failure is caught and ignored: no new script is created, and the record
            // below is still saved with the old id and the new content.
            if (scriptEncontrado != null)
            {
                try
                {
                    _wBuyService.ScriptUpdate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, scriptId, model);
                }
                catch (Exception)
                {
                }
            }

            // Saved on every path. AccountManager is the store id as text, and Script holds the
            // content that was sent, whether or not the update succeeded.
            _lojaScriptService.Adicionar(new LojaScriptViewModel
            {
                StoreId = obj.StoreId,
                PartnerId = Parceiro,
                AccountManager = obj.StoreId.ToString(),
                Active = obj.Active,
                ScriptId = scriptId,
                Script = codigoScript,
                UserAgent = obj.UserAgent
            });
        }
    }
}
