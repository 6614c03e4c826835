namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    /// <summary>
    /// Classe de serviço de promoção vtex.
    /// </summary>
    /// <seealso cref="IPromocaoVtexService" />
    public class PromocaoVtexService : IPromocaoVtexService
    {
        /// <summary>
        /// Every operation is forwarded to this repository unchanged, so lookup, matching and
        /// persistence rules all come from its implementation.
        /// </summary>
        private readonly IPromocaoVtexRepository _promocaoVtexRespository;

        /// <summary>
        /// Initializes a new instance of the <see cref="PromocaoVtexService"/> class.
        /// </summary>
        /// <param name="promocaoVtexRespository">The promocaovtex respository.</param>
        public PromocaoVtexService(IPromocaoVtexRepository promocaoVtexRespository)
        {
            // The repository is stored as given; a null one only fails at the first method call,
            // with a NullReferenceException.
            _promocaoVtexRespository = promocaoVtexRespository;
        }

        /// <summary>
        /// Adicionars the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Adicionar(PromocaoVtexPostgreSql obj)
        {
            // No validation happens here; the object reaches the repository exactly as received.
            _promocaoVtexRespository.Adicionar(obj);
        }

        /// <summary>
        /// Obters the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public PromocaoVtexPostgreSql Obter(PromocaoVtexPostgreSql obj)
        {
            return _promocaoVtexRespository.Obter(obj);
        }

        /// <summary>
        /// Obters the by.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public PromocaoVtexPostgreSql ObterPorPromocao(PromocaoVtexPostgreSql obj)
        {
            // Obter, ObterPor and ObterPorPromocao each call their matching repository method, so
            // keep the pairing when adding new lookups.
            return _promocaoVtexRespository.ObterPorPromocao(obj);
        }

        /// <summary>
        /// Obters the by.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public PromocaoVtexPostgreSql ObterPor(PromocaoVtexPostgreSql obj)
        {
            return _promocaoVtexRespository.ObterPor(obj);
        }
    }
}
