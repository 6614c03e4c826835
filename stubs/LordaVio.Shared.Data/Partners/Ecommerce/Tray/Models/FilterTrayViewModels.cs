// Stand-in for the client of Tray's API (no Tray server here): the loyalty shop and the page/filters of a request.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class FilterTrayViewModels
    {
        public Guid StoreId { get; set; }

        public int Page { get; set; }

        public Dictionary<string, string> Filters { get; set; }
    }
}
