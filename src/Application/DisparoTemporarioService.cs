/*
 * Records temporary dispatches for later listing and removal, and counts each recorded dispatch in
 * a separate e-mail dispatch total.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class DisparoTemporarioService : IDisparoTemporarioReportService
    {
        private readonly IDisparoTemporarioRepository _disparoTemporarioRepository;
        private readonly ITotalDisparoEmailService _totalDisparoEmailService;

        public DisparoTemporarioService(IDisparoTemporarioRepository disparoTemporarioRepository, ITotalDisparoEmailService totalDisparoEmailService)
        {
            _disparoTemporarioRepository = disparoTemporarioRepository;
            _totalDisparoEmailService = totalDisparoEmailService;
        }

        public void Adicionar(DisparoTemporarioPostgreSql obj)
        {
            // The counter row, with Total 1 for the store and dispatch type and a Brasília
            // timestamp, is written first; a failure there is only logged, so the dispatch itself
            // is still stored.
            try
            {
                _totalDisparoEmailService.Adicionar(new TotalDisparoEmail
                {
                    Id = Guid.NewGuid(),
                    MembroPaiId = obj.MembroPaiId,
                    Tipo = obj.Tipo,
                    Total = 1,
                    DataCadastro = Packages.Common.Helpers.Util.DataHoraBrasilia
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine($"void adicionar(disparotemporariopostgresql obj): {ex.Message}");
            }

            // The document is normalized with ToReplaceCpfCnpj before saving, so stored rows carry
            // the normalized form.
            obj.Documento = Packages.Common.Helpers.Util.ToReplaceCpfCnpj(obj.Documento);
            _disparoTemporarioRepository.Adicionar(obj);
        }

        /// <summary>
        /// The remaining members pass straight through to the repository.
        /// </summary>
        public IEnumerable<DisparoTemporarioPostgreSql> Listar(int limit) => _disparoTemporarioRepository.Listar(limit);

        public DisparoTemporarioViewModel ObterTotal(Guid lojaId) => _disparoTemporarioRepository.ObterTotal(lojaId);

        public void Remover(DisparoTemporarioPostgreSql obj) => _disparoTemporarioRepository.Remover(obj);
    }
}
