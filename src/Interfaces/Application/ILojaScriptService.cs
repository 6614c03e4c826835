using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    /// <summary>
    /// Obter returns the entity, while Adicionar takes the view model.
    /// </summary>
    public interface ILojaScriptService
    {
        LojaScriptPostgreSql Obter(LojaScriptViewModel obj);
        void Adicionar(LojaScriptViewModel obj);
    }
}
