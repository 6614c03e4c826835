/*
 * Contract for external coupons. Tipo maps a prize category Guid to a type string, and
 * Porcentagem, Fixo and FreteGratis each take that string and return a bool. The contract also
 * covers lookup, add, update and migration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICupomExternoService
    {
        void Atualizar(CupomExternoPostgreSql request);
        string Tipo(Guid premioCategoriaId);
        bool Porcentagem(string tipo);
        bool Fixo(string tipo);
        bool FreteGratis(string tipo);
        CupomExternoPostgreSql Obter(CupomExternoViewModel request);
        void Adicionar(CupomExternoViewModel request);
        void Migrar(CupomExternoViewModel request);
    }
}
