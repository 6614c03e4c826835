/*
 * Declares a generic Mongo repository for any BaseMongo subtype. A TClass instance serves both as
 * the record to write and as the input for counts, lookups and listings; deletion goes by
 * ObjectId.
 */
using LordaVio.Shared.Domain.Entities;
using MongoDB.Bson;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Mongo
{
    public interface IBaseMongoRepository<TClass> where TClass : BaseMongo
    {
        long Count(TClass request);
        void Adicionar(IList<TClass> request);
        Task AdicionarAsync(TClass request);
        long ListarTotalRegistros(TClass request);
        /// <summary>
        /// Paging defaults differ: ListarPaginado starts skip at 1 and the Listar overload at 0,
        /// both with limit 20.
        /// </summary>
        List<TClass> ListarPaginado(TClass request, int skip = 1, int limit = 20);
        void Adicionar(TClass request);
        void Atualizar(TClass request);
        List<TClass> Listar(TClass request);
        List<TClass> Listar(TClass request, int skip = 0, int limit = 20);
        TClass Obter(TClass request);
        void Deletar(ObjectId objectId);
    }
}
