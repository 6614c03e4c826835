// Stand-in for the client of Vindi's API (no Vindi server here): the one place where Vindi's records are kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    /// <summary>
    /// A Vindi account is known by the api key its clients are made with. Records refer to each other by id; an id
    /// that names no record is refused (the lookup throws), as Vindi refuses it.
    /// </summary>
    internal static class VindiStore
    {
        internal const string Platform = "Vindi";

        internal static List<T> Listar<T>(string apiKey, string kind)
            => PartnerStore.List<T>(Platform, apiKey, kind);

        internal static T Adicionar<T>(string apiKey, string kind, T registro)
            => PartnerStore.Add(Platform, apiKey, kind, registro);

        /// <summary>The records with the filter's id and code (when given: code is null for records without one), one page of them.</summary>
        internal static List<T> Filtrar<T>(IEnumerable<T> registros, BaseFiltroVindiModel filtro, Func<T, long> id, Func<T, string> code)
        {
            var lista = registros.Where(x => filtro.Id == 0 || id(x) == filtro.Id);
            if (code != null && !string.IsNullOrWhiteSpace(filtro.Code))
            {
                lista = lista.Where(x => code(x) == filtro.Code);
            }
            return PartnerStore.Page(lista, filtro.Page, filtro.PerPage);
        }

        internal static CustomerResumoVindiModel Cliente(string apiKey, long customerId)
        {
            var cliente = Listar<CustomerClienteVindiModel>(apiKey, "customers").First(x => x.Id == customerId);
            return new CustomerResumoVindiModel { Id = cliente.Id, Code = cliente.Code, Name = cliente.Name, Email = cliente.Email };
        }

        internal static ProductProdutoVindiModel Produto(string apiKey, long productId)
            => Listar<ProductProdutoVindiModel>(apiKey, "products").First(x => x.Id == productId);

        internal static PaymentMethodResumoVindiModel MetodoDePagamento(string code)
            => new PaymentMethodResumoVindiModel { Code = code, Name = code, PublicName = code };

        internal static BillItemFaturaVindiModel ItemDeFatura(ProductProdutoVindiModel produto, long quantidade, decimal valor)
        {
            return new BillItemFaturaVindiModel
            {
                Id = PartnerStore.NextId(),
                Description = produto.Name,
                Quantity = quantidade,
                Amount = valor,
                Product = new ReferenciaVindiModel { Id = produto.Id, Code = produto.Code, Name = produto.Name }
            };
        }

        /// <summary>A pending bill of the items, with one pending charge whose transaction waits for the payment.</summary>
        internal static BillResultadoFaturaVindiModel NovaFatura(string apiKey, long customerId, ReferenciaVindiModel assinatura, string paymentMethodCode, List<BillItemFaturaVindiModel> itens)
        {
            var cliente = Cliente(apiKey, customerId);
            var metodo = MetodoDePagamento(paymentMethodCode);
            var valor = itens.Sum(x => x.Amount);
            var transacao = Adicionar(apiKey, "transactions", new TransactionTransacaoVindiModel
            {
                Id = PartnerStore.NextId(),
                Status = "waiting",
                Amount = valor,
                CreatedAt = DateTime.Now,
                Customer = cliente,
                PaymentMethod = metodo
            });

            return Adicionar(apiKey, "bills", new BillResultadoFaturaVindiModel
            {
                Id = PartnerStore.NextId(),
                Status = "pending",
                Amount = valor,
                CreatedAt = DateTime.Now,
                Customer = cliente,
                Subscription = assinatura,
                BillItems = itens,
                Charges = new List<ChargeFaturaVindiModel>
                {
                    new ChargeFaturaVindiModel { Id = PartnerStore.NextId(), Status = "pending", Amount = valor, PaymentMethod = metodo, LastTransaction = transacao }
                }
            });
        }

        /// <summary>Cancels a bill with its charges and their transactions; a paid bill can't be canceled.</summary>
        internal static void CancelarFatura(BillResultadoFaturaVindiModel fatura)
        {
            if (fatura.Status == "paid")
            {
                throw new InvalidOperationException($"Vindi: the bill {fatura.Id} is paid and can't be canceled.");
            }

            fatura.Status = "canceled";
            foreach (var cobranca in fatura.Charges)
            {
                cobranca.Status = "canceled";
                cobranca.LastTransaction.Status = "canceled";
            }
        }
    }
}
