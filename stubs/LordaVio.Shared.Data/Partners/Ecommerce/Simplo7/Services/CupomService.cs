// Stand-in for the client of Simplo7's API (no Simplo7 server here): the shop's coupons, kept in PartnerStore.
using System.Threading.Tasks;
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services
{
    public class CupomService
    {
        /// <summary>Keeps the coupon with a new id and gives it back.</summary>
        public Task<CupomRetornoAdicionarModels> Adicionar(CupomAdicionarModels cupom, string lojaId, string token)
        {
            var enviado = cupom.Wscupom;
            var registro = Simplo7Api.Adicionar(lojaId, token, "coupons", new CupomRetonoModels
            {
                Id = PartnerStore.NextId().ToString(),
                Codigo = enviado.Codigo,
                Nome = enviado.Nome,
                Tipo = enviado.Tipo,
                TipoCupom = enviado.TipoCupom,
                Valor = enviado.Valor,
                Percentual = enviado.Percentual,
                FreteGratis = enviado.FreteGratis,
                ProdutoId = enviado.ProdutoId
            });

            return Task.FromResult(new CupomRetornoAdicionarModels { Wscupom = registro });
        }
    }
}
