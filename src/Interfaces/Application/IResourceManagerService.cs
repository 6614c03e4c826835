/*
 * Resource lookup contract that returns either a language's whole key-to-text dictionary or one
 * key's text, each as a return value or through an out parameter.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IResourceManagerService : IBaseAppService
    {
        IDictionary<string, string> Get(string language);
        void Get(string language, out IDictionary<string, string> result);

        string Get(string language, string key);
        void Get(string language, string key, out string result);
    }
}
