/*
 * Declares two operations that return nothing. CadastrarRecebimentoETaxa takes an int, which is 2
 * when omitted.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface INiboIuguService
    {
        void CadastrarRecebimentoETaxa(int dias = 2);

        void CadastrarEmpresasNoNibo();
    }
}
