// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the published HTML code models.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models
{
    public class HtmlModels
    {
        public List<HtmlResultModels> Objects { get; set; }
    }

    /// <summary>One published HTML code; its id is the end of resource_uri ("/api/v1/codigo_html/{id}").</summary>
    public class HtmlResultModels
    {
        public string resource_uri { get; set; }

        public string conteudo { get; set; }

        public string descricao { get; set; }

        public string local_publicacao { get; set; }

        public string tipo { get; set; }

        public string pagina_publicacao { get; set; }
    }

    public class HtmlAddModels
    {
        public string conteudo { get; set; }

        public string descricao { get; set; }

        public string local_publicacao { get; set; }

        public string tipo { get; set; }

        public string pagina_publicacao { get; set; }
    }

    public class HtmlUpdateModels
    {
        public string conteudo { get; set; }

        public string tipo { get; set; }
    }
}
