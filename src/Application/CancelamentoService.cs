/*
 * Records why a store cancelled, as one field per reason plus a note and the name of the new
 * platform, and reads the cancellation back by store id.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Application
{
    public class CancelamentoService : ICancelamentoService
    {
        private ICancelamentoRepository _cancelamentoRepository;

        public CancelamentoService(ICancelamentoRepository cancelamentoRepository)
        {
            _cancelamentoRepository = cancelamentoRepository;
        }

        /// <summary>
        /// Only StoreId is copied into the probe, so the repository matches by store alone.
        /// </summary>
        public CancelamentoPostgreSql Obter(CancelamentoViewModel cancelamento)
        {
            return _cancelamentoRepository.Obter(new CancelamentoPostgreSql { MembroPaiId = cancelamento.StoreId });
        }

        public void Adicionar(CancelamentoViewModel cancelamento)
        {
            // Both the creator and the changer are the request's AccountManager, and the dates
            // come from the view model rather than being set here.
            var sql = new CancelamentoPostgreSql
            {
                Ativo = cancelamento.Active,
                DataAlteracao = cancelamento.DataChange,
                DataCadastro = cancelamento.DateRegister,
                ResponsavelAlteracao = cancelamento.AccountManager,
                ResponsavelCadastro = cancelamento.AccountManager,
                AcheiCaro = cancelamento.VeryExpensive,
                LimitacoesDeServicos = cancelamento.LimitationsOnServices,
                LojaFaliu = cancelamento.ShopBankrupt,
                MembroPaiId = cancelamento.StoreId,
                MudeiDePlataforma = cancelamento.ChangePlataform,
                NaoTenhoMaisInteresse = cancelamento.NotInterestedAnymore,
                NovaPlataforma = cancelamento.NewPlatform,
                TenhoOutroFornecedor = cancelamento.HaveAnotherSupplier,
                Observacao = cancelamento.Note
            };

            // Validation throws before the repository is called, so an invalid request stores
            // nothing.
            CancelamentoPostgreSqlValidation.Validar(sql);

            _cancelamentoRepository.Adicionar(sql);
        }
    }
}
