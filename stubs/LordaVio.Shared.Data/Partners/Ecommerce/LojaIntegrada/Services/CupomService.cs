// Stand-in for the client of Loja Integrada's API (no Loja Integrada server here): the coupons, kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services
{
    public class CupomService
    {
        private const string Cupons = "coupons";

        public bool ValidApi(string apiKey, int limit, int offset) => LojaIntegradaApi.Conhecida(apiKey);

        public CupomModels CupomListarTodos(string apiKey, int limit, int offset)
            => new CupomModels { Objects = LojaIntegradaApi.Pagina(Listar(apiKey), limit, offset) };

        public CupomModels CupomListarTodosPor(string apiKey, string code)
            => new CupomModels { Objects = Listar(apiKey).Where(c => c.Codigo == code).ToList() };

        public bool CupomExiste(string apiKey, string id) => CupomBuscar(apiKey, id) != null;

        public ObjectCupomModels CupomBuscar(string apiKey, string id) => Listar(apiKey).FirstOrDefault(c => c.Id.ToString() == id);

        public ObjectCupomModels CupomAdicionar(string apiKey, CupomAddModels model)
        {
            var cupom = new ObjectCupomModels { Id = PartnerStore.NextId() };
            Preencher(cupom, model);
            return LojaIntegradaApi.Adicionar(apiKey, Cupons, cupom);
        }

        public CupomModels CupomAtualizar(string apiKey, CupomAddModels model, string id)
        {
            var cupom = CupomBuscar(apiKey, id) ?? throw new KeyNotFoundException($"Loja Integrada: cupom {id} não encontrado.");
            Preencher(cupom, model);
            return new CupomModels { Objects = new List<ObjectCupomModels> { cupom } };
        }

        private static List<ObjectCupomModels> Listar(string apiKey) => LojaIntegradaApi.Listar<ObjectCupomModels>(apiKey, Cupons);

        private static void Preencher(ObjectCupomModels cupom, CupomAddModels model)
        {
            cupom.Codigo = model.codigo;
            cupom.Tipo = model.tipo;
            cupom.Valor = model.valor;
            cupom.Ativo = model.ativo;
            cupom.QuantidadeUsada = model.quantidade_usada;
        }
    }
}
