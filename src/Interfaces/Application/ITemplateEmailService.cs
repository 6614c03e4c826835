/*
 * Declares e-mail template management. Html and HtmlUsa are read-only strings, and the other
 * members send a test, list, fetch, add or reset templates from a TemplateEmailViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ITemplateEmailService
    {
        string Html { get;  }
        string HtmlUsa { get; }
        void EnviarEmailTeste(TemplateEmailViewModel obj);
        IEnumerable<TemplateEmailPostgreSql> Listar(TemplateEmailViewModel obj);
        TemplateEmailPostgreSql Obter(TemplateEmailViewModel obj);
        void Adicionar(TemplateEmailViewModel obj);
        /// <summary>
        /// Unlike Adicionar, the reset returns a TemplateEmailPostgreSql.
        /// </summary>
        TemplateEmailPostgreSql ResetarTemplate(TemplateEmailViewModel obj);
    }
}
