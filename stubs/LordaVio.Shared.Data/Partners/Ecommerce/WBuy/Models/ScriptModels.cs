// Stand-in for the client of WBuy's API (no WBuy server here): the shop's script models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models
{
    public class ScriptModels
    {
        public List<DatumScriptModels> Data { get; set; }
    }

    public class DatumScriptModels : ScriptSendModels
    {
        public string Id { get; set; }
    }

    public class ScriptSendModels
    {
        public string ativo { get; set; }

        public string codigo { get; set; }

        public string pagina { get; set; }

        public string posicao { get; set; }

        public string titulo { get; set; }
    }
}
