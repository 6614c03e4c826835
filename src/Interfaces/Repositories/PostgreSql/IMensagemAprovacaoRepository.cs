/*
 * Declares Adicionar, Listar and Obter over MensagemAprovacao, each taking one MensagemAprovacao,
 * added to the members of IBasePostgreSqlWriteReadOnlyRepository. Only Listar returns a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMensagemAprovacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(MensagemAprovacao mensagem);
        IEnumerable<MensagemAprovacao> Listar(MensagemAprovacao mensagem);
        MensagemAprovacao Obter(MensagemAprovacao mensagem);

    }
}
