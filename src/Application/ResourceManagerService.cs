/*
 * Makes the base service's localized-text lookups public, and adds overloads that return the value
 * directly instead of through an out parameter: either one string by language and key, or the
 * whole dictionary for a language.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class ResourceManagerService : BaseService, IResourceManagerService
    {
        public override void Get(string language, string key, out string result) => base.Get(language, key, out result);

        public string Get(string language, string key)
        {
            base.Get(language, key, out string result);
            return result;
        }

        public IDictionary<string, string> Get(string language)
        {
            base.Get(language, out IDictionary<string, string> result);
            return result;
        }

        public override void Get(string language, out IDictionary<string, string> result) => base.Get(language, out result);
    }
}
