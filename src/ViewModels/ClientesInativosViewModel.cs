/*
 * Describes a customer in an inactivity listing: contact details, document, and the last purchase
 * both as a date and as a day count.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ClientesInativosViewModel
    {
        public string Nome { get; set; }

        public string Email { get; set; }

        public string Telefone { get; set; }

        public string Documento { get; set; }

        /// <summary>
        /// Stored apart from DataUltimaCompra; nothing in this class keeps the two consistent.
        /// </summary>
        public int UltimaCompraEmDias { get; set; }

        public DateTime DataUltimaCompra { get; set; }
    }
}
