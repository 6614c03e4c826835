using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IRegrasRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        void Adicionar(RegrasPostgreSql regrasPostgreSql);
        RegrasPostgreSql Obter(RegrasPostgreSql obj);
    }
}
