/*
 * SQL contract for Loja stores. It covers listings, lookups by id, usuario, cpfCnpj or fcmToken,
 * login, inserts and updates, plus updates to the total-client count and AgendorId.
 */
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface ILojaRepository : IBaseSqlRepository<Loja>
    {
        IEnumerable<Loja> ListarGiraLeadOld();
        IEnumerable<Loja> Listar();
        IEnumerable<Loja> ListarPorCpfCnpj(string cpfCnpj);
        Loja ObterPorFcmToken(string fcmToken);
        void Atualizar(Loja loja);
        /// <summary>
        /// Overloads the base Adicionar(string, IDictionary) rather than hiding it, and returns a
        /// Guid instead of an int.
        /// </summary>
        Guid Adicionar(Loja loja);
        void AtualizarTotalCliente(Loja request);
        Loja Login(Loja request);
        Loja ObterPorId(Guid id);
        Loja ObterPorUsuario(string usuario);
        Loja ObterAgendorPorId(Guid id);
        /// <summary>
        /// Receives the Agendor id as a string and the loja id as a Guid.
        /// </summary>
        void AtualizarAgendorId(string idAgendor, Guid lojaId);
    }
}
