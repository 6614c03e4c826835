// Stand-in for the client of VTEX's API (no VTEX server here): reads the shop's customers and addresses from PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class ClienteService
    {
        private const string Kind = "customers";

        /// <summary>VTEX master data's page size.</summary>
        private const int PageSize = 100;

        /// <summary>One page of customers (configuracao.Page) with the scroll token VTEX gives a known shop (null for unknown keys).</summary>
        public KeyValuePair<string, IList<DataClienteModels>> Listar(ConfiguracaoModel configuracao)
        {
            var page = PartnerStore.Page(VtexShop.List<DataClienteModels>(configuracao, Kind), configuracao.Page, PageSize);
            return new KeyValuePair<string, IList<DataClienteModels>>(Token(configuracao), page);
        }

        /// <summary>All the shop's customers, with the scroll token.</summary>
        public KeyValuePair<string, IList<DataClienteModels>> ListarTodos(ConfiguracaoModel configuracao)
        {
            return new KeyValuePair<string, IList<DataClienteModels>>(Token(configuracao), VtexShop.List<DataClienteModels>(configuracao, Kind));
        }

        public List<DataClienteModels> ObterClientePorUserProfileId(ConfiguracaoModel configuracao)
        {
            return VtexShop.List<DataClienteModels>(configuracao, Kind).Where(c => c.userId == configuracao.UserProfileId).ToList();
        }

        /// <summary>The addresses of the customer configuracao.UserProfileId.</summary>
        public List<EnderecoModel> ObterEnderecoPorId(ConfiguracaoModel configuracao)
        {
            return VtexShop.List<EnderecoModel>(configuracao, "addresses").Where(e => e.userId == configuracao.UserProfileId).ToList();
        }

        private static string Token(ConfiguracaoModel configuracao)
        {
            // A fresh token every call that nothing reads back; VTEX's scroll token instead
            // resumes the listing where it stopped.
            return VtexShop.IsKnown(configuracao) ? Guid.NewGuid().ToString("N") : null;
        }
    }
}
