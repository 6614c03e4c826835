// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): keeps each shop's data in PartnerStore.
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services
{
    /// <summary>
    /// What the E-Com Plus clients share: a shop is known in PartnerStore as platform "Ecom" with its LojaId (store id)
    /// as key. Writes need a known shop (the API refuses an unknown store); reads of an unknown shop find nothing.
    /// </summary>
    internal static class EcomApi
    {
        private const string Plataforma = "Ecom";

        private static string Chave(ConfiguracaoModels configuracao) => configuracao.LojaId;

        internal static bool Conhecida(ConfiguracaoModels configuracao) => PartnerStore.IsKnown(Plataforma, Chave(configuracao));

        internal static List<T> Listar<T>(ConfiguracaoModels configuracao, string tipo) => PartnerStore.List<T>(Plataforma, Chave(configuracao), tipo);

        internal static T Adicionar<T>(ConfiguracaoModels configuracao, string tipo, T registro)
        {
            if (!Conhecida(configuracao))
                throw new UnauthorizedAccessException("E-Com Plus: loja " + configuracao.LojaId + " não autorizada.");

            return PartnerStore.Add(Plataforma, Chave(configuracao), tipo, registro);
        }
    }
}
