/*
 * Looks up a CNPJ through the inherited ReceitaWs lookup and fills a view model from its answer.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Services;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.ReceitaWs
{
    public class ConsultarCnpjSerivice : ConsultarCnpjService, IConsultarCnpjSerivice
    {
        public ConsultarCnpjViewModel Obter(string cnpj)
        {
            // Null or empty input returns Status "ERROR" without calling the lookup; any other
            // input is normalized first.
            if (string.IsNullOrEmpty(cnpj))
            {
                return new ConsultarCnpjViewModel
                {
                    Status = "ERROR"
                };
            }
            cnpj = Util.IsNull(cnpj) ? null : Util.ToReplaceCpfCnpj(cnpj);

            var resultado = new ConsultarCnpjViewModel();
            resultado.PreencherResultado(base.Obter(cnpj));

            return resultado;
        }
    }
}
