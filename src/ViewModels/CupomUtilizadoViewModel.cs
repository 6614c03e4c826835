/*
 * Describes a used coupon: code, document, parent member, award, value, type and description, with
 * creation and use dates.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomUtilizadoViewModel : BaseViewModel
    {
        public String Codigo { get; set; }
        public String Documento { get; set; }
        public Guid MembroPaiId { get; set; }
        public Guid PremioId { get; set; }
        public decimal Valor { get; set; }
        public String Tipo { get; set; }
        public bool Utilizado { get; set; }
        public String Descricao { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataUtilizacao { get; set; }
        /// <summary>
        /// This count is separate from the inherited TotalRecords, so the two can hold different
        /// values.
        /// </summary>
        public long TotalRegistros { get; set; }
    }
}
