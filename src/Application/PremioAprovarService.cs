/*
 * Manages redemption-approval records: creating, updating, fetching, paged listing, migration, and
 * bulk approve and reject. Aprovar loops over the redemption ids. For each one it loads the
 * record, compares the member's pending points balance with the award's point cost, and on success
 * updates the pre-approval flag and adds a detail entry through PremioAprovarDetalheService.
 * Awards that fail the balance check are collected by name and reported in one exception after the
 * loop. Reprovar opens one RabbitMQ connection and channel for the whole batch. For each id it
 * clears the approval, adds a detail entry and publishes a rejection message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application;

public class PremioAprovarService : BaseService, IPremioAprovarService
{
    private readonly IPremioAprovarRepository _premioAprovarRepository;
    private readonly IPremioAprovarDetalheService _premioAprovarDetalheService;
    /// <summary>
    /// Used only by Reprovar, to publish one message per rejected redemption.
    /// </summary>
    private readonly IRabbitMqService _rabbitMqService;
    /// <summary>
    /// Supplies the member's pending balance for the check in Aprovar.
    /// </summary>
    private readonly IMotorDePontoRepository _motorDePontoRepository;
    /// <summary>
    /// Looks up the redeemed award to get its point cost and its name.
    /// </summary>
    private readonly IPremioRepository _premioRepository;

    public PremioAprovarService(IPremioAprovarRepository premioAprovarRepository,
                                IPremioAprovarDetalheService premioAprovarDetalheService,
                                IMotorDePontoRepository motorDePontoRepository,
                                IPremioRepository premioRepository,
                                IRabbitMqService rabbitMqService)
    {
        _premioAprovarRepository = premioAprovarRepository;
        _premioAprovarDetalheService = premioAprovarDetalheService;
        _motorDePontoRepository = motorDePontoRepository;
        _premioRepository = premioRepository;
        _rabbitMqService = rabbitMqService;
    }

    public void Adicionar(PremioAprovarViewModel premioAprovarViewModel)
    {
        var premio = new PremioAprovarPostgreSql
        {
            Ativo = premioAprovarViewModel.Active,
            DataCadastro = premioAprovarViewModel.DateRegister,
            ResponsavelCadastro = premioAprovarViewModel.AccountManager,
            MembroPaiId = premioAprovarViewModel.StoreId,
            Aprovado = premioAprovarViewModel.Approved,
            Documento = premioAprovarViewModel.Document.ToReplaceCpfCnpj(),
            ParceiroId = premioAprovarViewModel.PartnerId,
            Id = premioAprovarViewModel.Id,
            PremioId = premioAprovarViewModel.AwardId
        };
        PremioAprovarPostgreSqlValidation.Validar(premio);
        _premioAprovarRepository.Adicionar(premio);
    }

    public void Atualizar(PremioAprovarViewModel premioAprovarViewModel)
    {
        // Only these fields are populated. Document, award, partner and Ativo keep their default
        // values in the entity passed to Validar and Atualizar.
        var premio = new PremioAprovarPostgreSql
        {
            DataAlteracao = premioAprovarViewModel.DataChange,
            ResponsavelAlteracao = premioAprovarViewModel.ResponsibleForChange,
            Aprovado = premioAprovarViewModel.Approved,
            Id = premioAprovarViewModel.Id,
            MembroPaiId = premioAprovarViewModel.StoreId,
            ResponsavelCadastro = premioAprovarViewModel.AccountManager
        };
        PremioAprovarPostgreSqlValidation.Validar(premio);
        _premioAprovarRepository.Atualizar(premio);
    }

    public PremioAprovarPostgreSql Obter(PremioAprovarViewModel premioAprovarViewModel)
    {
        // An Id equal to its type's default is rejected before any query is run.
        if (premioAprovarViewModel.Id == default)
        {
            throw new Exception("Informe o id");
        }

        var premio = new PremioAprovarPostgreSql
        {
            Id = premioAprovarViewModel.Id
        };

        return _premioAprovarRepository.ObterPorId(premio);
    }

    public IEnumerable<AprovarResgateViewModel> BuscarPremiosResgatados(PremioAprovarViewModel premioAprovarViewModel)
    {
        // Both store id and document are required. The document is normalized only after the blank
        // check, so a whitespace-only value is rejected first.
        if (premioAprovarViewModel.StoreId == default)
        {
            throw new Exception("Informe loja id");
        }

        if (string.IsNullOrWhiteSpace(premioAprovarViewModel.Document))
        {
            throw new Exception("Informe o documento");
        }

        var premio = new PremioAprovarPostgreSql
        {
            Documento = premioAprovarViewModel.Document.ToReplaceCpfCnpj(),
            MembroPaiId = premioAprovarViewModel.StoreId
        };
        return _premioAprovarRepository.BuscarPremiosPorDocumento(premio);
    }

    public Resultado ListarPor(PremioAprovarViewModel obj)
    {
        // PreencherLimit runs before the store check, on the limit the caller sent.
        obj.PreencherLimit(obj.Limit);
        if (obj.StoreId.IsDefault())
        {
            throw new Exception("Informe loja id");
        }

        obj.Document = obj.Document.ToReplaceCpfCnpj();
        var premio = new PremioAprovarPostgreSql
        {
            Documento = obj.Document,
            MembroPaiId = obj.StoreId,
            Limit = obj.Limit,
            Offset = obj.Offset,
            PreAprovado = obj.PreApproved
        };
        // The page and the total come from two separate repository calls that use the same filter
        // entity. The total feeds the paging data in Resultado.
        var lista = _premioAprovarRepository.ListarPor(premio);
        var total = _premioAprovarRepository.ObterTotal(premio);
        return new Resultado(lista, total.TotalRegistros, obj.Limit, obj.Offset);
    }

    public IEnumerable<PremioAprovarPostgreSql> ListarParaAprovarOuReprovar(PremioAprovarViewModel viewModel)
    {
        // Only Limit and Offset are passed, so this listing is not limited to a store.
        // ListarParaReprovar below works the same way.
        return _premioAprovarRepository.BuscarPremiosParaAprovar(new PremioAprovarPostgreSql
        {
            Limit = viewModel.Limit,
            Offset = viewModel.Offset
        });
    }

    public IEnumerable<PremioAprovarPostgreSql> ListarParaReprovar(PremioAprovarViewModel viewModel)
    {
        return _premioAprovarRepository.BuscarPremiosParaReprovar(new PremioAprovarPostgreSql
        {
            Limit = viewModel.Limit,
            Offset = viewModel.Offset
        });
    }

    public void Finalizar(PremioAprovarViewModel viewModel)
    {
        // Finalizar builds the update from the view model, with no validation, and stamps the
        // current Brasília time.
        _premioAprovarRepository.Atualizar(new PremioAprovarPostgreSql
        {
            Aprovado = viewModel.Approved,
            PreAprovado = viewModel.PreApproved,
            Ativo = viewModel.Active,
            ResponsavelAlteracao = viewModel.AccountManager,
            MembroPaiId = viewModel.StoreId,
            Id = viewModel.Id,
            DataAlteracao = Util.DataHoraBrasilia
        });
    }

    public void Aprovar(AprovarReprovarResgateViewModel obj)
    {
        // An empty RescuesIds list throws. A null list makes Any throw ArgumentNullException.
        if (!obj.RescuesIds.Any())
        {
            throw new Exception("Informe o(s) id(s) do(s) resgate(s)");
        }

        // Holds the names of awards whose approval failed the balance check. Despite the variable
        // name, it does not hold stores.
        var lojasComSaldoInsulficiente = new List<string>(0);
        foreach (var rescueId in obj.RescuesIds)
        {
            var premioAprovar = new PremioAprovarPostgreSql
            {
                PreAprovado = obj.Approve,
                ResponsavelAlteracao = obj.AccountManager,
                MembroPaiId = obj.StoreId,
                Id = rescueId,
                ResponsavelCadastro = obj.AccountManager,
                Campos = "preaprovado, aprovado, ativo, id, documento, premioid"
            };

            var premio = _premioAprovarRepository.ObterPorId(premioAprovar);

            var motorDePonto = new MotorDePontoPostgreSql
                {
                    MembroPaiId = obj.StoreId,
                    Documento = premio.Documento.ToReplaceCpfCnpj()
                };
            
            // The member is identified by store and by the normalized document taken from the
            // loaded redemption.
            var clienteSaldoPendenteAprovar = _motorDePontoRepository.SaldoPendenteAprovar(motorDePonto);

            var premioPostgresSql = _premioRepository.ObterId(new PremioPostgreSql {Id = premio.PremioId});
            // SaldoADebitar is set to the award's cost before the check. For example, an award
            // worth 500 points asks SaldoDisponivelParaAprovarResgate whether 500 can be covered
            // by the pending balance.
            clienteSaldoPendenteAprovar.SaldoADebitar = premioPostgresSql.Pontos;
            if (!motorDePonto.SaldoDisponivelParaAprovarResgate(clienteSaldoPendenteAprovar))
            {
                // The award name is recorded and the loop moves to the next id, so this redemption
                // is neither updated nor given a detail entry.
                lojasComSaldoInsulficiente.Add(premioPostgresSql?.Nome);
                continue;
            }

            // PreAprovado takes obj.Approve. The update sends the entity built above, not the
            // loaded record.
            PremioAprovarPostgreSqlValidation.Validar(premioAprovar);
            _premioAprovarRepository.Atualizar(premioAprovar);

            var premioAprovarDetalhe = new PremioAprovarDetalheViewModel
            {
                AccountManager = obj.AccountManager,
                StoreId = obj.StoreId,
                Message = obj.Message,
                AwardAproveId = rescueId,
                AwardId = premio.PremioId
            };
            _premioAprovarDetalheService.Adicionar(premioAprovarDetalhe);
        }

        // The exception is thrown after the loop, so redemptions that passed are already updated
        // and logged. The message lists every award name that failed, joined with commas.
        if (lojasComSaldoInsulficiente.Any())
        {
            throw new Exception($"Saldo insuficiente para aprovar o(s) prêmio(s): {string.Join(", ", lojasComSaldoInsulficiente)}");
        }
    }

    public void Reprovar(AprovarReprovarResgateViewModel obj)
    {
        if (!obj.RescuesIds.Any())
        {
            throw new Exception("Informe o(s) id(s) do(s) resgate(s)");
        }

        var lojasComSaldoInsulficiente = new List<string>(0);
        // The connection and channel are created once for the batch and disposed when the method
        // returns, through the using declarations.
        var rabbitHolderViewModel = _rabbitMqService.RabbitConnectionViewModel(obj.AccountManager, _versao); 
        using var connection = _rabbitMqService.GetConnection(rabbitHolderViewModel);
        using var channel = connection.CreateModel();
        // The same customized queue name is used below as both queue and routing key.
        var queue = rabbitHolderViewModel.QueueCustomizada("RESGATE-REPROVADO");
        foreach (var rescueId in obj.RescuesIds)
        {
            var premioCancelar = new PremioAprovarPostgreSql
            {
                PreAprovado = obj.Approve,
                ResponsavelAlteracao = obj.AccountManager,
                MembroPaiId = obj.StoreId,
                Id = rescueId,
                ResponsavelCadastro = obj.AccountManager,
                Campos = "preaprovado, aprovado, ativo, id, documento, premioid"
            };

            var premio = _premioAprovarRepository.ObterPorId(premioCancelar);
            // A missing redemption throws with this message. Earlier ids in the batch stay updated
            // and published.
            Util.IsNullWithException(premio, "Nenhum prêmio encontrado.");
            // The loaded record is the one updated. Aprovado becomes null and PreAprovado false,
            // whatever obj.Approve says.
            premio.Aprovado = null;
            premio.PreAprovado = false;
            premio.ResponsavelAlteracao = obj.AccountManager;
            premio.DataAlteracao = Util.DataHoraBrasilia;
            _premioAprovarRepository.Atualizar(premio);

            var premioAprovarDetalhe = new PremioAprovarDetalheViewModel
            {
                AccountManager = obj.AccountManager,
                StoreId = obj.StoreId,
                Message = obj.Message,
                AwardAproveId = rescueId,
                AwardId = premio.PremioId
            };
            _premioAprovarDetalheService.Adicionar(premioAprovarDetalhe);

            // The message is published after the database update and the detail entry. Its body is
            // the JSON of the redemption id.
            _rabbitMqService.Send(channel,new SendRabbitMq
            {
                Queue = queue,
                RoutingKey = queue,
                Message = new ReprovarResgateViewModel {PremioAprovarId = rescueId}.ObjectToJsonString()
            });
        }

        if (lojasComSaldoInsulficiente.Any())
        {
            throw new Exception($"Saldo insuficiente para aprovar o(s) prêmio(s): {string.Join(", ", lojasComSaldoInsulficiente)}");
        }
    }

    public void Migrar(PremioAprovarViewModel obj)
    {
        // Unlike Adicionar, Migrar also copies the change author, change date and PreAprovado, and
        // it goes to the repository's Migrar.
        var premio = new PremioAprovarPostgreSql
        {
            Ativo = obj.Active,
            DataCadastro = obj.DateRegister,
            ResponsavelCadastro = obj.AccountManager,
            ResponsavelAlteracao = obj.ResponsibleForChange,
            DataAlteracao = obj.DataChange,
            MembroPaiId = obj.StoreId,
            Aprovado = obj.Approved,
            Documento = obj.Document.ToReplaceCpfCnpj(),
            ParceiroId = obj.PartnerId,
            Id = obj.Id,
            PremioId = obj.AwardId,
            PreAprovado = obj.PreApproved,
        };
        PremioAprovarPostgreSqlValidation.Validar(premio);
        _premioAprovarRepository.Migrar(premio);
    }
}
