/*
 * Stores and looks up a member's level record for a given store and document. Adicionar normalizes
 * the document, asks Obter for the current record, replaces its level configuration, messages and
 * audit fields with the view model's values, validates it and passes it to the repository. Obter
 * queries the repository by store and normalized document. When nothing is stored, it builds a
 * record from the store's level 1 settings, but only if that level is active. Both methods write
 * the normalized document back into the caller's view model.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application;

public class NivelMembroService : INivelMembroService
{
    private readonly INivelMembroRepository _nivelClienteRepository;
    private readonly ILojaNivelService _lojaNivelService;

    public NivelMembroService(INivelMembroRepository nivelClienteRepository, ILojaNivelService lojaNivelService)
    {
        _nivelClienteRepository = nivelClienteRepository;
        _lojaNivelService = lojaNivelService;
    }

    public void Adicionar(NivelMembroViewModel obj)
    {
        // The normalized value is written back to obj, so Obter and every later read of
        // obj.Document see the same form.
        obj.Document = obj.Document.ToReplaceCpfCnpj();
        // The initializer runs only when Obter returns null, meaning no stored record and no
        // active level 1. A stored or level-1 record keeps its other values, apart from the fields
        // overwritten below.
        var nivelCliente = Obter(obj)
                           ?? new NivelMembroPostgreSql
                           {
                               MembroPaiId = obj.StoreId,
                               Documento = obj.Document,
                               UserAgent = obj.UserAgent,
                               Ativo = obj.Active,
                               Mensagem = obj.Message,
                               MensagemUsa = obj.MessageUsa,
                               ResponsavelCadastro = obj.AccountManager,
                               ResponsavelAlteracao = obj.AccountManager
                           };

        // The level configuration always comes from the view model. It replaces whatever Obter
        // returned, including a configuration built from the store's level 1.
        nivelCliente.ConfiguracaoNivel = new ConfiguracaoNivelClientePostgreSql
                                         {
                                             Descricao = obj.Level.Description,
                                             DescricaoUsa = obj.Level.DescriptionUsa,
                                             Ordem = obj.Level.Order,
                                             Pontos = obj.Level.Points
                                         };

        // PreencherConfiguracao receives the configuration assigned just above, so that assignment
        // must come first.
        nivelCliente.PreencherConfiguracao(nivelCliente.ConfiguracaoNivel);
        nivelCliente.Documento = obj.Document;
        nivelCliente.Mensagem = obj.Message;
        nivelCliente.MensagemUsa = obj.MessageUsa;
        nivelCliente.Ativo = obj.Active;
        nivelCliente.DataAlteracao = Util.DataHoraBrasilia;
        nivelCliente.ResponsavelAlteracao = obj.AccountManager;
        // ResponsavelCadastro is overwritten with the account manager even when Obter returned an
        // existing record.
        nivelCliente.ResponsavelCadastro = obj.AccountManager;
        // Validation comes before the repository call. An existing record and a new one both go
        // through the same repository Adicionar.
        NivelMembroPostgreSqlValidation.Validar(nivelCliente);

        _nivelClienteRepository.Adicionar(nivelCliente);
    }

    public NivelMembroPostgreSql Obter(NivelMembroViewModel nivelClienteViewModel)
    {
        // The view model's document is normalized in place, not only in the query.
        nivelClienteViewModel.Document = nivelClienteViewModel.Document.ToReplaceCpfCnpj();
        var nivelCliente = _nivelClienteRepository.Obter(new NivelMembroPostgreSql
        {
            MembroPaiId = nivelClienteViewModel.StoreId,
            Documento = nivelClienteViewModel.Document
        });

        if (nivelCliente == null)
        {
            // Fallback: the store's level 1 entry is used as the member's starting level.
            var nivelLoja = _lojaNivelService.Obter(new LojaNivelViewModel { StoreId = nivelClienteViewModel.StoreId, Level = 1 });
            // The property pattern matches only when nivelLoja is non-null and Ativo is true, so
            // an inactive or missing level 1 leaves nivelCliente null.
            if (nivelLoja is {Ativo: true})
            {
                nivelCliente = new NivelMembroPostgreSql
                {
                    Ativo = nivelLoja.Ativo,
                    Mensagem = nivelLoja.MensagemCurta,
                    MensagemUsa = nivelLoja.MensagemCurtaUsa,
                    Documento = nivelClienteViewModel.Document,
                    MembroPaiId = nivelClienteViewModel.StoreId,
                    ResponsavelAlteracao = nivelClienteViewModel.Document,
                    ResponsavelCadastro = nivelClienteViewModel.Document,
                    ConfiguracaoNivel = new ConfiguracaoNivelClientePostgreSql
                                        {
                                            Descricao = nivelLoja.Nome,
                                            DescricaoUsa = nivelLoja.NomeUsa,
                                            Ordem = nivelLoja.Nivel,
                                            Pontos = nivelLoja.Pontos
                                        }
                };
                // Nivel holds the configuration serialized to a JSON string, next to the object
                // form in ConfiguracaoNivel.
                nivelCliente.Nivel = nivelCliente.ConfiguracaoNivel.ObjectToJsonString();
            }
        }
        // The null-conditional skips PreencherResultado and returns null when no record exists and
        // no active level 1 was found.
        nivelCliente?.PreencherResultado(nivelCliente);
        return nivelCliente;
    }
}
