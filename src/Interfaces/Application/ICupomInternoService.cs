/*
 * Contract for internal coupons: a bool CupomValido check, a single lookup and an add, all taking
 * a CupomInternoViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICupomInternoService
    {
        bool CupomValido(CupomInternoViewModel obj);
        CupomInternoPostgreSql Obter(CupomInternoViewModel obj);
        void Adicionar(CupomInternoViewModel obj);
    }
}
