using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Implementação de IuguService
    /// </summary>
    public class IuguService : IIuguService
    {
        /// <summary>
        /// Injeção de Plano
        /// </summary>
        private readonly PlanoService _planoService;

        /// <summary>
        /// Carregando via Construtor
        /// </summary>
        /// <param name="planoService"></param>
        public IuguService(PlanoService planoService)
        {
            _planoService = planoService;
        }

        /// <summary>
        /// Adicionar um novo Plano na Iugu
        /// </summary>
        public void AdicionarPlano(PlanoResponseModels plano)
        {
            // No validation happens here. The plan is handed to PlanoService.Adicionar exactly as
            // received.
            _planoService.Adicionar(plano);
        }
    }
}
