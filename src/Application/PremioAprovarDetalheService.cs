/*
 * Wraps the repository for award-approval detail entries, which record who approved or rejected a
 * redemption and with what message. Obter filters only by approval id. Finalizar passes the
 * decision to the repository's Aprovar, with the current Brasília time and no validation.
 * Adicionar validates a new entry before storing it. PremioAprovarService calls Adicionar once for
 * each redemption it approves or rejects.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application;

public class PremioAprovarDetalheService : IPremioAprovarDetalheService
{
    private readonly IPremioAprovarDetalheRepository _premioAprovarDetalheRepository;

    public PremioAprovarDetalheService(IPremioAprovarDetalheRepository premioAprovarDetalheRepository)
    {
        _premioAprovarDetalheRepository = premioAprovarDetalheRepository;
    }

    public PremioAprovarDetalhePostgreSql Obter(PremioAprovarDetalheViewModel obj)
    {
        // Only PremioAprovarId is set on the filter entity, so any other fields on obj are
        // ignored.
        return _premioAprovarDetalheRepository.Obter(new PremioAprovarDetalhePostgreSql { PremioAprovarId = obj.AwardAproveId });
    }

    public void Finalizar(PremioAprovarDetalheViewModel viewModel)
    {
        // DataAlteracao is stamped here rather than taken from the view model.
        _premioAprovarDetalheRepository.Aprovar(new PremioAprovarDetalhePostgreSql
        {
            Id = viewModel.Id,
            PremioAprovarId = viewModel.AwardAproveId,
            PremioId = viewModel.AwardId,
            DataAlteracao = Util.DataHoraBrasilia,
            Aprovado = viewModel.Aproved,
            ResponsavelAlteracao = viewModel.AccountManager,
            MembroPaiId = viewModel.StoreId
        });
    }

    public void Adicionar(PremioAprovarDetalheViewModel obj)
    {
        var entity = new PremioAprovarDetalhePostgreSql
        {
            Id = obj.Id,
            Mensagem = obj.Message,
            PremioId = obj.AwardId,
            PremioAprovarId = obj.AwardAproveId,
            Ativo = obj.Active,
            ResponsavelCadastro = obj.AccountManager,
            DataCadastro = obj.DateRegister,
            MembroPaiId = obj.StoreId
        };
        PremioAprovarDetalheValidation.Validar(entity);
        _premioAprovarDetalheRepository.Adicionar(entity);
    }
    
}
