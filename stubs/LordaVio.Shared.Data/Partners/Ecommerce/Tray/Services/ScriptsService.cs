// Stand-in for the client of Tray's API (no Tray server here): keeps the shop's external scripts in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Entities;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class ScriptsService
    {
        private const string Kind = "scripts";

        /// <summary>Puts the script on the shop's pages; returns its new id.</summary>
        public string ScriptAdd(ParameterModels parameter, AddScriptModels obj)
        {
            var script = new ExternalScript { Id = PartnerStore.NextId().ToString(), Source = obj.ExternalScript?.source };
            PartnerStore.Add(TrayShop.Platform, TrayShop.KnownKey(parameter), Kind, script);
            return script.Id;
        }

        /// <summary>Replaces the script's source; throws when the shop has no script with that id (Tray answers 404).</summary>
        public void ScriptUpdate(ParameterModels parameter, AddScriptModels obj, string id)
        {
            var key = TrayShop.KnownKey(parameter);
            var script = PartnerStore.List<ExternalScript>(TrayShop.Platform, key, Kind).FirstOrDefault(s => s.Id == id);
            if (script == null)
                throw new KeyNotFoundException("Tray: script " + id + " não encontrado.");

            script.Source = obj.ExternalScript?.source;
        }
    }
}
