/*
 * Partner API contract in which almost every call carries integrationKey, username, password and
 * storeId. Customers, orders, order statuses and products are listed page by page with page
 * defaulting to 1. Orders can be fetched by one id or a list of ids, or created, and queued
 * entries are removed per entity kind.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IJetNeoService
    {
        /// <summary>
        /// The remove calls take a list of DeleteQueueModels and return a list of
        /// ResultDeleteQueueModels.
        /// </summary>
        IList<ResultDeleteQueueModels> OrderStatusRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list);
        /// <summary>
        /// Coupon takes a MembroGrupo configuration, an award Guid, a decimal price, an existing
        /// coupon result, a store Guid, a document and a member, and it returns a string
        /// dictionary.
        /// </summary>
        Dictionary<string, string> Coupon(MembroGrupo configuracao, Guid awardId, decimal price, CupomLojaIntegradaResultViewModels coupon, Guid store, string document, MembroCliente member);
        /// <summary>
        /// Needs only username, password and storeId, with no integrationKey.
        /// </summary>
        bool ValidarApi(string username, string password, string storeId);
        IList<CustomerModels> CustomerAll(string integrationKey, string username, string password, string storeId, int page = 1);
        IList<ResultDeleteQueueModels> CustomerRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list);
        IList<OrderModels> OrderAll(string integrationKey, string username, string password, string storeId, int page = 1);
        OrderDetailsModels OrderBy(string integrationKey, string username, string password, string storeId, string orderId);
        IList<OrderDetailsModels> OrderBy(string integrationKey, string username, string password, string storeId, IList<string> orderIds);
        IList<StatusOrderModels> OrderAllStatus(string integrationKey, string username, string password, string storeId, int page = 1);
        IList<ResultDeleteQueueModels> OrderRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list);
        /// <summary>
        /// Returns a long rather than a model.
        /// </summary>
        long OrderCreate(string integrationKey, string username, string password, string storeId, OrderCreateModels data);
        IList<ProductModels> ProductAll(string integrationKey, string username, string password, string storeId, int page = 1);
        IList<ResultDeleteQueueModels> ProductRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list);
        IList<StatusOrderModels> OrderForStatus(string integrationKey, string username, string password, string storeId, string status, int page = 1);
    }
}
