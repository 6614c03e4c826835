/*
 * A worker exposed under the key "replicar-loja" that takes the rules, quiz, referral and my-apps
 * services through its constructor and keeps them in read-only fields.
 */
using LordaVio.Shared.Domain.Interfaces.Application;

namespace LordaVio.Shared.Domain.Application.Outros
{
    public class ReplicarLojaWorkerService : IOutrosWorkerService
    {
        private readonly IRegrasService _regrasService;
        private readonly ILojaQuizService _lojaQuizService;
        private readonly ILojaIndicacaoService _lojaIndicacaoService;
        private readonly IMeusAplicativosService _meusAplicativosService;
        public ReplicarLojaWorkerService(IRegrasService regrasService,
            IMeusAplicativosService meusAplicativosService,
            ILojaQuizService lojaQuizService,
            ILojaIndicacaoService lojaIndicacaoService)
        {
            _regrasService = regrasService;
            _meusAplicativosService = meusAplicativosService;
            _lojaQuizService = lojaQuizService;
            _lojaIndicacaoService = lojaIndicacaoService;
        }

        /// <summary>
        /// This string is the value this implementation reports through IOutrosWorkerService.Tipo.
        /// </summary>
        public string Tipo => "replicar-loja";

        public void Executar(string responsavelCadastro)
        {
        }
    }
}
