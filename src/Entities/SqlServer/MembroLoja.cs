/*
 * Links a member to a parent member with a Codigo; both ids are non-nullable Guids.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class MembroLoja : BaseSqlServer
    {
        public Guid MembroPaiId { get; set; }
        public Guid MembroId { get; set; }
        public string Codigo { get; set; }
    }
}
