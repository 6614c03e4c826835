// Stand-in for the client of ReceitaWS's API (no ReceitaWS server here): answers from the companies registered in PartnerStore (platform "ReceitaWs", key = the CNPJ's digits, kind "companies").
using LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Models;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Services
{
    public class ConsultarCnpjService
    {
        public ConsultarCnpjModel Obter(string cnpj)
        {
            var empresa = PartnerStore.List<ConsultarCnpjModel>("ReceitaWs", Documento.Digitos(cnpj), "companies").FirstOrDefault();

            return empresa ?? new ConsultarCnpjModel { Status = "ERROR" };
        }
    }
}
