// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): free-shipping and shipping-method models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class FreteGratisModels
    {
        public List<ObjectFreteGratisModels> Objects { get; set; }
    }

    public class ObjectFreteGratisModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }
    }

    public class EnvioModels
    {
        public List<ObjectEnvioModels> Objects { get; set; }
    }

    public class ObjectEnvioModels
    {
        public long Id { get; set; }

        public string Nome { get; set; }
    }
}
