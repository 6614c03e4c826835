/*
 * Exercises the scheduled e-mail services over in-memory repository fakes. Birthday triggers are
 * recorded, marked as queued by Id and listed by shop and sent flag, and the balance-trigger
 * service is checked for delegating to its repository. A second theory makes the repositories
 * throw and checks how each service turns database errors into user messages.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Moq;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>The scheduled points e-mails (balance, birthday and welcome triggers).</summary>
    public class DisparoPontosTests
    {
        [Fact]
        public void Disparos_do_dia_sao_preparados_gravados_e_marcados()
        {
            var wiring = new Container();
            var loja = Guid.NewGuid();
            var aniversarios = new List<MotorDePontoDisparoAniversarioPostgreSql>();
            var repo = wiring.Repo<IMotorDePontoDisparoAniversarioRepository>();
            // The fakes keep birthday triggers in a local list. Marking looks the trigger up by Id
            // with Single, so an unknown Id would throw inside the callback.
            repo.Setup(r => r.Adicionar(It.IsAny<MotorDePontoDisparoAniversarioPostgreSql>())).Callback<MotorDePontoDisparoAniversarioPostgreSql>(aniversarios.Add);
            repo.Setup(r => r.AtualizarEnviadoFila(It.IsAny<MotorDePontoDisparoAniversarioPostgreSql>())).Callback<MotorDePontoDisparoAniversarioPostgreSql>(x => aniversarios.Single(a => a.Id == x.Id).Enviado = true);
            repo.Setup(r => r.Listar(It.IsAny<MotorDePontoDisparoAniversarioPostgreSql>()))
                .Returns<MotorDePontoDisparoAniversarioPostgreSql>(q => aniversarios.Where(a => a.MembroPaiId == q.MembroPaiId && a.Enviado == q.Enviado).ToList());
            var saldo = wiring.Repo<IMotorDePontoDisparoRepository>();
            // Only this shop has a balance trigger available; any other Guid gets Moq's default of
            // false.
            saldo.Setup(r => r.ExisteDisparoDisponivel(loja)).Returns(true);
            var servico = wiring.Get<IMotorDePontoDisparoAniversarioService>();

            servico.Adicionar(new MotorDePontoDisparoAniversarioPostgreSql { Id = 1, MembroPaiId = loja, Documento = "52998224725", DataAniversario = new DateTime(1990, 5, 17) });
            servico.Adicionar(new MotorDePontoDisparoAniversarioPostgreSql { Id = 2, MembroPaiId = loja, Documento = "11144477735", DataAniversario = new DateTime(1985, 5, 17) });
            // The marking request carries only the Id, so the service must pass that Id through
            // for the fake to find trigger 1.
            servico.AtualizarEnviadoFila(new MotorDePontoDisparoAniversarioPostgreSql { Id = 1 });
            var disparoSaldo = wiring.Get<IMotorDePontoDisparoService>();
            disparoSaldo.PrepararDisparoSaldo();

            // Trigger 1 is now marked sent, so only the second document is still unsent for this
            // shop.
            Assert.Equal(new[] { "11144477735" }, servico.Listar(new MotorDePontoDisparoAniversarioPostgreSql { MembroPaiId = loja, Enviado = false }).Select(x => x.Documento));
            Assert.True(disparoSaldo.ExisteDisparoDisponivel(loja));
            Assert.False(disparoSaldo.ExisteDisparoDisponivel(Guid.NewGuid()));
            saldo.Verify(r => r.PrepararDisparoSaldo(), Times.Once);
        }

        [Theory]
        [InlineData("aniversario", "23505", "Registro já cadastrado.")]
        [InlineData("aniversario", "23503", "23503: Registro relacionado não encontrado.")]
        [InlineData("aniversario", "99999", "99999: Ocorreu um erro ao gravar os dados, tente novamente.")]
        [InlineData("aniversario", null, "conexão perdida")]
        [InlineData("bem-vindo", "23505", "Registro já cadastrado.")]
        [InlineData("bem-vindo", null, "conexão perdida")]
        public void Erro_do_banco_vira_mensagem_do_usuario(string disparo, string estadoSql, string mensagem)
        {
            var wiring = new Container();
            // The fourth PostgresException argument is the SQL state the services map. 23505
            // becomes the duplicate message, 23503 and any other state are prefixed with the state
            // code, and a plain exception keeps its own message.
            Exception erro = estadoSql == null ? new Exception("conexão perdida") : new PostgresException("falha", "ERROR", "ERROR", estadoSql);
            wiring.Repo<IMotorDePontoDisparoAniversarioRepository>().Setup(r => r.Adicionar(It.IsAny<MotorDePontoDisparoAniversarioPostgreSql>())).Throws(erro);
            wiring.Repo<IMotorDePontoDisparoBemVindoRepository>().Setup(r => r.AtualizarEnviadoEmail(It.IsAny<MotorDePontoDisparoBemVindoPostgreSql>())).Throws(erro);

            Action gravar = disparo == "aniversario"
                ? () => wiring.Get<IMotorDePontoDisparoAniversarioService>().Adicionar(new MotorDePontoDisparoAniversarioPostgreSql { Documento = "52998224725" })
                : () => wiring.Get<IMotorDePontoDisparoBemVindoService>().AtualizarEnviadoEmail(new MotorDePontoDisparoBemVindoPostgreSql { Documento = "52998224725" });

            // Assert.Throws accepts exactly Exception, so the services must rethrow a plain
            // Exception rather than let the PostgresException escape.
            Assert.Equal(mensagem, Assert.Throws<Exception>(gravar).Message);
        }
    }
}
