// Stand-in for the client of Tray's API (no Tray server here): the shop's address and authorization code sent with every call.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class ParameterModels
    {
        public string ApiAddress { get; set; }

        public ParameterAuthModels ParameterAuth { get; set; }

        public int Page { get; set; }

        public Dictionary<string, string> Filters { get; set; }
    }

    public class ParameterAuthModels
    {
        public ParameterAuthModels()
        {
        }

        public ParameterAuthModels(string code, string apiAddress)
        {
            Code = code;
            ApiAddress = apiAddress;
        }

        public string ApiAddress { get; set; }

        public string Code { get; set; }

        public string ConsumerKey { get; set; }

        public string ConsumerSecret { get; set; }
    }
}
