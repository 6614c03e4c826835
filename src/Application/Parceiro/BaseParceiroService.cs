/*
 * Builds the HTML script tags and bare URLs that load a per-store, per-partner loyalty widget SDK
 * from the CDN base read from the url_cdn environment variable, and gives partner services default
 * Adicionar overloads to override. The three builders share one pattern: start from the full
 * sdk.js path, replace a blank plan with plano_default, and switch to sdk-basic.js when the plan
 * is basic-1, basic-2 or basic-3. The store id (membroPaiId) and partner id appear raw in the path
 * and Base64-encoded in the data-token and data-partner attributes.
 */
using System;
using System.Reflection;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class BaseParceiroService : BaseCalculoMotorDePontoService
    {
        /// <summary>
        /// Name of the assembly whose code reads this property, with dots turned into spaces and
        /// lower-cased, so an assembly named A.B.Api yields "a b api".
        /// </summary>
        protected static string NomeProjeto => Assembly.GetCallingAssembly().GetName().Name.Replace(".", " ").ToLower();
        /// <summary>
        /// Returns a complete script tag; the ver query is the current DateTime.Now tick count, so
        /// every generated tag carries a different version string.
        /// </summary>
        protected string _script(Guid membroPaiId, Guid parceiroId, string plano)
        { 
            var script = $"<script src='{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk.js?ver={DateTime.Now.Ticks}' data-widget-host='https://widget.loyalty.example' async defer type='text/javascript' charset='utf-8' data-partner='{Util.ToBase64(parceiroId.ToString())}' data-token='{Util.ToBase64(membroPaiId.ToString())}' id='jswidgettradeidsdk'></script>";
            // A blank plan falls back to plano_default, so that variable must be set; otherwise
            // the Equals calls below run on null.
            plano = string.IsNullOrWhiteSpace(plano) ? RManager.GetEnvironmentVariable("plano_default") : plano;
            // The match is exact and case-sensitive: "Basic-1" or "basic-4" keep the full sdk.js.
            if (plano.Equals("basic-1") || plano.Equals("basic-2") || plano.Equals("basic-3"))
            {
                script = $"<script src='{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk-basic.js?ver={DateTime.Now.Ticks}' data-widget-host='https://widget.loyalty.example' async defer type='text/javascript' charset='utf-8' data-partner='{Util.ToBase64(parceiroId.ToString())}' data-token='{Util.ToBase64(membroPaiId.ToString())}' id='jswidgettradeidsdk'></script>";
            }
            return script;
        }
        /// <summary>
        /// Same tag and plan rule as _script, plus the data-partner-type='active' attribute.
        /// </summary>
        protected string _scriptDooca(Guid membroPaiId, Guid parceiroId, string plano)
        {
            var script = $"<script src='{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk.js?ver={DateTime.Now.Ticks}' data-partner-type='active' data-widget-host='https://widget.loyalty.example' async defer type='text/javascript' charset='utf-8' data-partner='{Util.ToBase64(parceiroId.ToString())}' data-token='{Util.ToBase64(membroPaiId.ToString())}' id='jswidgettradeidsdk'></script>";
            plano = string.IsNullOrWhiteSpace(plano) ? RManager.GetEnvironmentVariable("plano_default") : plano;
            if (plano.Equals("basic-1") || plano.Equals("basic-2") || plano.Equals("basic-3"))
            {
                script = $"<script src='{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk-basic.js?ver={DateTime.Now.Ticks}' data-partner-type='active' data-widget-host='https://widget.loyalty.example' async defer type='text/javascript' charset='utf-8' data-partner='{Util.ToBase64(parceiroId.ToString())}' data-token='{Util.ToBase64(membroPaiId.ToString())}' id='jswidgettradeidsdk'></script>";
            }
            return script;
        }
        /// <summary>
        /// Returns only the src URL, with no tag or data attributes, chosen by the same plan rule.
        /// </summary>
        protected string _scriptLink(Guid membroPaiId, Guid parceiroId, string plano)
        {
            var script = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk.js?ver={DateTime.Now.Ticks}";
            plano = string.IsNullOrWhiteSpace(plano) ? RManager.GetEnvironmentVariable("plano_default") : plano;
            if (plano.Equals("basic-1") || plano.Equals("basic-2") || plano.Equals("basic-3"))
            {
                script = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/{membroPaiId}/{parceiroId}/fidelidade/v2/js/sdk-basic.js?ver={DateTime.Now.Ticks}";
            }
            return script;
        }
        /// <summary>
        /// Static fields are built once, when the class is first used, so a later change to url_cdn
        /// is not seen; this URL has no store or partner ids and no ver query.
        /// </summary>
        protected static string JsEmpty = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/fidelidade/js/sdk-empty.js";
        /// <summary>
        /// Uses the same element id as the per-partner tags above.
        /// </summary>
        protected static string JsEmptyScript = $"<script src='{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/fidelidade/js/sdk-empty.js' id='jswidgettradeidsdk'></script>";

        /// <summary>
        /// The two customer-mapping defaults throw NotSupportedException unless overridden, while
        /// the coupon, script and credit overloads silently do nothing.
        /// </summary>
        public virtual MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel) { throw new NotSupportedException(); }
        public virtual MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel) { throw new NotSupportedException(); }
        public virtual void Adicionar(CupomParceiroViewModel cupomParceiroViewModel) { }
        public virtual void Adicionar(ScriptParceiroViewModel scriptParceiroViewModel) { }
        public virtual void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel) { }
    }
}
