using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Packages.Common.Mail;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IEmailService
    {
        /// <summary>
        /// tipo is an int selecting which sending data to load for membroPaiId.
        /// </summary>
        DadosParaEnvioEmail ListarDadosParaEnvioEmail(Guid membroPaiId, int tipo);

        /// <summary>
        /// Email para enviar aos Resgates de prêmios digitais
        /// </summary>
        /// <param name="membroPaiId"></param>
        /// <param name="primeiroNome"></param>
        /// <param name="titulo"></param>
        /// <param name="mensagem"></param>
        /// <param name="email"></param>
        void EnviarEmailResgateProduto(Guid membroPaiId, string primeiroNome, string titulo, string mensagem, string email);

        /// <summary>
        /// Email para enviar aos Gerentes para os relatórios realizados
        /// </summary>
        /// <param name="membroPaiId"></param>
        /// <param name="primeiroNome"></param>
        /// <param name="titulo"></param>
        /// <param name="mensagem"></param>
        /// <param name="email"></param>
        void EnviarEmailRelatorio(Guid membroPaiId, string primeiroNome, string titulo, string mensagem, string email);
        /// <summary>
        /// Takes a prebuilt SendDefaultModels instead of the separate fields used by the two
        /// methods above.
        /// </summary>
        void EnviarEmail(SendDefaultModels email);
    }
}
