// Stand-in for the client of Shopify's Admin API (no Shopify server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services
{
    /// <summary>
    /// What the Shopify clients share: a shop is known in PartnerStore as platform "Shopify" with key
    /// "{Hostname}|{ApiKey}". Writes need a known shop (the API refuses an unknown token); reads of an unknown shop find nothing.
    /// </summary>
    internal static class ShopifyApi
    {
        private const string Plataforma = "Shopify";

        private static string Chave(ConfiguracaoModels configuracao) => configuracao.Hostname + "|" + configuracao.ApiKey;

        internal static List<T> Listar<T>(ConfiguracaoModels configuracao, string tipo) => PartnerStore.List<T>(Plataforma, Chave(configuracao), tipo);

        internal static T Adicionar<T>(ConfiguracaoModels configuracao, string tipo, T registro)
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(configuracao)))
                throw new UnauthorizedAccessException("Shopify: acesso não autorizado para a loja " + configuracao.Hostname + ".");

            return PartnerStore.Add(Plataforma, Chave(configuracao), tipo, registro);
        }

        /// <summary>A listing as the client hands it back: the response body (JSON) and the body read into the model.</summary>
        internal static KeyValuePair<string, T> Resposta<T>(T corpo) => new KeyValuePair<string, T>(JsonConvert.SerializeObject(corpo), corpo);
    }
}
