/*
 * Repository contract for receiving the localized texts for a given language.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IBaseLocalizersRepository
    {
        void SetLocalizers(string language, IDictionary<string, string> localizers);
    }
}
