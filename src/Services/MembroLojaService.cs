/*
 * Validates a MembroLoja and, when it passes, inserts it through the injected repository; an
 * invalid object raises an Exception naming the required fields and is never added.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroLojaService : IMembroLojaService
    {
        private readonly IMembroLojaRepository _membroLojaRepository;

        public MembroLojaService(IMembroLojaRepository membroLojaRepository)
        {
            _membroLojaRepository = membroLojaRepository;
        }

        public void Adicionar(MembroLoja obj)
        {
            // Validation runs before the insert, so the repository only receives objects that
            // MembroLojaValidation accepts.
            if (!MembroLojaValidation.Validar(obj))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Id, Membro Pai Id e Responsável cadastro"));

            _membroLojaRepository.Adicionar(obj);
        }
    }
}
