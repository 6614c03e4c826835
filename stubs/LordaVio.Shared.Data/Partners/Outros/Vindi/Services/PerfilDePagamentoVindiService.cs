// Stand-in for the client of Vindi's API (no Vindi server here): adds and lists the payment profiles (cards) kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class PerfilDePagamentoVindiService
    {
        private readonly string _apiKey;

        public PerfilDePagamentoVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>Keeps the card's holder, expiry (MM/yyyy, to the month's last day) and first six and last four digits.</summary>
        public void Adicionar(PerfilDePagamentoAddVindiModel model)
        {
            var digitos = new string((model.CardNumber ?? "").Where(char.IsDigit).ToArray());
            var validade = DateTime.ParseExact(model.CardExpiration, new[] { "MM/yyyy", "MM/yy" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            var agora = DateTime.Now;

            VindiStore.Adicionar(_apiKey, "payment-profiles", new PaymentProfilePerfilDePagamentoVindiModel
            {
                Id = PartnerStore.NextId(),
                Status = "active",
                HolderName = model.HolderName,
                CardExpiration = new DateTime(validade.Year, validade.Month, DateTime.DaysInMonth(validade.Year, validade.Month)),
                CardNumberFirstSix = digitos.Substring(0, Math.Min(6, digitos.Length)),
                CardNumberLastFour = digitos.Substring(Math.Max(0, digitos.Length - 4)),
                CreatedAt = agora,
                UpdatedAt = agora,
                Customer = VindiStore.Cliente(_apiKey, model.CustomerId),
                PaymentCompany = new ReferenciaVindiModel { Code = model.PaymentCompanyCode, Name = model.PaymentCompanyCode },
                PaymentMethod = VindiStore.MetodoDePagamento(model.PaymentMethodCode)
            });
        }

        public PerfilDePagamentoVindiModel Listar(FiltroPerfilDePagamentoVindiModel filtro)
        {
            return new PerfilDePagamentoVindiModel
            {
                PaymentProfiles = VindiStore.Filtrar(Perfis().Where(x => filtro.CustomerId == 0 || x.Customer.Id == filtro.CustomerId), filtro, x => x.Id, null)
            };
        }

        public PaymentMethodPerfilDePagamentoDetalheVindiModel Obter(FiltroPerfilDePagamentoVindiModel filtro)
        {
            return new PaymentMethodPerfilDePagamentoDetalheVindiModel { PaymentProfile = Perfis().FirstOrDefault(x => x.Id == filtro.Id) };
        }

        private List<PaymentProfilePerfilDePagamentoVindiModel> Perfis()
        {
            return VindiStore.Listar<PaymentProfilePerfilDePagamentoVindiModel>(_apiKey, "payment-profiles");
        }
    }
}
