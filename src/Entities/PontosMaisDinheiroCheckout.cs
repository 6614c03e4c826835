/*
 * Settings record inheriting from BaseSqlServer that holds a description, minimum and maximum
 * values, a conversion percentage, a MembroPaiId and a button's text and colours, with no logic of
 * its own.
 */
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class PontosMaisDinheiroCheckout : BaseSqlServer
    {
        public string Descricao { get; set; }
        public decimal ValorMinimo { get; set; }
        public decimal ValorMaximo { get; set; }
        public decimal PorcentagemConversao { get; set; }
        public Guid MembroPaiId { get; set; }
        public string TextoBotao { get; set; }
        public string CorBotao { get; set; }
        public string BackgroundBotao { get; set; }
    }
}
