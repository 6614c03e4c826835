/*
 * Registers VTEX referral coupons and maps VTEX customer payloads into this platform's customer
 * entities. Adicionar(CupomParceiroViewModel) builds API credentials from the integration fields
 * and derives a campaign key from the coupon type and store. It looks up a stored promotion for
 * that key and store, registering one on VTEX and saving it locally only when none exists, then
 * registers the coupon against that campaign. The two customer overloads build and validate a new
 * customer object without persisting it, one for the PostgreSql entity and one for the older
 * MembroCliente entity.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class VtexService : BaseParceiroService, IParceiroService
    {
        private readonly ClienteService _clienteService;
        private readonly IVtexParceiroService _vtexParceiroService;
        private readonly PedidoService _pedidoService;
        private readonly CupomService _cupomService;
        private readonly IPromocaoVtexService _promocaoVtexService;

        public VtexService(ClienteService clienteService
            , IVtexParceiroService vtexParceiroService
            , IPromocaoVtexService promocaoVtexService
            , PedidoService pedidoService
            , CupomService cupomService)
        {
            _clienteService = clienteService;
            _pedidoService = pedidoService;
            _cupomService = cupomService;
            _vtexParceiroService = vtexParceiroService;
            _promocaoVtexService = promocaoVtexService;
        }

        /// <summary>
        /// Exposes the VTEX partner-group identifier read from Settings.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroVtexId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // VTEX credentials come from the integration record: the partner subdomain becomes the
            // account name, ApiKey the app key and ChaveSeguranca the app token.
            var config = new ConfiguracaoModel
            {
                AccountName = obj.Integration.SubdominioParceiro,
                AppKey = obj.Integration.ApiKey,
                AppToken = obj.Integration.ChaveSeguranca
            };
            // The document is normalized before it is used as the promotion's registering and
            // altering responsible and in error messages.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);
            // Only TipoCupom 0 is labelled fixed; every other value is labelled percent in the
            // campaign key.
            var type = obj.Store.Resultado.TipoCupom == 0 ? "fixed" : "percent";
            // The campaign key has the form ind-fid-cli-{type}-{StoreId}, so type 1 for store abc
            // gives "ind-fid-cli-percent-abc". One promotion per store and type therefore serves
            // every coupon of that store.
            var parametros = new PromocaoAddModels
            {
                UtmSource = obj.Coupon,
                Name = obj.Language != null ? RManagerLang.IndicarAmigo(obj.Language) : null,
                Description = obj.Language != null ? RManagerLang.IndicarAmigoGanhe(obj.Language) : null,
                MaxUsagePerClient = 999999,
                MultipleUsePerClient = false,
                UtmCampaign = $"ind-fid-cli-{type}-{obj.StoreId}",
            };
            // The coupon code first placed in UtmSource is overwritten, so the promotion's source
            // and campaign are the same key and the coupon code travels only in the coupon
            // request.
            parametros.UtmSource = parametros.UtmCampaign;

            // TipoCupom 0 sends a nominal discount and 1 a percentage; any other value sends no
            // discount value.
            if (obj.Store.Resultado.TipoCupom == 0)
                parametros.NominalDiscountValue = obj.Store.Resultado.ValorCupom;
            else if (obj.Store.Resultado.TipoCupom == 1)
            {
                var value = obj.Store.Resultado.ValorCupom.ToString();
                // The fractional part is dropped by splitting on whichever separator the current
                // culture printed, so 12.75 prints as "12,75" or "12.75" and both become 12.
                value = value.Contains(",") ? value.Split(',')[0] : value.Contains(".") ? value.Split('.')[0] : value;
                parametros.PercentualDiscountValue = decimal.Parse(value);
            }

            // A promotion is looked up by campaign key and store, so repeated referrals reuse the
            // stored promotion instead of registering it on VTEX again.
            var promocao = _promocaoVtexService.ObterPorPromocao(new PromocaoVtexPostgreSql { PromocaoId = parametros.UtmCampaign, MembroPaiId = obj.StoreId });

            if (promocao == null)
            {
                var retorno = _vtexParceiroService.CadastrarPromocao(config, parametros);

                // A null response, a blank calculator configuration id or any non-null Errors
                // counts as failure. The message is localized only when Language is set, otherwise
                // it is null.
                if (retorno == null || string.IsNullOrWhiteSpace(retorno.IdCalculatorConfiguration) || retorno.Errors != null)
                    throw new Exception(obj.Language != null ? RManagerLang.ErroPromocao(obj.Language, null, obj.Document) : null);

                // PremioId keeps the VTEX calculator configuration id converted with Util.ToGuid.
                // Valor keeps the coupon value before truncation.
                promocao = new PromocaoVtexPostgreSql
                {
                    MembroPaiId = obj.StoreId,
                    PremioId = Util.ToGuid(retorno.IdCalculatorConfiguration ),
                    PromocaoId = parametros.UtmCampaign,
                    Valor = obj.Store.Resultado.ValorCupom,
                    ResponsavelCadastro = obj.Document,
                    Ativo = true,
                    Id = Guid.NewGuid(),
                    ResponsavelAlteracao = obj.Document
                };

                // The promotion is stored before the coupon call, so if coupon registration fails
                // the promotion remains and a later call reuses it.
                _promocaoVtexService.Adicionar(promocao);
            }

            // The coupon is tied to the promotion by setting both utm fields to the stored
            // PromocaoId.
            var cupom = new CupomAddModels
            {
                CouponCode = obj.Coupon,
                UtmSource = promocao.PromocaoId,
                UtmCampaign = promocao.PromocaoId
            };
            var retorno2 = _vtexParceiroService.CadastrarCupom(config, cupom);

            // Failure is detected the same way as for the promotion: null response, blank
            // CouponCode or any non-null Errors.
            if (retorno2 == null || string.IsNullOrWhiteSpace(retorno2.CouponCode) || retorno2.Errors != null)
                throw new Exception(obj.Language != null ? RManagerLang.ErroCupomIndicacao(obj.Language, null, obj.Document) : null);
        }

        /// <summary>
        /// Builds a new PostgreSql customer from VTEX data; Data must hold a DataClienteModels. The
        /// order of checks below decides which error the caller sees first.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var dados = clienteParceiroViewModel.Data as DataClienteModels;
            // Holds first and last name joined by a space, so with both missing it is " ", which
            // the later name checks treat as blank.
            var primeiroNome = dados.firstName + " " + dados.lastName;

            var sexo = SettingsEnum.Sexo.NaoInformado;

            // Gender is compared after lowercasing: "F" gives Feminino, "M" gives Masculino, and
            // any other value leaves NaoInformado.
            if (!string.IsNullOrWhiteSpace(dados.gender) && Util.ToLowerCase(dados.gender) == "f") sexo = SettingsEnum.Sexo.Feminino;
            if (!string.IsNullOrWhiteSpace(dados.gender) && Util.ToLowerCase(dados.gender) == "m") sexo = SettingsEnum.Sexo.Masculino;

            // The personal document takes precedence, and the corporate document is used only when
            // it is blank.
            var documento = !string.IsNullOrWhiteSpace(dados.document) ? dados.document : dados.corporateDocument;
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            // The password is a random 8-character string, encrypted. Codigo holds userId and id
            // only when userId is present, otherwise it is empty.
            var cliente =
                new MembroClientePostgreSql
                {
                    Senha = Util.EncryptOne(Util.CreatePassword(8)),
                    MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                    ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                    Nome = primeiroNome,
                    PrimeiroNome = dados.firstName,
                    Sobrenome = dados.lastName,
                    Documento = Util.ToReplaceCpfCnpj(documento),
                    Cnpj = Util.ToReplaceCpfCnpj(dados.corporateDocument),
                    RazaoSocial = !string.IsNullOrWhiteSpace(dados.corporateName) ? dados.corporateName : null,
                    Celular = !string.IsNullOrWhiteSpace(dados.phone) ? dados.phone : "",
                    Telefone = !string.IsNullOrWhiteSpace(dados.homePhone) ? dados.homePhone : "",
                    Sexo = sexo,
                    Email = Util.ToLowerCase(dados.email),
                    Codigo = !string.IsNullOrWhiteSpace(dados.userId) ? new[] { dados.userId, dados.id } : new string[] { },
                    Emails = !string.IsNullOrWhiteSpace(dados.email) ? new[] { Util.ToLowerCase(dados.email) } : new string[] { },
                    Ativo = true,
                    DataNascimento = null
                };

            // The birth date is set only when its string form passes Util.IsDate; otherwise it
            // stays null.
            if (Util.IsDate(dados.birthDate.ToString()))
                cliente.DataNascimento = Util.ToDate(dados.birthDate.ToString());

            // An empty store Guid is rejected. A missing email is replaced with the fixed
            // placeholder address rather than rejected.
            if (cliente.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            if (string.IsNullOrWhiteSpace(cliente.Email))
                cliente.Email = "cpf@cpf.com";
            if (string.IsNullOrWhiteSpace(cliente.ResponsavelCadastro))
                throw new Exception("Informe o responsável pelo cadastro");
            if (string.IsNullOrWhiteSpace(cliente.Documento))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            // Rebuilding the name from its parts cannot fix the blank case: empty first and last
            // names give " " again, so the next check throws.
            if (string.IsNullOrWhiteSpace(cliente.Nome))
                cliente.Nome = cliente.PrimeiroNome + " " + cliente.Sobrenome;
            if (string.IsNullOrWhiteSpace(cliente.Nome))
                throw new Exception("Informe seu nome");

            // Document, CNPJ and email are normalized again and a new Guid Id is assigned only
            // after all checks pass.
            cliente.Documento = Util.ToReplaceCpfCnpj(cliente.Documento);
            cliente.Cnpj = Util.ToReplaceCpfCnpj(cliente.Cnpj);
            cliente.Email = Util.ToLowerCase(cliente.Email);
            cliente.Id = Guid.NewGuid();

            return cliente;
        }
        /// <summary>
        /// Applies the same rules to the older MembroCliente entity, with a plain unencrypted
        /// password, string ids, Sex as an int and an extra day-month birthday field.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var dados = clienteParceiroViewModel.Data as DataClienteModels;
            var primeiroNome = dados.firstName + " " + dados.lastName;

            var sexo = SettingsEnum.Sexo.NaoInformado;

            if (!string.IsNullOrWhiteSpace(dados.gender) && Util.ToLowerCase(dados.gender) == "f") sexo = SettingsEnum.Sexo.Feminino;
            if (!string.IsNullOrWhiteSpace(dados.gender) && Util.ToLowerCase(dados.gender) == "m") sexo = SettingsEnum.Sexo.Masculino;

            var documento = !string.IsNullOrWhiteSpace(dados.document) ? dados.document : dados.corporateDocument;
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Informe o CPF/CNPJ.");

            var cliente =
                new MembroCliente
                {
                    Password = Util.CreatePassword(8),
                    StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                    AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                    Name = primeiroNome,
                    Firstname = dados.firstName,
                    Lastname = dados.lastName,
                    Document = Util.ToReplaceCpfCnpj(documento),
                    CnpjCompany = Util.ToReplaceCpfCnpj(dados.corporateDocument),
                    CompanyName = !string.IsNullOrWhiteSpace(dados.corporateName) ? dados.corporateName : null,
                    Cellphone = !string.IsNullOrWhiteSpace(dados.phone) ? dados.phone : "",
                    Telephone = !string.IsNullOrWhiteSpace(dados.homePhone) ? dados.homePhone : "",
                    Sex = (int)sexo,
                    Email = Util.ToLowerCase(dados.email),
                    Code = !string.IsNullOrWhiteSpace(dados.userId) ? new[] { dados.userId, dados.id } : new string[] { },
                    Emails = !string.IsNullOrWhiteSpace(dados.email) ? new[] { Util.ToLowerCase(dados.email) } : new string[] { },
                    Active = true,
                    Birthdate = null
                };

            if (Util.IsDate(dados.birthDate.ToString()))
                cliente.Birthdate = Util.ToDate(dados.birthDate.ToString());

            // The store id is checked on the view model because StoreId here is already a string.
            if (clienteParceiroViewModel.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            if (string.IsNullOrWhiteSpace(cliente.Email))
                cliente.Email = "cpf@cpf.com";
            if (string.IsNullOrWhiteSpace(cliente.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");
            if (string.IsNullOrWhiteSpace(cliente.Document))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            if (string.IsNullOrWhiteSpace(cliente.Name))
                cliente.Name = cliente.Firstname + " " + cliente.Lastname;
            if (string.IsNullOrWhiteSpace(cliente.Name))
                throw new Exception("Informe seu nome");

            cliente.Document = Util.ToReplaceCpfCnpj(cliente.Document);
            cliente.CnpjCompany = Util.ToReplaceCpfCnpj(cliente.CnpjCompany);
            cliente.Email = Util.ToLowerCase(cliente.Email);
            cliente.Id = Guid.NewGuid().ToString();

            // BirthdateDayMonth packs day then month into an int, so 2 March gives "0203", which
            // becomes 203. No birth date gives 0.
            cliente.BirthdateDayMonth = cliente.Birthdate == null || !cliente.Birthdate.HasValue ? 0 : Convert.ToInt32(cliente.Birthdate.Value.ToString("ddMM"));


            return cliente;
        }

    }
}
