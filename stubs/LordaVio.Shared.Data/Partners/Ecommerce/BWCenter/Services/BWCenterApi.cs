// Stand-in for the client of BWCenter's API (no BWCenter server here): keeps each shop's data in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Services
{
    /// <summary>
    /// What the BWCenter clients share: a shop is known in PartnerStore as platform "BWCenter" with key
    /// "{Dominio}|{Token}". The API answers an unknown token with the error "Token invalido!" and no records.
    /// </summary>
    internal static class BWCenterApi
    {
        private const string Plataforma = "BWCenter";
        private const int TamanhoPagina = 50;
        private const string TokenInvalido = "Token invalido!";

        private static string Chave(FiltroModels filtro) => filtro.Dominio + "|" + filtro.Token;

        internal static List<T> Listar<T>(FiltroModels filtro, string tipo) => PartnerStore.List<T>(Plataforma, Chave(filtro), tipo);

        /// <summary>The page of the filter (Pagina counts from 1).</summary>
        internal static List<T> Pagina<T>(FiltroModels filtro, IEnumerable<T> itens) => PartnerStore.Page(itens, filtro.Pagina, TamanhoPagina);

        /// <summary>The answer as the API gives it: with the error "Token invalido!" when the shop is unknown.</summary>
        internal static T Responder<T>(FiltroModels filtro, T retorno) where T : RetornoBWCenterModels
        {
            if (!PartnerStore.IsKnown(Plataforma, Chave(filtro)))
                retorno.Erros.Add(TokenInvalido);

            return retorno;
        }

        internal static T Adicionar<T>(FiltroModels filtro, string tipo, T registro) => PartnerStore.Add(Plataforma, Chave(filtro), tipo, registro);
    }
}
