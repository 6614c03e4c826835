/*
 * Checks that ILojaSmsService sends SMS through the partner whose records PartnerStore keeps. It
 * also checks that one LojaSmsPostgreSql is stored per message sent, captured in _gravados by the
 * faked Adicionar. A token is accepted only once it is registered with the partner. A batch skips
 * messages without text, while a single such message is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Moq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class ShopSmsTests
    {
        private readonly Container _container = new Container();
        private readonly List<LojaSmsPostgreSql> _gravados = new List<LojaSmsPostgreSql>();
        /// <summary>
        /// A token new to each test, so the messages PartnerStore keeps under it belong to this
        /// test alone.
        /// </summary>
        private readonly string _token = "sms-" + Guid.NewGuid().ToString("N");
        private readonly Guid _lojaId = Guid.NewGuid();

        public ShopSmsTests()
        {
            _container.Repo<ILojaSmsRepository>().Setup(x => x.Adicionar(It.IsAny<LojaSmsPostgreSql>())).Callback<LojaSmsPostgreSql>(_gravados.Add);
        }

        private ILojaSmsService Servico => _container.Get<ILojaSmsService>();

        private static DataSmsModel Sms(string celular, string texto) => new DataSmsModel { Destination = celular, MessageText = texto };

        [Fact]
        public void A_batch_sends_the_valid_messages_through_21Mobile_and_stores_each_with_its_partner_id()
        {
            // Registering the token is what makes the partner accept the sends.
            PartnerStore.RegisterShop("21Mobile", _token);
            // The message with empty text is dropped from the batch without an error.
            var lote = new SmsModel { Sms = { Sms("11999990001", "Seus pontos vencem"), Sms("11999990002", ""), Sms("11999990003", "Ganhe 10% hoje") } };

            Servico.Adicionar(lote, _lojaId, _token);
            Servico.Adicionar(Sms("11999990004", "Resgate seu premio"), _lojaId, _token);

            var esperados = new[] { "11999990001", "11999990003", "11999990004" };
            // The partner's list and the stored rows agree in order: the two batch messages first,
            // then the single one.
            Assert.Equal(esperados, PartnerStore.List<DataSmsModel>("21Mobile", _token, "sms").Select(x => x.Destination));
            Assert.Equal(esperados, _gravados.Select(x => x.Celular));
            Assert.All(_gravados, x => Assert.True(x.MembroPaiId == _lojaId && x.Enviado && !string.IsNullOrEmpty(x.ParceiroId)));
            // Each message got its own partner id.
            Assert.Equal(3, _gravados.Select(x => x.ParceiroId).Distinct().Count());
        }

        [Fact]
        public void A_token_21Mobile_does_not_know_sends_and_stores_nothing()
        {
            // Neither call throws, and nothing is stored.
            Servico.Adicionar(Sms("11999990001", "Oi"), _lojaId, _token);
            Servico.Adicionar(new SmsModel { Sms = { Sms("11999990002", "Oi") } }, _lojaId, _token);

            Assert.Empty(_gravados);
        }

        /// <summary>
        /// A blank number or whitespace-only text; the error message names the field.
        /// </summary>
        [Theory]
        [InlineData("", "Oi", "Celular")]
        [InlineData("11999990001", " ", "Mensagem")]
        public void A_single_message_without_number_or_text_is_refused_before_sending(string celular, string texto, string campo)
        {
            PartnerStore.RegisterShop("21Mobile", _token);

            var erro = Assert.Throws<Exception>(() => Servico.Adicionar(Sms(celular, texto), _lojaId, _token));

            Assert.Contains(campo, erro.Message);
            Assert.Empty(PartnerStore.List<DataSmsModel>("21Mobile", _token, "sms"));
            Assert.Empty(_gravados);
        }
    }
}
