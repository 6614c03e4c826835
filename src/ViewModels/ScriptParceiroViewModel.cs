/*
 * Groups a store id, an Active flag and a UserAgent with an IntegracaoPostgreSql entity, which is
 * null until assigned.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ScriptParceiroViewModel
    {
        public Guid StoreId { get; set; }
        public bool Active { get; set; }
        public string UserAgent { get; set; }
        public IntegracaoPostgreSql Integration { get; set; }
    }
}
