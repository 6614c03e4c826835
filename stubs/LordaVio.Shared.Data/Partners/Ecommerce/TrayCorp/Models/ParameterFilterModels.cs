// Stand-in for the client of TrayCorp's API (no TrayCorp server here): the shop's token, the page and the filters of a request.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models
{
    public class ParameterFilterModels
    {
        public string TokenAuthorization { get; set; }

        public int Page { get; set; }

        /// <summary>dataInicial / dataFinal (ISO dates) limit the creation date.</summary>
        public Dictionary<string, string> Filters { get; set; }
    }
}
