// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the coupon models.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class CupomModels
    {
        public List<ObjectCupomModels> Objects { get; set; }
    }

    public class ObjectCupomModels
    {
        public long Id { get; set; }

        public string Codigo { get; set; }

        public string Tipo { get; set; }

        public string Valor { get; set; }

        public bool Ativo { get; set; }

        [JsonProperty("quantidade_usada")]
        public int QuantidadeUsada { get; set; }
    }

    public class CupomAddModels
    {
        public string codigo { get; set; }

        public bool aplicar_no_total { get; set; }

        public string descricao { get; set; }

        public string valor { get; set; }

        public string tipo { get; set; }

        public bool ativo { get; set; }

        public bool cumulativo { get; set; }

        public int quantidade { get; set; }

        public int quantidade_por_cliente { get; set; }

        public int quantidade_usada { get; set; }
    }
}
