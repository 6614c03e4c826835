/*
 * Keeps DetalheVenda text under a Chave; MembroPaiId is nullable, so a detail may have no parent
 * member.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class MotorDePontoDetalhe : BaseSqlServer
    {
        public string Chave { get; set; }
        public string DetalheVenda { get; set; }
        public Guid? MembroPaiId { get; set; }
    }
}
