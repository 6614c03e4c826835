/*
 * Turns a communication-settings view model into a ComunicacaoPostgreSql entity and stores it, and
 * looks one up by store. Adicionar copies each campaign flag field by field, stamps the change
 * time, validates the entity and then hands it to the repository. Obter sends a filter entity with
 * only the store id filled in.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;

namespace LordaVio.Shared.Domain.Application
{
    public class ComunicacaoService : IComunicacaoService
    {
        /// <summary>
        /// Injected repository, set once by the constructor; both Obter and Adicionar go through
        /// it.
        /// </summary>
        private IComunicacaoRepository _comunicacaoRepository;

        public ComunicacaoService
        (
            IComunicacaoRepository comunicacaoRepository
        )
        {
            _comunicacaoRepository = comunicacaoRepository;
        }

        public ComunicacaoPostgreSql Obter(ComunicacaoViewModel comunicacao)
        {
            // Only MembroPaiId is set, taken from StoreId; every other property of the filter
            // keeps its default, so the view model's flags play no part in the lookup.
            return _comunicacaoRepository.Obter(new ComunicacaoPostgreSql
            {
                MembroPaiId = comunicacao.StoreId
            });
        }

        public void Adicionar(ComunicacaoViewModel comunicacao)
        {
            // Both ResponsavelCadastro and ResponsavelAlteracao come from the same AccountManager
            // value, and DataAlteracao is the current Brasília time from Util rather than anything
            // in the request.
            var newComunicacao = new ComunicacaoPostgreSql
            {
                MembroPaiId = comunicacao.StoreId,
                AniversarioDeCadastro = comunicacao.RegistrationBirthday,
                Ativo = comunicacao.Active,
                BemVindo = comunicacao.Welcome,
                BlackFriday = comunicacao.BlackFriday,
                Carnaval = comunicacao.Carnival,
                ConscienciaNegra = comunicacao.BlackConsciousness,
                Consumidor = comunicacao.Consumer,
                CyberMonday = comunicacao.CyberMonday,
                DataAlteracao = Util.DataHoraBrasilia,
                DiaDaMulher = comunicacao.WomansDay,
                DiaDasCriancas = comunicacao.ChildrensDay,
                DiaDasMaes = comunicacao.MothersDay,
                DiaDoCliente = comunicacao.CustomersDay,
                DiaDosNamorados = comunicacao.ValentinesDay,
                DiaDoSoldado = comunicacao.SoldiersDay,
                DiaDosPais = comunicacao.FathersDay,
                DiaDosSolteiros = comunicacao.SinglesDay,
                FelizAniversario = comunicacao.HappyBirthday,
                FelizAnoNovo = comunicacao.HappyNewYear,
                FelizNatal = comunicacao.MerryChristmas,
                FreteGratis = comunicacao.FreeShipping,
                IndicarAmigo = comunicacao.ReferFriend,
                NovembroAzul = comunicacao.BlueNovember,
                OrgulhoNerd = comunicacao.NerdPride,
                OutubroRosa = comunicacao.PinkOctober,
                Pascoa = comunicacao.Easter,
                ResponsavelAlteracao = comunicacao.AccountManager,
                ResponsavelCadastro = comunicacao.AccountManager,
                SaldoDePonto = comunicacao.PointBalance,
                SetembroAmarelo = comunicacao.YellowSeptember,
                Whatsapp = comunicacao.Whatsapp
            };

            // Validation runs on the finished entity, so the repository is reached only if Validar
            // returns normally; an exception here leaves nothing stored.
            ComunicacaoPostgreSqlValidation.Validar(newComunicacao);
            _comunicacaoRepository.Adicionar(newComunicacao);
        }
    }
}
