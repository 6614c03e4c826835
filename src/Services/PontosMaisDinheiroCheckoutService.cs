/*
 * Loads the "pay with points" checkout widget settings for a parent member. Any text or colour
 * that is blank is replaced with a default.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class PontosMaisDinheiroCheckoutService : IPontosMaisDinheiroCheckoutService
    {
        private readonly IPontosMaisDinheiroCheckoutRepository _pontosMaisDinheiroCheckoutRepository;

        public PontosMaisDinheiroCheckoutService(IPontosMaisDinheiroCheckoutRepository pontosMaisDinheiroCheckoutRepository)
        {
            _pontosMaisDinheiroCheckoutRepository = pontosMaisDinheiroCheckoutRepository;
        }

        public PontosMaisDinheiroCheckout ListarPor(Guid membroPaiId)
        {
            var item = _pontosMaisDinheiroCheckoutRepository.ListarPor(membroPaiId);

            // If the member has no saved settings, a new object is created so that every field
            // gets a default.
            item = item ?? new PontosMaisDinheiroCheckout();
            // The description, button text, text colour and background each fall back on their
            // own. For example, a saved description with an empty button colour keeps the
            // description and gets the colour "#ffffff".
            item.Descricao = string.IsNullOrWhiteSpace(item.Descricao) ? "Complete o pagamento com seus pontos de fidelidade!" : item.Descricao;

            item.TextoBotao = string.IsNullOrWhiteSpace(item.TextoBotao) ? "Eu quero" : item.TextoBotao;
            item.CorBotao = string.IsNullOrWhiteSpace(item.CorBotao) ? "#ffffff" : item.CorBotao;
            item.BackgroundBotao = string.IsNullOrWhiteSpace(item.BackgroundBotao) ? "#2eb425" : item.BackgroundBotao;

            return item;
        }
    }
}
