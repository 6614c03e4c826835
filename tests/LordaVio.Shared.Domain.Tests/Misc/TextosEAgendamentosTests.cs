/*
 * Checks two small domain services. ResourceManagerService returns the text for a language and
 * key, both as one value and as the language's whole dictionary. AgendarProcessoService maps each
 * scheduling view model onto the entity it passes to the repository's Adicionar. A Moq callback
 * collects each of those entities for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class TextosEAgendamentosTests
    {
        [Theory]
        [InlineData("pt-br", "estorno", "Estorno")]
        public void ResourceManager_GivesTheTextOfTheKeyInTheLanguage(string lingua, string chave, string texto)
        {
            var servico = new ResourceManagerService();

            Assert.Equal(texto, servico.Get(lingua, chave));
            // The dictionary form must hold the same text under the key; a missing key yields null
            // here, so the comparison fails instead of throwing.
            Assert.Equal(texto, servico.Get(lingua).TryGetValue(chave, out var doDicionario) ? doDicionario : null);
        }

        [Fact]
        public void AgendarProcesso_StoresEachScheduledProcessOfTheShop()
        {
            var repositorio = new Mock<IAgendarProcessoRepository>();
            var guardados = new List<AgendarProcessoPostgreSql>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<AgendarProcessoPostgreSql>())).Callback<AgendarProcessoPostgreSql>(guardados.Add);
            var lojaId = Guid.NewGuid();
            var pedidos = new[]
            {
                new AgendarProcessoViewModel { StoreId = lojaId, Process = "importar-clientes", SchedulingDate = new DateTime(2026, 3, 1, 2, 0, 0), AccountManager = "ana", ResponsibleForChange = "ana" },
                new AgendarProcessoViewModel { StoreId = lojaId, Process = "enviar-saldo", SchedulingDate = new DateTime(2026, 3, 5, 8, 30, 0), AccountManager = "bruno", Active = false }
            };
            var servico = new AgendarProcessoService(repositorio.Object);

            foreach (var pedido in pedidos)
                servico.Adicionar(pedido);

            // Renamed fields are compared pairwise: StoreId to MembroPaiId, AccountManager to
            // ResponsavelCadastro and ResponsibleForChange to ResponsavelAlteracao. The second
            // request has no ResponsibleForChange, so a null must come through, and its Active
            // false must stay false.
            Assert.Equal(pedidos.Select(p => (p.Id, p.StoreId, p.Process, p.SchedulingDate, p.Active, p.AccountManager, p.ResponsibleForChange)),
                guardados.Select(g => (g.Id, g.MembroPaiId, g.Processo, g.DataAgendamento, g.Ativo, g.ResponsavelCadastro, g.ResponsavelAlteracao)));
            // DataCadastro is stamped by the service, so it is compared with the current Brasília
            // time and must be between zero and one minute old.
            Assert.All(guardados, g => Assert.InRange((Util.DataHoraBrasilia - g.DataCadastro).TotalMinutes, 0, 1));
        }
    }
}
