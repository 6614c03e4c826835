/*
 * Base contract for application services that load localized texts for a language.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IBaseAppService
    {
        void SetLocalizers(string language);
    }
}
