/*
 * Maps the public.lojatag table: Tag and Cor strings tied to one store through MembroPaiId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojatag", Schema = "public")]
    public class LojaTag : BasePostgreSql
    {
        public string Tag { get; set; }

        public string Cor { get; set; }

        public Guid MembroPaiId { get; set; }
    }
}
