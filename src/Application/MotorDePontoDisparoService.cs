/*
 * Thin pass-through over the points-engine dispatch repository. Each method forwards its argument,
 * if it has one, and returns the repository's result unchanged, adding no checks of its own.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class MotorDePontoDisparoService : IMotorDePontoDisparoService
    {
        private readonly IMotorDePontoDisparoRepository _motorDePontoDisparoRepository;
        public MotorDePontoDisparoService(IMotorDePontoDisparoRepository motorDePontoDisparoRepository)
        {
            _motorDePontoDisparoRepository = motorDePontoDisparoRepository;
        }
        public bool ExisteDisparoDisponivel(Guid lojaId)
        {
            return  _motorDePontoDisparoRepository.ExisteDisparoDisponivel(lojaId);
        }
        public void Atualizar(MotorDePontoDisparoPostgreSql motor)
        {
            _motorDePontoDisparoRepository.Atualizar(motor);
        }
        public void Delete()
        {
             // Takes no filter, so what gets removed is decided entirely by the repository.
             _motorDePontoDisparoRepository.Delete();
        }
        public IEnumerable<MotorDePontoDisparoPostgreSql> Listar(MotorDePontoDisparoPostgreSql motor)
        {
            return  _motorDePontoDisparoRepository.Listar(motor);
        }
        public void PrepararDisparoSaldo()
        {
             // Takes no arguments and returns nothing. Preparing the balance dispatches happens
             // entirely in the repository.
             _motorDePontoDisparoRepository.PrepararDisparoSaldo();
        }
    }
}
