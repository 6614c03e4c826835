// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the shop's published HTML codes, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class HtmlService
    {
        private const string Scripts = "scripts";
        private const string Recurso = "/api/v1/codigo_html/";

        public HtmlModels HtmlListarTodos(string apiKey, int limit, int offset)
            => new HtmlModels { Objects = LojaIntegradaApi.Pagina(Listar(apiKey), limit, offset) };

        public bool HtmlExiste(string apiKey, string id) => Buscar(apiKey, id) != null;

        public HtmlResultModels HtmlAdicionar(string apiKey, HtmlAddModels model)
        {
            return LojaIntegradaApi.Adicionar(apiKey, Scripts, new HtmlResultModels
            {
                resource_uri = Recurso + PartnerStore.NextId(),
                conteudo = model.conteudo,
                descricao = model.descricao,
                local_publicacao = model.local_publicacao,
                tipo = model.tipo,
                pagina_publicacao = model.pagina_publicacao
            });
        }

        public HtmlResultModels HtmlAtualizar(string apiKey, HtmlUpdateModels model, string id)
        {
            var html = Buscar(apiKey, id) ?? throw new KeyNotFoundException($"Loja Integrada: código HTML {id} não encontrado.");
            html.conteudo = model.conteudo;
            html.tipo = model.tipo;
            return html;
        }

        private static List<HtmlResultModels> Listar(string apiKey) => LojaIntegradaApi.Listar<HtmlResultModels>(apiKey, Scripts);

        private static HtmlResultModels Buscar(string apiKey, string id) => Listar(apiKey).FirstOrDefault(h => h.resource_uri == Recurso + id);
    }
}
