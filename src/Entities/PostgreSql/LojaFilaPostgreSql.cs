/*
 * Flat record with Id, Usuario, RazaoSocial, GrupoParceiroId, MembroPaiId and a TotalCliente
 * count, with no table mapping or base class.
 */
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class LojasFilaPostgreSql
    {
        public Guid Id { get; set; }

        public string Usuario { get; set; }

        public string RazaoSocial { get; set; }

        public Guid GrupoParceiroId { get; set; }

        public Guid MembroPaiId { get; set; }

        public long TotalCliente { get; set; }
    }
}
