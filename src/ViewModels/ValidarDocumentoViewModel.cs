/*
 * Pairs a document string with the integration it is checked against.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ValidarDocumentoViewModel
    {
        public string Documento { get; set; }
        public IntegracaoPostgreSql Integracao { get; set; }
    }
}
