/*
 * A coupon issued for a prize, with code, value, usage limit, validity window and redemption
 * state. MembroId, the Membro navigation property and DataResgate can all be null, so a coupon can
 * exist without a member or a redemption date. Data is a string kept alongside the DateTime
 * fields.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class PremioCupom : BaseSqlServer
    {
        public string Premio { get; set; }
        public string Codigo { get; set; }
        public decimal Valor { get; set; }
        public string TipoDescricao { get; set; }
        public string Data { get; set; }
        public string ComoUsar { get; set; }
        public DateTime? DataInicio { get; set; }
        public DateTime? DataExpiracao { get; set; }
        public int UsoMaximo { get; set; }
        public int Tipo { get; set; }
        public DateTime? DataResgate { get; set; }
        public bool CupomGerado { get; set; }
        public bool MembroAceitaRegulamento { get; set; }
        public Guid? MembroId { get; set; }
        public virtual Membro Membro { get; set; }
        public string Documento { get; set; }
        public Guid PremioId { get; set; }
        public Guid MembroPaiId { get; set; }
    }
}
