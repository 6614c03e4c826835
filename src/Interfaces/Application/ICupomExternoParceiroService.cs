/*
 * Contract for CupomExternoParceiroPostgreSql coupons. Every member is driven by a
 * CupomExternoParceiroViewModel: ObterPor and Listar return sequences, while Obter returns a
 * single entity.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICupomExternoParceiroService
    {
        IEnumerable<CupomExternoParceiroPostgreSql> ObterPor(CupomExternoParceiroViewModel obj);
        void Validar(CupomExternoParceiroViewModel obj);
        /// <summary>
        /// Answers with a bool, while Validar returns nothing and Adicionar stores the described
        /// coupon.
        /// </summary>
        bool JaCadastrado(CupomExternoParceiroViewModel obj);
        void Adicionar(CupomExternoParceiroViewModel obj);
        CupomExternoParceiroPostgreSql Obter(CupomExternoParceiroViewModel obj);
        IEnumerable<CupomExternoParceiroPostgreSql> Listar(CupomExternoParceiroViewModel obj);
    }
}
