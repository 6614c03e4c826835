using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>
    /// The manual approval queue of redeemed prizes: approve (balance checked), refuse (told to the
    /// RESGATE-REPROVADO queue on the local RabbitMQ), and the façade's debit of an approved manual redemption.
    /// </summary>
    public class AprovacaoResgateTests
    {
        /// <summary>The caller's send repository: publishes to the queue on the real channel.</summary>
        private sealed class Envio : ISendRepository
        {
            public void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null)
            {
                channel.QueueDeclare(send.Queue, true, false, false, send.Arguments);
                channel.BasicPublish("", send.RoutingKey, basicProperties, Encoding.UTF8.GetBytes(send.Message));
            }
        }

        private sealed class Fila
        {
            public readonly Loja Loja = new Loja();
            public readonly List<PremioAprovarPostgreSql> Resgates = new List<PremioAprovarPostgreSql>();
            public readonly List<PremioAprovarDetalhePostgreSql> Detalhes = new List<PremioAprovarDetalhePostgreSql>();

            public Fila()
            {
                Loja.Container.Put<ISendRepository>(new Envio());
                var repo = Loja.Container.Repo<IPremioAprovarRepository>();
                repo.Setup(r => r.ObterPorId(It.IsAny<PremioAprovarPostgreSql>())).Returns<PremioAprovarPostgreSql>(q => Resgates.FirstOrDefault(x => x.Id == q.Id));
                repo.Setup(r => r.Atualizar(It.IsAny<PremioAprovarPostgreSql>())).Callback<PremioAprovarPostgreSql>(x =>
                {
                    var atual = Resgates.First(r => r.Id == x.Id);
                    (atual.PreAprovado, atual.Aprovado, atual.ResponsavelAlteracao) = (x.PreAprovado, x.Aprovado, x.ResponsavelAlteracao);
                });
                Loja.Container.Repo<IPremioAprovarDetalheRepository>().Setup(r => r.Adicionar(It.IsAny<PremioAprovarDetalhePostgreSql>())).Callback<PremioAprovarDetalhePostgreSql>(Detalhes.Add);
            }

            public PremioAprovarPostgreSql Resgate(string documento, decimal saldo, string premio)
            {
                Loja.Extrato.Add(new MotorDePontoPostgreSql { MembroPaiId = Loja.Id, Documento = documento, Pontos = saldo, Chave = Guid.NewGuid().ToString() });
                var resgate = new PremioAprovarPostgreSql { Id = Guid.NewGuid(), MembroPaiId = Loja.Id, Documento = documento, PremioId = Loja.Premio(premio, 200, Settings.PremioCategoriaIdProdutoManual).Id };
                Resgates.Add(resgate);
                return resgate;
            }

            public AprovarReprovarResgateViewModel Pedido(bool aprovar, params PremioAprovarPostgreSql[] resgates)
                => new AprovarReprovarResgateViewModel { StoreId = Loja.Id, Approve = aprovar, AccountManager = "gerente@loja.test", Message = "Conferido", RescuesIds = resgates.Select(x => x.Id).ToList() };
        }

        [Fact]
        public void Aprovar_pre_aprova_quem_tem_saldo_e_aponta_os_premios_sem_saldo()
        {
            var fila = new Fila();
            var comSaldo = fila.Resgate("52998224725", 500, "Caneca");
            var semSaldo = fila.Resgate("11144477735", 50, "Camiseta");
            var aprovacao = fila.Loja.Get<IPremioAprovarService>();

            var erro = Assert.Throws<Exception>(() => aprovacao.Aprovar(fila.Pedido(true, comSaldo, semSaldo)));

            Assert.Equal("Saldo insuficiente para aprovar o(s) prêmio(s): Camiseta", erro.Message);
            Assert.Equal((true, "gerente@loja.test"), (comSaldo.PreAprovado, comSaldo.ResponsavelAlteracao));
            Assert.Null(semSaldo.PreAprovado);
            var detalhe = Assert.Single(fila.Detalhes);
            Assert.Equal((comSaldo.Id, comSaldo.PremioId, "Conferido"), (detalhe.PremioAprovarId, detalhe.PremioId, detalhe.Mensagem));
            Assert.Equal("Informe o(s) id(s) do(s) resgate(s)", Assert.Throws<Exception>(() => aprovacao.Aprovar(fila.Pedido(true))).Message);
        }

        [Fact]
        public void Atualizar_grava_a_aprovacao_do_resgate()
        {
            var fila = new Fila();
            var resgate = fila.Resgate("52998224725", 500, "Caneca");

            fila.Loja.Get<IPremioAprovarService>().Atualizar(new PremioAprovarViewModel { Id = resgate.Id, StoreId = fila.Loja.Id, AccountManager = "gerente@loja.test", ResponsibleForChange = "gerente@loja.test", Approved = true });

            Assert.Equal((true, "gerente@loja.test"), (resgate.Aprovado, resgate.ResponsavelAlteracao));
        }

        [Fact]
        public void Reprovar_desfaz_os_resgates_e_avisa_a_fila_de_reprovados()
        {
            var fila = new Fila();
            var resgates = new[] { fila.Resgate("52998224725", 500, "Caneca"), fila.Resgate("11144477735", 500, "Boné") };

            fila.Loja.Get<IPremioAprovarService>().Reprovar(fila.Pedido(false, resgates));

            Assert.All(resgates, r => Assert.Equal((null, false), (r.Aprovado, r.PreAprovado)));
            Assert.Equal(resgates.Select(r => r.Id), fila.Detalhes.Select(d => d.PremioAprovarId));
            var avisados = new List<Guid>();
            using (var conexao = new ConnectionFactory { Uri = new Uri("amqp://guest:guest@127.0.0.1:5672/") }.CreateConnection())
            using (var canal = conexao.CreateModel())
            {
                BasicGetResult mensagem;
                while ((mensagem = canal.BasicGet("CUSTOMIZADA-RESGATE-REPROVADO", true)) != null)
                    avisados.Add((Guid)JObject.Parse(Encoding.UTF8.GetString(mensagem.Body.ToArray()))["PremioAprovarId"]);
            }
            Assert.Equal(resgates.Select(r => r.Id), avisados.Where(id => resgates.Any(r => r.Id == id)));
        }

        [Fact]
        public void Resgate_manual_aprovado_debita_o_premio_com_um_cupom()
        {
            var fila = new Fila();
            var resgate = fila.Resgate("52998224725", 500, "Caneca");
            var premio = fila.Loja.Premios.Single();
            premio.ValorCupom = 35;
            var pedido = fila.Loja.Pedido("529.982.247-25");
            (pedido.AwardId, pedido.Premio, pedido.Points, pedido.PartnerGroupId, pedido.ShortDescription) = (premio.Id, premio, premio.Pontos, Settings.GrupoParceiroTrayId, premio.Nome);

            var resultado = fila.Loja.Get<IMotorDePontoService>().AprovarResgateManual(pedido);

            var debito = fila.Loja.Extrato.Last();
            Assert.Equal((-200m, SettingsEnum.TipoPontucacao.Resgate, premio.Id, 35m), (debito.Pontos, debito.Tipo, debito.PremioId, debito.ValorConvertidoEmReais));
            Assert.False(string.IsNullOrWhiteSpace(debito.CodigoCupom));
            Assert.Equal(((string)debito.CodigoCupom, "Parabéns, o resgate foi concluido com sucesso!"), ((string)resultado.CodigoCupom, resultado.Mensagem));
            Assert.Equal(300m, fila.Loja.Saldo("52998224725"));
        }
    }
}
