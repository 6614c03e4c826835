/*
 * Contract for store SMS records. Two Adicionar overloads take either a DataSmsModel or an
 * SmsModel, together with a membroPaiId and a token.
 */
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaSmsService
    {
        void Adicionar(DataSmsModel model, Guid membroPaiId, string token);
        void Adicionar(SmsModel model, Guid membroPaiId, string token);
        /// <summary>
        /// Despite its name, Listar returns a single LojaSmsPostgreSql, not a sequence. Obter
        /// additionally narrows by the sent flag.
        /// </summary>
        LojaSmsPostgreSql Listar(Guid storeId);
        LojaSmsPostgreSql Obter(Guid storeId, bool sent);
    }
}
