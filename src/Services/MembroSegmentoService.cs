/*
 * Reads a member's segment by store id and inserts new member-segment links through the
 * repository. Adicionar fills an empty segment id with a fixed default before validating. It then
 * inserts the object, or throws when validation fails.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroSegmentoService : IMembroSegmentoService
    {
        private readonly IMembroSegmentoRepository _membroSegmentoRepository;

        public MembroSegmentoService(IMembroSegmentoRepository membroSegmentoRepository)
        {
            _membroSegmentoRepository = membroSegmentoRepository;
        }

        public MembroSegmento Obter(Guid lojaId)
        {
            return _membroSegmentoRepository.Obter(lojaId);
        }

        public void Adicionar(MembroSegmento obj)
        {
            // An unset SegmentoId is replaced before validation runs, so a missing segment alone
            // does not cause the validation error. The caller's object is changed in place.
            if (obj.SegmentoId == default(Guid))
            {
                // SEGMENTO PADRÃO
                obj.SegmentoId = Guid.Parse("cefe5347-4ee7-4878-8530-c18d708e726f");
            }
            if (!MembroSegmentoValidation.Validar(obj))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Id, Segmento Id e Responsável cadastro"));

            _membroSegmentoRepository.Adicionar(obj);
        }
    }
}
