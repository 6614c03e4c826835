/*
 * Contract for TemplateEmailPostgreSql templates: list, get and add, each by sample entity.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ITemplateEmailRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        IEnumerable<TemplateEmailPostgreSql> Listar(TemplateEmailPostgreSql obj);
        TemplateEmailPostgreSql Obter(TemplateEmailPostgreSql obj);
        void Adicionar(TemplateEmailPostgreSql obj);
    }
}
