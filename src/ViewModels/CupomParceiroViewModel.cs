/*
 * Pairs a partner coupon code and its Portuguese and US descriptions with the store and
 * integration PostgreSQL entities. It inherits only the language default, with no Id, Active or
 * paging fields.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomParceiroViewModel : BaseLangViewModel
    {
        public String Document { get; set; }
        public string Description { get; set; }
        public string DescriptionUsa { get; set; }
        public string Coupon { get; set; }
        /// <summary>
        /// StoreId and Store are separate fields, and nothing here keeps them in sync.
        /// </summary>
        public Guid StoreId { get; set; }
        public LojaIndicacaoPostgreSql Store { get; set; }
        public IntegracaoPostgreSql Integration { get; set; }
    }
}
