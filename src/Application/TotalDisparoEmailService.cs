/*
 * Passes TotalDisparoEmail records straight to the PostgreSQL repository's Adicionar, with no
 * validation or transformation in between.
 */
namespace LordaVio.Shared.Domain.Application
{
    public class TotalDisparoEmailService : Interfaces.Application.ITotalDisparoEmailService
    {
        private readonly Interfaces.Repositories.PostgreSql.ITotalDisparoEmailRepository _totalDisparoEmailRepository;

        public TotalDisparoEmailService(Interfaces.Repositories.PostgreSql.ITotalDisparoEmailRepository totalDisparoEmailRepository)
        {
            _totalDisparoEmailRepository = totalDisparoEmailRepository;
        }

        /// <summary>
        /// The request reaches the repository exactly as received, and nothing here checks it for
        /// null.
        /// </summary>
        public void Adicionar(Entities.PostgreSql.TotalDisparoEmail request)
        {
            _totalDisparoEmailRepository.Adicionar(request);
        }
    }
}
