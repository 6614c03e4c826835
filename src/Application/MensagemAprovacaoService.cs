/*
 * Stores and reads approval messages per store through IMensagemAprovacaoRepository, mapping the
 * view model's fields onto a MensagemAprovacao entity.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Application
{
    public class MensagemAprovacaoService : IMensagemAprovacaoService
    {
        private readonly IMensagemAprovacaoRepository _mensagemAprovacaoRepository;

        public MensagemAprovacaoService(IMensagemAprovacaoRepository mensagemAprovacaoRepository)
        {
            _mensagemAprovacaoRepository = mensagemAprovacaoRepository;
        }

        /// <summary>
        /// Each call builds a new entity with a fresh Guid, so repeated calls with the same text
        /// each get their own id.
        /// </summary>
        public void Adicionar(MensagemAprovacaoViewModels mensagem)
        {
            _mensagemAprovacaoRepository.Adicionar(new MensagemAprovacao
            {
                Id = Guid.NewGuid(),
                MembroPaiId = mensagem.StoreId,
                Mensagem = mensagem.Message,
                Ativo = mensagem.Active,
                ResponsavelCadastro = mensagem.AccountManager,
            });
        }

        /// <summary>
        /// Listar and Obter filter the same way, by store and active flag. Obter returns a single
        /// MensagemAprovacao instead of a sequence.
        /// </summary>
        public IEnumerable<MensagemAprovacao> Listar(MensagemAprovacaoViewModels mensagem)
        {
            return _mensagemAprovacaoRepository.Listar(new MensagemAprovacao { MembroPaiId = mensagem.StoreId, Ativo = mensagem.Active });
        }

        public MensagemAprovacao Obter(MensagemAprovacaoViewModels mensagem)
        {
            return _mensagemAprovacaoRepository.Obter(new MensagemAprovacao { MembroPaiId = mensagem.StoreId, Ativo = mensagem.Active });
        }
    }
}
