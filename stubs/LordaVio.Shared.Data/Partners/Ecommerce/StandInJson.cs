// Stand-in helper shared by the shop-platform stand-ins (no platform server here): reads the loose request bodies the callers pass.
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce
{
    internal static class StandInJson
    {
        /// <summary>The request body as T: itself when it already is one, otherwise read from its JSON form, as the platform's API reads it.</summary>
        public static T As<T>(object body) where T : class
        {
            return body as T ?? JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(body));
        }

        /// <summary>Writes the fields present in the request body onto a stored record (a partial update).</summary>
        public static void Apply(object body, object record)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(body), record);
        }
    }
}
