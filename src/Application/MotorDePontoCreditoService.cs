/*
 * Records points-engine credit entries keyed by Chave, translating the English-named view model
 * into the PostgreSQL entity. Creditar and Estornar fetch an entry by key, change one flag, stamp
 * the editor and the Brasília time, and pass the entry back to the repository's Adicionar. Listar
 * builds a filter from the store and the two status flags.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class MotorDePontoCreditoService : IMotorDePontoCreditoService
    {
        private readonly IMotorDePontoCreditoRepository _motorDePontoCreditoRepository;
        public MotorDePontoCreditoService(IMotorDePontoCreditoRepository motorDePontoCreditoRepository)
        {
            _motorDePontoCreditoRepository = motorDePontoCreditoRepository;
        }
        public void Adicionar(MotorDePontosCreditoViewModel obj)
        {
            // DataAlteracao comes from the caller's DataChange rather than the clock.
            // AccountManager fills both the creator field and the editor field.
            MotorDePontoCreditoPostgreSql oCredito = new MotorDePontoCreditoPostgreSql()
            {
                Ativo = obj.Active,
                Chave = obj.Key,
                Credito = obj.Credit,
                Creditado = obj.Credited,
                DataAlteracao = obj.DataChange,
                UserAgent = obj.UserAgent,
                DataCadastro = obj.DateRegister,
                MembroPaiId = obj.StoreId,
                Observacao = obj.Note,
                Tipo = obj.Type,
                Pontos = obj.Points,
                Parceiro = obj.Partner,
                Estornado = obj.Reversed,
                Documento = obj.Document,
                ResponsavelCadastro = obj.AccountManager,
                ResponsavelAlteracao = obj.AccountManager
            };
           _motorDePontoCreditoRepository.Adicionar(oCredito);
        }
        public void Creditar(MotorDePontosCreditoViewModel obj)
        {
            // Only Chave is set, so the lookup is by key alone. An entry must already exist: with
            // no match, the assignment below throws NullReferenceException.
            MotorDePontoCreditoPostgreSql oCredito = _motorDePontoCreditoRepository.Obter(new MotorDePontoCreditoPostgreSql()
            {
                Chave = obj.Key
            });
            oCredito.Creditado = obj.Credited;
            oCredito.ResponsavelAlteracao = obj.AccountManager;
            oCredito.DataAlteracao = Util.DataHoraBrasilia;
            _motorDePontoCreditoRepository.Adicionar(oCredito);
        }
        public  void Estornar(MotorDePontosCreditoViewModel obj)
        {
            MotorDePontoCreditoPostgreSql oCredito = _motorDePontoCreditoRepository.Obter(new MotorDePontoCreditoPostgreSql()
            {
                Chave = obj.Key
            });
            // Only the reversal flag changes here. Creditado keeps its stored value, so an entry
            // can end up both credited and reversed.
            oCredito.Estornado = obj.Reversed;
            oCredito.ResponsavelAlteracao = obj.AccountManager;
            oCredito.DataAlteracao = Util.DataHoraBrasilia;
           _motorDePontoCreditoRepository.Adicionar(oCredito);
        }

        public IEnumerable<MotorDePontoCreditoPostgreSql> Listar(MotorDePontosCreditoViewModel obj)
        {
            // Only store, reversed and credited are set on the filter object; every other field
            // keeps its default value.
            MotorDePontoCreditoPostgreSql oCredito = new MotorDePontoCreditoPostgreSql()
            {
                MembroPaiId = obj.StoreId,
                Estornado = obj.Reversed,
                Creditado = obj.Credited
            };
            return  _motorDePontoCreditoRepository.Listar(oCredito);
        }
    }
}
