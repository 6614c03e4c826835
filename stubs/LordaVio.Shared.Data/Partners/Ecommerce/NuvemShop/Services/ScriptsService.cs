// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): keeps the shop's scripts in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services
{
    public class ScriptsService
    {
        private const string Kind = "scripts";

        /// <summary>The shop's scripts that match the fields given in data (src, event, where).</summary>
        public List<ScriptsModels> ScriptAll(string storeId, string token, object data)
        {
            var filter = StandInJson.As<ScriptsModels>(data) ?? new ScriptsModels();
            return NuvemShopShop.List<ScriptsModels>(storeId, token, Kind)
                .Where(s => (filter.Src == null || s.Src == filter.Src)
                         && (filter.Event == null || s.Event == filter.Event)
                         && (filter.Where == null || s.Where == filter.Where))
                .ToList();
        }

        /// <summary>Puts the script (src, event, where given in data) on the shop's pages, under a new id.</summary>
        public ScriptsModels ScriptCreate(string storeId, string token, object data)
        {
            var key = NuvemShopShop.KnownKey(storeId, token);
            var script = new ScriptsModels();
            StandInJson.Apply(data, script);
            script.Id = PartnerStore.NextId();
            return PartnerStore.Add(NuvemShopShop.Platform, key, Kind, script);
        }

        /// <summary>Changes the fields given in data; throws when the shop has no script with that id (Nuvemshop answers 404).</summary>
        public ScriptsModels ScriptUpdate(string storeId, string token, string id, object data)
        {
            NuvemShopShop.KnownKey(storeId, token);
            var script = Find(storeId, token, id);
            if (script == null)
                throw new KeyNotFoundException("Nuvemshop: script " + id + " não encontrado.");

            var scriptId = script.Id;
            StandInJson.Apply(data, script);
            script.Id = scriptId;
            return script;
        }

        /// <summary>Takes the script off the shop's pages; returns it (null when there was none).</summary>
        public ScriptsModels ScriptDelete(string storeId, string token, string id)
        {
            var script = Find(storeId, token, id);
            PartnerStore.Remove<ScriptsModels>(NuvemShopShop.Platform, NuvemShopShop.KnownKey(storeId, token), Kind, s => s == script);
            return script;
        }

        private static ScriptsModels Find(string storeId, string token, string id)
        {
            return NuvemShopShop.List<ScriptsModels>(storeId, token, Kind).FirstOrDefault(s => s.Id.ToString() == id);
        }
    }
}
