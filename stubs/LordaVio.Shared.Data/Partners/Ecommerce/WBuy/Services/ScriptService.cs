// Stand-in for the client of WBuy's API (no WBuy server here): the shop's scripts, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    public class ScriptService
    {
        private const string Scripts = "scripts";

        public ScriptModels ScriptListarTodos(string username, string password, int of, int to)
            => new ScriptModels { Data = WBuyApi.Pagina(WBuyApi.Listar<DatumScriptModels>(username, password, Scripts), of, to) };

        public ScriptModels ScriptCreate(string username, string password, ScriptSendModels data)
        {
            var script = new DatumScriptModels { Id = PartnerStore.NextId().ToString() };
            Preencher(script, data);
            return new ScriptModels { Data = new List<DatumScriptModels> { WBuyApi.Adicionar(username, password, Scripts, script) } };
        }

        public ScriptModels ScriptUpdate(string username, string password, string id, ScriptSendModels data)
        {
            var script = WBuyApi.Listar<DatumScriptModels>(username, password, Scripts).FirstOrDefault(s => s.Id == id)
                         ?? throw new KeyNotFoundException($"WBuy: script {id} não encontrado.");
            Preencher(script, data);
            return new ScriptModels { Data = new List<DatumScriptModels> { script } };
        }

        private static void Preencher(DatumScriptModels script, ScriptSendModels data)
        {
            script.ativo = data.ativo;
            script.codigo = data.codigo;
            script.pagina = data.pagina;
            script.posicao = data.posicao;
            script.titulo = data.titulo;
        }
    }
}
