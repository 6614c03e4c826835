/*
 * Turns customer, coupon and storefront-script data from the NuvemShop partner into local records
 * and partner API calls. Two customer builders map the partner's CustomerModels payload onto the
 * PostgreSQL member entity and onto the older MembroCliente entity, running the same validation
 * and normalization steps. The coupon method posts a single-use coupon through the injected
 * partner client. The script method keeps two partner scripts in step, one for the "store" page
 * and one for "checkout", and stores their ids with _lojaScriptService so later calls update them
 * instead of creating new ones.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class NuvemShopService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Holds the saved script record per store and partner, whose ScriptId links this store to
        /// the scripts created on the partner side.
        /// </summary>
        private readonly ILojaScriptService _lojaScriptService;
        /// <summary>
        /// Supplies the store's loyalty rules; only the plan in its config is read here, to build
        /// the script link and script body.
        /// </summary>
        private readonly IRegrasService _regrasService;
        /// <summary>
        /// Client for the partner's remote API; every coupon and script create or update goes
        /// through it, using the integration's ApiKey and ChaveSeguranca.
        /// </summary>
        private readonly INuvemShopService _nuvemShopService;

        public NuvemShopService(INuvemShopService nuvemShopService, IRegrasService regrasService, ILojaScriptService lojaScriptService)
        {
            _nuvemShopService = nuvemShopService;
            _lojaScriptService = lojaScriptService;
            _regrasService = regrasService;
        }

        /// <summary>
        /// Partner group id from Settings; also used as PartnerId when the script record is looked
        /// up and saved, so both calls find the same record.
        /// </summary>
        public Guid Parceiro { get { return Settings.GrupoParceiroNuvemId; } }

        /// <summary>
        /// Builds an unsaved member from a partner customer; it returns null instead of throwing
        /// when the customer has no Identification, so callers must handle a null result.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var clienteModel = clienteParceiroViewModel.Data as CustomerModels;

            if (string.IsNullOrWhiteSpace(clienteModel.Identification))
                return null;

            // A random 8-character password is generated and encrypted, Sexo is always Masculino,
            // and Codigo keeps the partner's customer Id as a one-element string array.
            var item = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                Nome = clienteModel.Name,
                PrimeiroNome = Util.GetFirstName(clienteModel.Name),
                Sobrenome = Util.GetAllLastName(clienteModel.Name),
                Ativo = true,
                AceitoReceberEmail = false,
                AceitoReceberSMS = false,
                AceitoRegulamento = false,
                Documento = clienteModel.Identification,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Celular = clienteModel.Phone,
                Telefone = clienteModel.BillingPhone,
                Sexo = SettingsEnum.Sexo.Masculino,
                Email = clienteModel.Email,
                Codigo = new string[] { clienteModel.Id.ToString() },
                Logradouro = clienteModel.BillingAddress,
                Numero = clienteModel.BillingNumber,
                Bairro = clienteModel.BillingLocality,
                Cep = clienteModel.BillingZipcode,
                Cidade = clienteModel.BillingCity,
                Emails = string.IsNullOrWhiteSpace(clienteModel.Email) ? new string[] { } : new string[] { Util.ToLowerCase(clienteModel.Email) }
            };

            // A blank name falls back to the document, so a customer with Identification but no
            // name still gets a display name.
            item.Nome = string.IsNullOrWhiteSpace(item.Nome) ? item.Documento : item.Nome;

            // The checks run in this order: store, e-mail, responsible user, document, name. The
            // first failure throws with its message and nothing is returned.
            if (item.MembroPaiId == default(Guid))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(item.Email))
                throw new Exception("E-mail inválido.");

            if (string.IsNullOrWhiteSpace(item.ResponsavelCadastro))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(item.Documento))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            if (string.IsNullOrWhiteSpace(item.Nome))
                item.Nome = item.PrimeiroNome + (" " + item.Sobrenome);

            if (string.IsNullOrWhiteSpace(item.Nome))
                throw new Exception("Informe seu nome");

            // Normalization happens only after validation, so the checks above see the raw partner
            // values.
            item.Documento = Util.ToReplaceCpfCnpj(item.Documento);
            item.Cnpj = Util.ToReplaceCpfCnpj(item.Cnpj);
            item.Email = Util.ToLowerCase(item.Email);
            // The Id is assigned here, so each call yields a new member even for the same partner
            // customer.
            item.Id = Guid.NewGuid();
            return item;
        }

        /// <summary>
        /// Same mapping and validation as the PostgreSQL version, but the store id and member Id
        /// are stored as strings on the older MembroCliente shape.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var clienteModel = clienteParceiroViewModel.Data as CustomerModels;

            if (string.IsNullOrWhiteSpace(clienteModel.Identification))
                return null;

            var membro = new MembroCliente
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = clienteModel.Name,
                Firstname = Util.GetFirstName(clienteModel.Name),
                Lastname = Util.GetAllLastName(clienteModel.Name),
                Active = true,
                IAgreeToReceiveEmail = false,
                IAgreeToReceiveSms = false,
                IAcceptRegulation = false,
                Document = clienteModel.Identification,
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Cellphone = clienteModel.Phone,
                Telephone = clienteModel.BillingPhone,
                Sex = (int)SettingsEnum.Sexo.Masculino,
                Email = clienteModel.Email,
                Code = new string[] { clienteModel.Id.ToString() },
                Address = clienteModel.BillingAddress,
                Number = clienteModel.BillingNumber,
                District = clienteModel.BillingLocality,
                ZipCode = clienteModel.BillingZipcode,
                City = clienteModel.BillingCity,
                Emails = string.IsNullOrWhiteSpace(clienteModel.Email) ? new string[] { } : new string[] { Util.ToLowerCase(clienteModel.Email) }
            };

            membro.Name = string.IsNullOrWhiteSpace(membro.Name) ? membro.Document : membro.Name;

            if (clienteParceiroViewModel.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(membro.Email))
                throw new Exception("E-mail inválido.");

            if (string.IsNullOrWhiteSpace(membro.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(membro.Document))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            if (string.IsNullOrWhiteSpace(membro.Name))
                membro.Name = membro.Firstname + (" " + membro.Lastname);

            if (string.IsNullOrWhiteSpace(membro.Name))
                throw new Exception("Informe seu nome");

            membro.Document = Util.ToReplaceCpfCnpj(membro.Document);
            membro.CnpjCompany = Util.ToReplaceCpfCnpj(membro.CnpjCompany);
            membro.Email = Util.ToLowerCase(membro.Email);
            membro.Id = Guid.NewGuid().ToString();
            // Birthdate is encoded as day then month, read as an integer: 7 March formats as
            // "0703" and becomes 703. A member with no birthdate gets 0.
            membro.BirthdateDayMonth = membro.Birthdate.HasValue ? Convert.ToInt32(membro.Birthdate.Value.ToString("ddMM")) : 0;

            return membro;
        }

        /// <summary>
        /// Sends a coupon to the partner with no minimum price and a limit of one use, valid from
        /// today until fifteen years later.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel obj)
        {

            var insert = new CouponSendModels()
            {
                code = obj.Coupon,
                min_price = 0,
                max_uses = 1
            };

            // Both dates are taken from Util.DataHoraBrasilia and formatted as yyyy-MM-dd, the end
            // date being the start plus fifteen years.
            insert.start_date = Util.DataHoraBrasilia.ToString("yyyy-MM-dd");
            insert.end_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd");
            // InvariantCulture keeps a dot as the decimal separator, so 10.5 is sent as "10.5"
            // whatever the server culture.
            insert.value = obj.Store.Resultado.ValorCupom.ToString(CultureInfo.InvariantCulture);
            // Only ValueDefaultEnum.Absolute maps to "absolute"; any other TipoCupom is sent as
            // "percentage".
            insert.type = obj.Store.Resultado.TipoCupom == ValueDefaultEnum.Absolute ? "absolute" : "percentage";

            var result = _nuvemShopService.CouponCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, insert);
        }

        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {

        }

        /// <summary>
        /// Creates or updates the store's two partner scripts and then saves their ids. The saved
        /// ScriptId has the form "storeScriptId,checkoutScriptId".
        /// </summary>
        public override void Adicionar(ScriptParceiroViewModel obj)
        {

            var item = _lojaScriptService.Obter(new LojaScriptViewModel() { StoreId = obj.StoreId, PartnerId = Parceiro });
            // When no rules are stored, an empty rules object with an empty config is used, so
            // regras.Regras.Config.Plano below can be read without a null check.
            var regras = _regrasService.Obter(new RegraViewModel() { StoreId = obj.StoreId, App = SettingsEnum.App.Fidelidade }) ?? new RegrasPostgreSql() { Regras = new RegrasFidelidadePostgreSql() { Config = new RegrasConfigFidelidadePostgreSql() } };

            var scriptId = item != null ? item.ScriptId : "";
            // An active request points the scripts at the generated link for this store, partner
            // and plan; an inactive one points them at JsEmpty. The scripts are kept either way,
            // only their source changes.
            var scriptFinish = obj.Active ? _scriptLink(obj.StoreId, Parceiro, regras.Regras.Config.Plano) : JsEmpty;
            var dictionary = new Dictionary<string, string>
            {
                {"event", "onload" },
                {"src", scriptFinish },
                {"where", "store" }
            };

            // With no saved record, both scripts are created: "store" first, then "checkout".
            // Their ids are joined in that order, for example 123 and 456 give "123,456".
            if (item == null)
            {
                var resultScript = _nuvemShopService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, dictionary);
                scriptId = $"{resultScript.Id}";

                dictionary = new Dictionary<string, string>
                {
                    {"event", "onload" },
                    {"src", scriptFinish },
                    {"where", "checkout" }
                };

                resultScript = _nuvemShopService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, dictionary);
                scriptId = $"{scriptId},{resultScript.Id}";
            }

            if (item != null)
            {
                try
                {
                    // Position 0 is always the store script and position 1, if present, the
                    // checkout script; the update calls below depend on that order.
                    var script = scriptId.Split(',');

                    //Update store
                    dictionary = new Dictionary<string, string>
                    {
                        {"event", "onload" },
                        {"src", scriptFinish },
                        {"where", "store" }
                    };
                    // The store script is updated in place, keeping its partner id.
                    _nuvemShopService.ScriptUpdate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, script[0], dictionary);

                    //Verif if have update
                    if (script.Count() > 1)
                    {
                        //Update checkout
                        dictionary = new Dictionary<string, string>
                        {
                            {"event", "onload" },
                            {"src", scriptFinish },
                            {"where", "checkout" }
                        };
                        _nuvemShopService.ScriptUpdate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, script[1], dictionary);
                    }
                    else
                    {
                        //Insert checkout
                        dictionary = new Dictionary<string, string>
                        {
                            {"event", "onload" },
                            {"src", scriptFinish },
                            {"where", "checkout" }
                        };
                        // A saved ScriptId with only one id gets its checkout script created here
                        // and appended, so "123" becomes "123,789" when the new id is 789.
                        var resultInsert = _nuvemShopService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, dictionary);//Insert
                        scriptId = $"{scriptId},{resultInsert.Id}";//Add Insert
                    }
                }
                catch (Exception)
                {
                    // Any failure while updating leads to two new scripts being created, and
                    // scriptId is replaced by their ids; the ids saved before are no longer kept.
                    dictionary = new Dictionary<string, string>
                    {
                        {"event", "onload" },
                        {"src", scriptFinish },
                        {"where", "store" }
                    };
                    var result = _nuvemShopService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, dictionary);
                    scriptId = $"{result.Id}";

                    dictionary = new Dictionary<string, string>
                    {
                        {"event", "onload" },
                        {"src", scriptFinish },
                        {"where", "checkout" }
                    };
                    result = _nuvemShopService.ScriptCreate(obj.Integration.ApiKey, obj.Integration.ChaveSeguranca, dictionary);
                    scriptId = $"{scriptId},{result.Id}";
                }
            }

            // Saves the record with the final ids, the active flag and the script body, so the
            // next call finds it by StoreId and PartnerId. AccountManager takes the store id as a
            // string.
            _lojaScriptService.Adicionar(new LojaScriptViewModel()
            {
                StoreId = obj.StoreId,
                PartnerId = Parceiro,
                AccountManager = obj.StoreId.ToString(),
                Active = obj.Active,
                ScriptId = scriptId,
                Script = _script(obj.StoreId, Parceiro, regras.Regras.Config.Plano),
                UserAgent = obj.UserAgent
            });
        }
    }
}
