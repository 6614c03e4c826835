/*
 * Groups a store id with a Type string and an AccountManager string, all as plain settable
 * properties.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ExportarRelatorioViewModel 
    {
        public Guid StoreId { get; set; }
        public string Type { get; set; }
        public string AccountManager { get; set; }
    }
}
