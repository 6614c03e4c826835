/*
 * Declares a contract over MensagemAprovacao records in which each member takes a
 * MensagemAprovacaoViewModels. Adicionar returns nothing, Listar returns a sequence and Obter
 * returns a single record.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMensagemAprovacaoService
    {
        void Adicionar(MensagemAprovacaoViewModels mensagem);
        IEnumerable<MensagemAprovacao> Listar(MensagemAprovacaoViewModels mensagem);
        MensagemAprovacao Obter(MensagemAprovacaoViewModels mensagem);
    }
}
