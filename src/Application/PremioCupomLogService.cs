/*
 * Handles the log of award coupons. Adicionar converts the view model into an entity, validates it
 * and stores it. MarcarCupomComoUtilizado flags a coupon as used, identified by store, normalized
 * document and code. The listing methods pass store and paging to the repository, but
 * ListarCuponsDooca passes only paging. Listar, Obter and ObterRelatorio wrap their results in a
 * Resultado built without a total count.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application;

public class PremioCupomLogService : IPremioCupomLogService
{
    private readonly IPremioCupomLogRepository _premioCupomLogRepository;

    public PremioCupomLogService(IPremioCupomLogRepository premioCupomLogRepository)
    {
        _premioCupomLogRepository = premioCupomLogRepository;
    }

    public void Adicionar(PremioCupomLogViewModel obj)
    {
        var premioCupomLog = new PremioCupomLogPostgreSql();
        // The entity fills itself from the view model, so it must be converted before validation.
        premioCupomLog.ConverterViewParaEntidade(obj);
        PremioCupomLogPostgreSqlValidation.Validar(premioCupomLog);
        _premioCupomLogRepository.Adicionar(premioCupomLog);
    }

    public IEnumerable<PremioCupomLogPostgreSql> ListarParaDisparo(PremioCupomLogViewModel obj)
    {
        return _premioCupomLogRepository.ListarParaDisparo(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Limit = obj.Limit,
            Offset = obj.Offset
        });
    }

    public void MarcarCupomComoUtilizado(PremioCupomLogViewModel obj)
    {
        // The coupon to mark is chosen by store, normalized document and code. Usado is always
        // true, and the change time is the current Brasília time.
        _premioCupomLogRepository.MarcarCupomComoUtilizado(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Documento = obj.Document.ToReplaceCpfCnpj(),
            Codigo = obj.Code,
            Usado = true,
            ResponsavelAlteracao = obj.AccountManager,
            DataAlteracao = Util.DataHoraBrasilia
        });
    }

    public Resultado Listar(PremioCupomLogViewModel obj)
    {
        var lista = _premioCupomLogRepository.Listar(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Limit = obj.Limit,
            Offset = obj.Offset
        });
        // The Resultado constructor takes no total here, unlike PremioAprovarService.ListarPor,
        // which asks the repository for a count.
        return new Resultado(lista, obj.Limit, obj.Offset);
    }

    public IEnumerable<PremioCupomLogPostgreSql> ListarCuponsNaoUtilizados(PremioCupomLogViewModel obj)
    {
        return _premioCupomLogRepository.ObterPremiosNaoUtilizados(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Limit = obj.Limit,
            Offset = obj.Offset
        });
    }

    public IEnumerable<PremioCupomLogPostgreSql> ListarCuponsDooca(PremioCupomLogViewModel obj)
    {
        // No MembroPaiId is set, so this listing covers every store, paged only by Limit and
        // Offset.
        return _premioCupomLogRepository.ListarCuponsDooca(new PremioCupomLogPostgreSql
        {
            Limit = obj.Limit,
            Offset = obj.Offset
        });
    }

    public Resultado Obter(PremioCupomLogViewModel obj)
    {
        var lista = _premioCupomLogRepository.Obter(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Documento = obj.Document.ToReplaceCpfCnpj(),
            Limit = obj.Limit,
            Offset = obj.Offset
        });
        return new Resultado(lista, obj.Limit, obj.Offset);
    }

    public Resultado ObterRelatorio(PremioCupomLogViewModel obj)
    {
        var lista = _premioCupomLogRepository.ObterRelatorio(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Documento = obj.Document.ToReplaceCpfCnpj(),
            Codigo = obj.Code,
            Limit = obj.Limit,
            Offset = obj.Offset
        });
        return new Resultado(lista, obj.Limit, obj.Offset);
    }

    public IEnumerable<PremioCupomLogPostgreSql> ListarParaExportar(PremioCupomLogViewModel obj)
    {
        return _premioCupomLogRepository.ListarParaExportar(new PremioCupomLogPostgreSql
        {
            MembroPaiId = obj.StoreId,
            Limit = obj.Limit,
            Offset = obj.Offset
        });
    }

    public void Migrar()
    {
        // Takes no arguments; the whole migration is left to the repository.
        _premioCupomLogRepository.Migrar();
    }
}
