/*
 * Join entity pairing a member with a segment by their two Guid ids.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class MembroSegmento : BaseSqlServer
    {
        public Guid SegmentoId { get; set; }
        public Guid MembroId { get; set; }
    }
}
