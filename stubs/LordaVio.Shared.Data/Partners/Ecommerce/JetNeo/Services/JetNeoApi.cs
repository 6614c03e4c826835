// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Services
{
    /// <summary>
    /// What the Jet clients share: a shop is known in PartnerStore as platform "JetNeo" with key
    /// "{storeId}|{username}|{password}" (the integrationKey names the integrator, not the shop). Its queues are the
    /// records of kinds "customers", "orders", "order-status" and "products"; the order details are of kind "order-details".
    /// Writes need a known shop; reads of an unknown shop find nothing.
    /// </summary>
    internal static class JetNeoApi
    {
        private const string Plataforma = "JetNeo";
        private const int TamanhoPagina = 50;

        private static string Chave(string username, string password, string storeId) => storeId + "|" + username + "|" + password;

        internal static bool Conhecida(string username, string password, string storeId) => PartnerStore.IsKnown(Plataforma, Chave(username, password, storeId));

        internal static List<T> Listar<T>(string username, string password, string storeId, string tipo)
            => PartnerStore.List<T>(Plataforma, Chave(username, password, storeId), tipo);

        internal static List<T> Pagina<T>(IEnumerable<T> itens, int page) => PartnerStore.Page(itens, page, TamanhoPagina);

        internal static T Adicionar<T>(string username, string password, string storeId, string tipo, T registro)
        {
            if (!Conhecida(username, password, storeId))
                throw new UnauthorizedAccessException("Jet: acesso não autorizado para a loja " + storeId + ".");

            return PartnerStore.Add(Plataforma, Chave(username, password, storeId), tipo, registro);
        }

        /// <summary>Takes the read items out of a queue: one result per item, successful when it was there.</summary>
        internal static IList<ResultDeleteQueueModels> Remover<T>(string username, string password, string storeId, string tipo, IList<DeleteQueueModels> list) where T : QueueModels
            => list.Select(item => new ResultDeleteQueueModels
            {
                IdQueue = item.IdQueue,
                Success = PartnerStore.Remove<T>(Plataforma, Chave(username, password, storeId), tipo, q => q.IdQueue == item.IdQueue)
            }).ToList();
    }
}
