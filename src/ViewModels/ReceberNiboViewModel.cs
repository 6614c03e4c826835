/*
 * Groups, under one object, a Vindi subscription, a CSV row, PostgreSQL store and Nibo records,
 * external integrations and identifiers, so they travel together.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ReceberNiboViewModel
    {
        public string Cnpj { get; set; }
        public SubscriptionAssinaturaVindiModel Subscription { get; set; }
        public CsvViewModel Csv { get; set; }
        public NiboIuguPostgreSql NiboIugu { get; set; }
        public LojaPostgreSql Loja { get; set; }
        /// <summary>
        /// The property name IojaIntegragoes is used as written; renaming it breaks every caller.
        /// </summary>
        public LojaIntegragoesExternas IojaIntegragoes { get; set; }
        public Guid MembroPaiId { get; set; }
        public string IdNibo { get; set; }
    }
}
