/*
 * Adapts the Tray e-commerce platform to the shared partner contract. Coupon and script requests
 * are built from view models and sent through the injected Dominio.ITrayService, and incoming Tray
 * customer payloads are mapped onto both the PostgreSql and the legacy member entities. Script
 * registration first reads the store's saved script record and its loyalty rules. It then creates
 * or updates the remote script and saves the resulting id back through ILojaScriptService, so a
 * later call updates instead of adding. The customer mappers make no remote calls; they normalise
 * fields and assign a new Id.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Dynamic;
using System.Collections.Generic;
using System.Globalization;
using Dominio = LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class TrayService : BaseParceiroService, IParceiroService
    {
        private readonly ILojaScriptService _lojaScriptService;
        private readonly Dominio.ITrayService _trayService;
        private readonly IRegrasService _regrasService;

        public TrayService(Dominio.ITrayService trayService
            , IRegrasService regrasService
            , ILojaScriptService lojaScriptService)
        {
            _lojaScriptService = lojaScriptService;
            _regrasService = regrasService;
            _trayService = trayService;
        }

        /// <summary>
        /// Partner group id that keys the store's script record in both the lookup and the save of
        /// the script method below.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroTrayId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // Tray authentication uses the partner subdomain twice, as the API address and inside
            // the auth model next to the API key.
            var userToken = new ParameterModels
            {
                ApiAddress = obj.Integration.SubdominioParceiro,
                ParameterAuth = new ParameterAuthModels(obj.Integration.ApiKey, obj.Integration.SubdominioParceiro)
            };
            // TipoCupom 0 maps to a fixed-amount "$" coupon and every other value to "%". The
            // value is written with invariant culture, so 10.5 is sent as "10.5" whatever the
            // server locale is.
            var parametros = new AddCouponModels
            {
                DiscountCoupon = new AddDataCouponModels
                {
                    code = obj.Coupon,
                    type = obj.Store.Resultado.TipoCupom == 0 ? "$" : "%",
                    description = obj.Description,
                    value = obj.Store.Resultado.ValorCupom.ToString(CultureInfo.InvariantCulture)
                }
            };
            _trayService.CouponAdd(userToken, parametros);
        }

        public override void Adicionar(ScriptParceiroViewModel obj)
        {
            // Whether a script record already exists for this store and partner decides below
            // between adding and updating the remote script.
            var item = _lojaScriptService.Obter(new LojaScriptViewModel { StoreId = obj.StoreId, PartnerId = Parceiro });
            // When no rules are stored, a default with an empty Config is used, so
            // regras.Regras.Config.Plano can be read without a null check.
            var regras = _regrasService.Obter(new RegraViewModel { StoreId = obj.StoreId, App = SettingsEnum.App.LordaVio }) ?? new RegrasPostgreSql
            {
                Regras = new RegrasFidelidadePostgreSql
                {
                    Config = new RegrasConfigFidelidadePostgreSql()
                }
            };
            var scriptId = item?.ScriptId ?? "";

            // Active stores get the script link for their plan and inactive ones get JsEmpty,
            // which replaces the remote content. Everything from the first '?' on is dropped, so
            // "x.js?v=2" is sent as "x.js".
            var body = obj.Active ? _scriptLink(obj.StoreId, Parceiro, regras.Regras.Config.Plano) : JsEmpty;
            body = body.Split('?')[0];
            var userToken = new ParameterModels
            {
                ApiAddress = obj.Integration.SubdominioParceiro,
                Page = 1,
                Filters = new Dictionary<string, string>(0),
                ParameterAuth = new ParameterAuthModels(obj.Integration.ApiKey, obj.Integration.SubdominioParceiro)
            };
            var parametros = new AddScriptModels { ExternalScript = new ExternalScriptScriptModels { source = body } };

            // With no saved record, a new remote script is created and the id it returns is kept
            // for the save below.
            if (item == null)
            {
                scriptId = _trayService.ScriptAdd(userToken, parametros);
            }

            if (item != null)
            {
                // If updating the saved id throws for any reason, a new script is added and its id
                // replaces the stored one.
                try
                {
                    _trayService.ScriptUpdate(userToken, parametros, scriptId);
                }
                catch (Exception)
                {
                    scriptId = _trayService.ScriptAdd(userToken, parametros);
                }
            }

            // This save runs after both branches, so the next call finds the record and updates
            // it. If ScriptAdd throws, nothing is saved.
            _lojaScriptService.Adicionar(
            new LojaScriptViewModel
            {
                StoreId = obj.StoreId,
                PartnerId = Parceiro,
                AccountManager = obj.StoreId.ToString(),
                Active = obj.Active,
                ScriptId = scriptId,
                Script = body,
                UserAgent = obj.UserAgent
            });
        }

        /// <summary>
        /// Data must be a DataCustomerModels; with any other type `as` yields null and the first
        /// field access throws. Gender must be blank or an integer string, because int.Parse throws
        /// otherwise, and a blank Gender becomes Sexo value 3.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var dados = clienteParceiroViewModel.Data as DataCustomerModels;
            var sexo = (SettingsEnum.Sexo)(!string.IsNullOrWhiteSpace(dados.Gender) ? int.Parse(dados.Gender) : 3);

            // Cpf takes precedence over Cnpj, and when both are blank the customer is rejected
            // before any entity is built.
            var documento = !string.IsNullOrWhiteSpace(dados.Cpf) ? dados.Cpf : dados.Cnpj;
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            dados.Cnpj = Util.ToReplaceCpfCnpj(dados.Cnpj);
            documento = Util.ToReplaceCpfCnpj(documento);

            // Tray's zero date and blank values both become "0001-01-01", so DateTime.Parse below
            // receives a parseable value. Any other malformed date still makes DateTime.Parse
            // throw.
            dados.BirthDate = dados.BirthDate == "0000-00-00" ? "0001-01-01" : dados.BirthDate;
            dados.BirthDate = string.IsNullOrWhiteSpace(dados.BirthDate) ? "0001-01-01" : dados.BirthDate;

            // The password is the Util.CreatePassword(8) result passed through Util.EncryptOne. A
            // Newsletter of "1" turns on all three consent flags together, and any other value
            // leaves all three false.
            var cliente =
                new MembroClientePostgreSql
                {
                    Senha = Util.EncryptOne(Util.CreatePassword(8)),
                    MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                    Nome = dados.Name,
                    PrimeiroNome = Util.GetFirstName(dados.Name),
                    Sobrenome = Util.GetAllLastName(dados.Name),
                    DataNascimento = DateTime.Parse(dados.BirthDate),
                    Ativo = true,
                    AceitoReceberEmail = dados.Newsletter == "1",
                    AceitoReceberSMS = dados.Newsletter == "1",
                    AceitoRegulamento = dados.Newsletter == "1",
                    Documento = documento,
                    Cnpj = Util.ToReplaceCpfCnpj(dados.Cnpj),
                    ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                    Sexo = sexo,
                    Email = dados.Email,
                    Cidade = dados.City,
                    Uf = dados.State,
                    Codigo = !string.IsNullOrWhiteSpace(dados.Id) ? new[] { dados.Id } : new string[] { },
                    Emails = !string.IsNullOrWhiteSpace(dados.Email) ? new[] { Util.ToLowerCase(dados.Email) } : new string[] { },
                    Celular = dados.Cellphone,
                };
            // The date is parsed again, and DataNascimento is overwritten only when the result
            // differs from DateTime's default, which the "0001-01-01" substitute equals.
            DateTime.TryParse(dados.BirthDate, out var data);

            if (data != default)
                cliente.DataNascimento = data;
            // Every call assigns a fresh Guid, so mapping the same payload twice gives two
            // different Ids.
            cliente.Id = Guid.NewGuid();

            return cliente;
        }
        /// <summary>
        /// Maps to the legacy MembroCliente model with the same rules. A blank Gender gives 0
        /// rather than 3, StoreId holds MembroPaiId as text, and Id is a Guid string.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var dados = clienteParceiroViewModel.Data as DataCustomerModels;
            var sexo = !string.IsNullOrWhiteSpace(dados.Gender) ? int.Parse(dados.Gender) : 0;

            var documento = !string.IsNullOrWhiteSpace(dados.Cpf) ? dados.Cpf : dados.Cnpj;
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            dados.Cnpj = Util.ToReplaceCpfCnpj(dados.Cnpj);
            documento = Util.ToReplaceCpfCnpj(documento);

            dados.BirthDate = dados.BirthDate == "0000-00-00" ? "0001-01-01" : dados.BirthDate;
            dados.BirthDate = string.IsNullOrWhiteSpace(dados.BirthDate) ? "0001-01-01" : dados.BirthDate;

            var cliente =
                new MembroCliente
                {
                    Password = Util.EncryptOne(Util.CreatePassword(8)),
                    StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                    Name = dados.Name,
                    Firstname = Util.GetFirstName(dados.Name),
                    Lastname = Util.GetAllLastName(dados.Name),
                    Birthdate = DateTime.Parse(dados.BirthDate),
                    Active = true,
                    IAgreeToReceiveEmail = dados.Newsletter == "1",
                    IAgreeToReceiveSms = dados.Newsletter == "1",
                    IAcceptRegulation = dados.Newsletter == "1",
                    Document = documento,
                    CnpjCompany = Util.ToReplaceCpfCnpj(dados.Cnpj),
                    AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                    Sex = sexo,
                    Email = dados.Email,
                    City = dados.City,
                    State = dados.State,
                    Code = !string.IsNullOrWhiteSpace(dados.Id) ? new[] { dados.Id } : new string[] { },
                    Emails = !string.IsNullOrWhiteSpace(dados.Email) ? new[] { Util.ToLowerCase(dados.Email) } : new string[] { },
                    Cellphone = dados.Cellphone
                };
            DateTime.TryParse(dados.BirthDate, out var data);

            if (data != default)
                cliente.Birthdate = data;
            cliente.Id = Guid.NewGuid().ToString();
            // Day and month are packed as ddMM, so a birthdate of 25 March gives "2503", stored as
            // 2503. The 0001-01-01 substitute gives 101, and a null birthdate gives 0.
            cliente.BirthdateDayMonth = cliente.Birthdate == null || !cliente.Birthdate.HasValue ? 0 : Convert.ToInt32(cliente.Birthdate.Value.ToString("ddMM"));

            return cliente;
        }
    }
}
