/*
 * Maps the public.disparotemporariototal table, which holds a parent member id and a long count of
 * items sent.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("disparotemporariototal", Schema = "public")]
    public class DisparoTemporarioTotalPostgreSql : BasePostgreSql
    {
        public Guid MembroPaiId { get; set; }
        public long TotalEnviados { get; set; }
    }
}
