/*
 * Declares a contract keyed by a get-only Guid Parceiro, with an AdicionarOld and four Adicionar
 * overloads, each taking a partner view model.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IParceiroService
    {
        Guid Parceiro { get; }
        /// <summary>
        /// AdicionarOld and the ClienteParceiroViewModel overload of Adicionar take the same input
        /// but return different types, MembroCliente and MembroClientePostgreSql. The other three
        /// overloads return nothing.
        /// </summary>
        MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel);
        MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel);
        void Adicionar(CupomParceiroViewModel cupomParceiroViewModel);
        void Adicionar(ScriptParceiroViewModel scriptParceiroViewModel);
        void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel);
    }
}
