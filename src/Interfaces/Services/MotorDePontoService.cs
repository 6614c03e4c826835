/*
 * Declares the contract around MotorDePonto records: listing and lookup calls, a family of Pontuar
 * methods, and the Saldo, Resgatar and Estornar operations. Most members take a whole MotorDePonto
 * as the request object. Saldo and SaldoEmReaisDisponivelParaResgate take a Guid with a string
 * instead. ExecutarAntesDoDisparoDeEmailDeSaldo takes and returns nothing, so anything it does is
 * up to the implementation.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMotorDePontoService
    {
        void ExecutarAntesDoDisparoDeEmailDeSaldo();

        /// <summary>
        /// The two ListarParaMigracao overloads differ only by the leading Guid. Both take two long
        /// paging values in the order pagina, totalPorPagina.
        /// </summary>
        IEnumerable<MotorDePonto> ListarParaMigracao(Guid membroPaiId, long pagina, long totalPorPagina);

        IEnumerable<MotorDePonto> ListarParaMigracao(long pagina, long totalPorPagina);

        /// <summary>
        /// Its parameter list is identical to ListarTodos (pagina, totalPorPagina, tipo), so call
        /// sites tell the two apart only by name.
        /// </summary>
        IList<MotorDePonto> ListarTodosSemDetalhe(long pagina, long totalPorPagina, int tipo);

        MotorDePonto ObterPorChave(MotorDePonto request);

        IEnumerable<MotorDePonto> ListarClientesPorTipo(MotorDePonto request);

        IList<MotorDePonto> ListarTodos(long pagina, long totalPorPagina, int tipo);

        MotorDePontoResult Saldo(Guid membroPaiId, string documento);

        void AprovarOuReprovar(MotorDePonto request);

        IEnumerable<MotorDePonto> ListarIndicacoesPendentes();

        IList<MotorDePonto> ListarPor(MotorDePonto request);

        IList<MotorDePonto> Listar();

        /// <summary>
        /// ListarPorMembroPaiId is overloaded: this one takes a whole MotorDePonto, and the next
        /// takes only a Guid.
        /// </summary>
        IList<MotorDePonto> ListarPorMembroPaiId(MotorDePonto request);

        IList<MotorDePonto> ListarPorMembroPaiId(Guid request);

        /// <summary>
        /// tipo defaults to null, so callers may pass just the Guid.
        /// </summary>
        IList<MotorDePonto> ListarHistorico(Guid membroPaiId, string tipo = null);

        /// <summary>
        /// Every Pontuar method from here through PontuarPorAniversarioCadastro has the same shape,
        /// MotorDePontoResult taking one MotorDePonto. Adding another kind means declaring one more
        /// member like these and implementing it in every class that implements this interface.
        /// </summary>
        MotorDePontoResult PontuarPorCompra(MotorDePonto request);

        MotorDePontoResult PontuarPorAniversario(MotorDePonto request);

        MotorDePontoResult PontuarPorCadastro(MotorDePonto request);

        MotorDePontoResult PontuarPorPesquisa(MotorDePonto request);

        MotorDePontoResult PontuarPorIndicacao(MotorDePonto request);

        MotorDePontoResult PontuarPorEnvioDeFoto(MotorDePonto request);

        MotorDePontoResult PontuarPorEnvioDeDepoimento(MotorDePonto request);

        MotorDePontoResult PontuarPorEnvioDeVideo(MotorDePonto request);

        MotorDePontoResult PontuarPorEnvioDeCupom(MotorDePonto request);

        MotorDePontoResult PontuarPorFacebook(MotorDePonto request);

        MotorDePontoResult PontuarPorInstagram(MotorDePonto request);

        MotorDePontoResult PontuarPorNewsletter(MotorDePonto request);

        MotorDePontoResult PontuarPorTipoPagamento(MotorDePonto request);

        MotorDePontoResult PontuarPorProdutoEspecifico(MotorDePonto request);

        MotorDePontoResult PontuarPorNivel(MotorDePonto request);

        MotorDePontoResult PontuarPorCarrinhoAbandonado(MotorDePonto request);

        MotorDePontoResult PontuarPorAniversarioCadastro(MotorDePonto request);

        MotorDePontoResult Resgatar(MotorDePonto request);

        MotorDePontoResult Estornar(MotorDePonto request);

        /// <summary>
        /// This names its string cpf where Saldo names it documento. Both pair the string with a
        /// Guid.
        /// </summary>
        MotorDePontoResult SaldoEmReaisDisponivelParaResgate(Guid membroPaiId, string cpf);

        /// <summary>
        /// This is the only member that takes a MotorDePontoResgatarReais instead of a
        /// MotorDePonto.
        /// </summary>
        MotorDePontoResult ResgatarValorEmReais(MotorDePontoResgatarReais obj);
    }
}
