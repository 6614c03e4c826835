/*
 * Adds MotorDePontoDetalhe records by passing them straight to the injected repository. Unlike the
 * other services here, it derives from BaseService and does no validation or defaulting before the
 * insert.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class MotorDePontoDetalheService : BaseService, IMotorDePontoDetalheService
    {
        private readonly IMotorDePontoDetalheRepository _motorDePontoDetalheRepository;

        public MotorDePontoDetalheService(IMotorDePontoDetalheRepository motorDePontoDetalheRepository)
        {
            _motorDePontoDetalheRepository = motorDePontoDetalheRepository;
        }

        public void Adicionar(MotorDePontoDetalhe obj)
        {
            _motorDePontoDetalheRepository.Adicionar(obj);
        }
    }
}
