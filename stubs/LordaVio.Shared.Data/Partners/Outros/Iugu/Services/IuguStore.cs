// Stand-in for the client of Iugu's API (no Iugu server here): the one place where Iugu's records are kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Services
{
    /// <summary>
    /// An Iugu account is known by the api key its clients are made with. Lists come 100 records from a start; a
    /// record that names an unknown customer or plan is refused (the lookup throws), as Iugu refuses it.
    /// </summary>
    internal static class IuguStore
    {
        internal const string Platform = "Iugu";
        internal const int Limite = 100;

        private static readonly NumberFormatInfo Reais = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        internal static List<T> Listar<T>(string apiKey, string kind)
            => PartnerStore.List<T>(Platform, apiKey, kind);

        internal static T Adicionar<T>(string apiKey, string kind, T registro)
            => PartnerStore.Add(Platform, apiKey, kind, registro);

        internal static string NovoId()
            => PartnerStore.NextId().ToString();

        internal static string Data(DateTime data)
            => data.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>An amount as Iugu writes it: "R$ 1.234,56".</summary>
        internal static string Valor(decimal valor)
            => "R$ " + valor.ToString("#,0.00", Reais);

        /// <summary>A pending invoice of the items for the customer, due today, with the address of its payment page.</summary>
        internal static FaturaDetalheModels NovaFatura(string apiKey, ItemClienteModels cliente, string assinaturaId, List<ItemFaturaModels> itens)
        {
            var agora = DateTime.Now;
            var id = NovoId();
            return Adicionar(apiKey, "invoices", new FaturaDetalheModels
            {
                Id = id,
                CustomerId = cliente.Id,
                CustomerName = cliente.Name,
                Email = cliente.Email,
                PayerEmail = cliente.Email,
                PayerCpfCnpj = cliente.CpfCnpj,
                SubscriptionId = assinaturaId,
                Status = "pending",
                SecureUrl = "https://faturas.iugu.com/" + id,
                DueDate = Data(agora),
                Total = Valor(itens.Sum(x => x.PriceCents * x.Quantity) / 100m),
                CreatedAtIso = agora,
                UpdatedAt = agora,
                Items = itens
            });
        }
    }
}
