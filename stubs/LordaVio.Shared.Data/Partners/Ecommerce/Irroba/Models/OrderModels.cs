// Stand-in for the client of Irroba's API (no Irroba server here): the shop's orders (a page of them, or one).
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models
{
    public class OrderModels
    {
        public List<DataOrderObjModels> Data { get; set; }
    }

    public class OrderObjModels
    {
        public DataOrderObjModels Data { get; set; }
    }

    public class DataOrderObjModels
    {
        public long OrderId { get; set; }

        public long CustomerId { get; set; }

        public long OrderStatusId { get; set; }

        public DateTime DateAdded { get; set; }

        /// <summary>The order's totals by code ("sub_total", "coupon", "shipping", "total"...).</summary>
        public List<OrderTotalDataOrderObjModels> OrderTotal { get; set; }
    }

    public class OrderTotalDataOrderObjModels
    {
        public string Code { get; set; }

        public string Value { get; set; }
    }
}
