/*
 * Connects the loyalty program to a Loja Integrada shop through ILojaIntegradaService, with every
 * platform call authenticated by the integration's ApiKey. It does three jobs: it creates referral
 * coupons, it publishes the loyalty widget as an HTML block, and it maps a platform customer into
 * one of two member entities. Publishing the widget starts by reading the stored LojaScript record
 * for the store and this partner. With no record it creates a new block; with a record it updates
 * the block, and it creates a new one if the update throws. The resulting block id is then saved
 * back, so the next call takes the update path. Credits are accepted and ignored.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Globalization;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class LojaIntegradaService : BaseParceiroService, IParceiroService
    {
        private readonly ILojaScriptService _lojaScriptService;
        private readonly IRegrasService _regrasService;
        /// <summary>
        /// Platform client for the shop. Each call receives obj.Integration.ApiKey, so the
        /// integration must carry a key before any method here runs.
        /// </summary>
        private readonly ILojaIntegradaService _lojaIntegradaService;

        public LojaIntegradaService(ILojaIntegradaService lojaIntegradaService,
                                    IRegrasService regrasService,
                                    ILojaScriptService lojaScriptService)
        {
            _lojaScriptService = lojaScriptService;
            _regrasService = regrasService;
            _lojaIntegradaService = lojaIntegradaService;
        }

        /// <summary>
        /// Partner id for Loja Integrada. It scopes the LojaScript lookup and save to this
        /// platform, and it is passed to _script, so two platforms on one store keep separate
        /// script records.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroLojaIntegradaId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
            // The coupon is active, not cumulative, limited to 99999 uses overall and one per
            // customer. TipoCupom 0 maps to "fixo" and any other value maps to "porcentagem". The
            // value is formatted with the invariant culture, so 12.50m is sent as "12.50" and
            // never as "12,50", even on a pt-BR server.
            var cupomIntegrado = new CupomAddModels
            {
                codigo = obj.Coupon,
                aplicar_no_total = false,
                descricao = obj.Description,
                ativo = true,
                cumulativo = false,
                quantidade = 99999,
                quantidade_por_cliente = 1,
                tipo = obj.Store.Resultado.TipoCupom == 0 ? "fixo" : "porcentagem",
                quantidade_usada = 0,
                valor = obj.Store.Resultado.ValorCupom.ToString(CultureInfo.InvariantCulture)
            };
            // The platform's answer is not read, so nothing here confirms the coupon exists or
            // records an id for it.
            _lojaIntegradaService.CupomAdicionar(obj.Integration.ApiKey, cupomIntegrado);
        }

        /// <summary>
        /// Publishes or refreshes the loyalty widget and records which HTML block holds it. Turning
        /// the widget off replaces the block's content instead of deleting it, so the same block id
        /// survives an off/on cycle.
        /// </summary>
        public override void Adicionar(ScriptParceiroViewModel obj)
        {
            // A null result means this store has never had a script saved for this partner, and
            // that choice drives the create-or-update branches below.
            var lojaScript = _lojaScriptService.Obter(new LojaScriptViewModel { StoreId = obj.StoreId, PartnerId = Parceiro });
            // Rules are read for the Admin app. When none exist, an empty rules chain with a
            // default Config stands in, so Plano can be read without null checks and then holds
            // its default value.
            var regras = _regrasService.Obter(new RegraViewModel { StoreId = obj.StoreId, App = SettingsEnum.App.Admin }) ?? new RegrasPostgreSql { Regras = new RegrasFidelidadePostgreSql { Config = new RegrasConfigFidelidadePostgreSql() } };

            // Active builds the widget from store, partner and plan through the base class's
            // _script. Inactive uses JsEmptyScript, so the published block stays in place but no
            // longer loads the widget.
            var scriptHtml = obj.Active ? _script(obj.StoreId, Parceiro, regras.Regras.Config.Plano) : JsEmptyScript;

            // The stored id is reused only on the update path; the create path overwrites this
            // empty string with the new block's id.
            var idScript = lojaScript != null ? lojaScript.ScriptId : "";

            // First publication: the block goes in the footer ("rodape") on every page ("todas"),
            // described with the program's name so it can be recognised in the shop admin.
            if (lojaScript == null)
            {
                var htmlPublicado = new HtmlAddModels
                {
                    conteudo = scriptHtml,
                    descricao = "LordaVio - Fidelidade",
                    local_publicacao = "rodape",
                    tipo = "html",
                    pagina_publicacao = "todas"
                };
                // The platform returns a resource URI rather than a bare id, so the id is the URI
                // with the "/api/v1/codigo_html/" prefix removed, for example
                // "/api/v1/codigo_html/123" becomes "123". A response without resource_uri throws
                // here, before anything is saved.
                idScript = _lojaIntegradaService.HtmlAdicionar(obj.Integration.ApiKey, htmlPublicado).resource_uri.Replace("/api/v1/codigo_html/", "");
            }

            // Exclusive with the branch above, since both test the same lookup result taken before
            // either ran.
            if (lojaScript != null)
            {
                // Only content and type are sent on update, so the block keeps its original
                // description, placement and pages.
                try
                {
                    var htmlAtualizado = new HtmlUpdateModels
                    {
                        conteudo = scriptHtml,
                        tipo = "html",
                    };
                    _lojaIntegradaService.HtmlAtualizar(obj.Integration.ApiKey, htmlAtualizado, idScript);
                }
                catch (Exception)
                {
                    // Any failure to update, for example a block the merchant removed on the
                    // platform, is answered by publishing a fresh footer block. Its id replaces
                    // the stored one, so later calls update the new block.
                    var htmlPublicado = new HtmlAddModels
                    {
                        conteudo = scriptHtml,
                        descricao = "LordaVio - Fidelidade",
                        local_publicacao = "rodape",
                        tipo = "html",
                        pagina_publicacao = "todas"
                    };
                    idScript = _lojaIntegradaService.HtmlAdicionar(obj.Integration.ApiKey, htmlPublicado).resource_uri.Replace("/api/v1/codigo_html/", "");
                }
            }
            // Saved on every path with the final id and the exact content just published.
            // AccountManager is the store id as text, not a user name.
            _lojaScriptService.Adicionar(new LojaScriptViewModel
            {
                StoreId = obj.StoreId,
                PartnerId = Parceiro,
                AccountManager = obj.StoreId.ToString(),
                Active = obj.Active,
                ScriptId = idScript,
                Script = scriptHtml,
                UserAgent = obj.UserAgent
            });
        }

        /// <summary>
        /// Credits are not pushed to Loja Integrada; the call returns without doing anything.
        /// </summary>
        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {
            //nada
        }

        /// <summary>
        /// Maps a Loja Integrada customer into a MembroClientePostgreSql and returns it without
        /// storing it. Data must be an ObjectClienteModels; with any other type the `as` cast
        /// yields null and the first property read throws NullReferenceException.
        /// </summary>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var customer = clienteParceiroViewModel.Data as ObjectClienteModels;

            var name = customer.Nome ?? "";

            // The sex code is compared after Util.ToLowerCase: "f" gives Feminino, "m" gives
            // Masculino, and blank or any other value stays Indefinido.
            var sex = SettingsEnum.Sexo.Indefinido;//Unknowkn
            if (!string.IsNullOrWhiteSpace(customer.Sexo) && Util.ToLowerCase(customer.Sexo) == "f")
            {
                sex = SettingsEnum.Sexo.Feminino;
            }

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && Util.ToLowerCase(customer.Sexo) == "m")
            {
                sex = SettingsEnum.Sexo.Masculino;
            }

            // The CPF wins when present; the CNPJ is used only when the CPF is blank. When both
            // are blank the method throws before the entity is built.
            var cpfCnpj = !string.IsNullOrWhiteSpace(customer.Cpf) ? customer.Cpf : customer.Cnpj;
            if (string.IsNullOrWhiteSpace(cpfCnpj)) { throw new Exception("Informe o CPF/CNPJ."); }
            // The password is an 8-character value from CreatePassword, stored only in its
            // EncryptOne form. Emails is filled from the raw customer email, so it stays empty
            // when the customer has none, even though Email gets a placeholder further down.
            var membroCliente = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Nome = name,
                PrimeiroNome = Util.GetFirstName(customer.Nome),
                Sobrenome = Util.GetAllLastName(customer.Nome),
                Documento = Util.ToReplaceCpfCnpj(cpfCnpj),
                Cnpj = Util.ToReplaceCpfCnpj(customer.Cnpj),
                RazaoSocial = !string.IsNullOrWhiteSpace(customer.RazaoSocial) ? customer.RazaoSocial : null,
                Celular = null,
                Telefone = null,
                Sexo = sex,
                Email = Util.ToLowerCase(customer.Email),
                Codigo = !string.IsNullOrWhiteSpace(customer.Id.ToString()) ? new[] { customer.Id.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new[] { Util.ToLowerCase(customer.Email) } : new string[] { },
                Ativo = true,
                DataNascimento = null,
            };
            // The birth date is set only when Util.IsDate accepts the string, as with
            // "17/05/1990"; unparseable text leaves it null instead of failing the import.
            if (!string.IsNullOrWhiteSpace(customer.DataNascimento) && Util.IsDate(customer.DataNascimento.ToString()))
            {
                membroCliente.DataNascimento = Util.ToDate(customer.DataNascimento.ToString());
            }

            // This check runs after the entity is built, so a missing store is reported even when
            // every customer field is valid.
            if (membroCliente.MembroPaiId == default(Guid)) { throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte."); }

            if (string.IsNullOrWhiteSpace(membroCliente.Email))
            {
                membroCliente.Email = "cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(membroCliente.ResponsavelCadastro)) { throw new Exception("Informe o responsável pelo cadastro"); }
            if (string.IsNullOrWhiteSpace(membroCliente.Documento)) { throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ)."); }
            // A blank full name falls back to first plus last name. If that join is only
            // whitespace, the next line rejects the customer.
            if (string.IsNullOrWhiteSpace(membroCliente.Nome)) { membroCliente.Nome = $"{membroCliente.PrimeiroNome} {membroCliente.Sobrenome}"; }
            if (string.IsNullOrWhiteSpace(membroCliente.Nome)) { throw new Exception("Informe seu nome"); }

            // The document, CNPJ and email are normalized once more so the returned values are in
            // final form whatever path filled them.
            membroCliente.Documento = Util.ToReplaceCpfCnpj(membroCliente.Documento);
            membroCliente.Cnpj = Util.ToReplaceCpfCnpj(membroCliente.Cnpj);
            membroCliente.Email = Util.ToLowerCase(membroCliente.Email);
            // A fresh id is issued on every call, so importing the same customer twice yields two
            // entities with different ids.
            membroCliente.Id = Guid.NewGuid();

            return membroCliente;
        }

        /// <summary>
        /// Same rules and error messages as Adicionar, but it fills the MembroCliente shape:
        /// StoreId is text, Sex is an int and the password is kept as generated, not encrypted. It
        /// also fills BirthdateDayMonth.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var customer = clienteParceiroViewModel.Data as ObjectClienteModels;

            var name = customer.Nome ?? "";

            var sex = SettingsEnum.Sexo.Indefinido;//Unknowkn
            if (!string.IsNullOrWhiteSpace(customer.Sexo) && Util.ToLowerCase(customer.Sexo) == "f")
            {
                sex = SettingsEnum.Sexo.Feminino;
            }

            if (!string.IsNullOrWhiteSpace(customer.Sexo) && Util.ToLowerCase(customer.Sexo) == "m")
            {
                sex = SettingsEnum.Sexo.Masculino;
            }

            var cpfCnpj = !string.IsNullOrWhiteSpace(customer.Cpf) ? customer.Cpf : customer.Cnpj;
            if (string.IsNullOrWhiteSpace(cpfCnpj)) { throw new Exception("Informe o CPF/CNPJ."); }
            var membroCliente = new MembroCliente
            {
                Password = Util.CreatePassword(8),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Name = name,
                Firstname = Util.GetFirstName(customer.Nome),
                Lastname = Util.GetAllLastName(customer.Nome),
                Document = Util.ToReplaceCpfCnpj(cpfCnpj),
                CnpjCompany = Util.ToReplaceCpfCnpj(customer.Cnpj),
                CompanyName = !string.IsNullOrWhiteSpace(customer.RazaoSocial) ? customer.RazaoSocial : null,
                Cellphone = null,
                Telephone = null,
                Sex = (int)sex,
                Email = Util.ToLowerCase(customer.Email),
                Code = !string.IsNullOrWhiteSpace(customer.Id.ToString()) ? new[] { customer.Id.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new[] { Util.ToLowerCase(customer.Email) } : new string[] { },
                Active = true,
                Birthdate = null,
            };
            if (!string.IsNullOrWhiteSpace(customer.DataNascimento) && Util.IsDate(customer.DataNascimento.ToString()))
            {
                membroCliente.Birthdate = Util.ToDate(customer.DataNascimento.ToString());
            }

            // Checks the view model's MembroPaiId directly, because StoreId on the entity is
            // already text.
            if (clienteParceiroViewModel.MembroPaiId == default) { throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte."); }

            if (string.IsNullOrWhiteSpace(membroCliente.Email))
            {
                membroCliente.Email = "cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(membroCliente.AccountManager)) { throw new Exception("Informe o responsável pelo cadastro"); }
            if (string.IsNullOrWhiteSpace(membroCliente.Document)) { throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ)."); }
            if (string.IsNullOrWhiteSpace(membroCliente.Name)) { membroCliente.Name = $"{membroCliente.Firstname} {membroCliente.Lastname}"; }
            if (string.IsNullOrWhiteSpace(membroCliente.Name)) { throw new Exception("Informe seu nome"); }

            membroCliente.Document = Util.ToReplaceCpfCnpj(membroCliente.Document);
            membroCliente.CnpjCompany = Util.ToReplaceCpfCnpj(membroCliente.CnpjCompany);
            membroCliente.Email = Util.ToLowerCase(membroCliente.Email);
            membroCliente.Id = Guid.NewGuid().ToString();
            // BirthdateDayMonth is the day and month formatted "ddMM" and read as an integer.
            // 17/05/1990 gives "1705", which becomes 1705; 3 January gives "0301", which becomes
            // 301; no birth date gives 0.
            membroCliente.BirthdateDayMonth = membroCliente.Birthdate == null || !membroCliente.Birthdate.HasValue ? 0 : Convert.ToInt32(membroCliente.Birthdate.Value.ToString("ddMM"));

            return membroCliente;
        }
    }
}
