/*
 * Declares the customer member contract for MembroCliente documents, each scoped to a parent
 * member given as either a Guid or a string membroPaiId. It covers lookups by documento, email, id
 * or username, paged lists using skip and limit, birthday and registration-date queries, login and
 * password flows, LGPD acceptance, totals, removal, and bulk or single inserts and updates. Many
 * members are overloaded on Guid versus string for membroPaiId. Some same-named overloads return a
 * Resultado instead of a list or a single entity, so the argument types at the call site decide
 * which shape comes back.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteOldService
    {
        /// <summary>
        /// Returns the Mongo MembroClienteAPIDocumento type rather than MembroCliente, and limit
        /// defaults to 100 instead of the 20 used elsewhere here.
        /// </summary>
        IList<MembroClienteAPIDocumento> ListarParaMigrar(int skip, int limit = 100);

        IList<MembroClienteAPIDocumento> ListarPorDataAniversarioPorApi(string membroPaiId, DateTime dataAniversario);

        /// <summary>
        /// There are four ObterPorEmail overloads: this one with a Guid, documento, email and
        /// language; one with a Guid, email and language; one with a string membroPaiId, email and
        /// language; and one with only email and language.
        /// </summary>
        MembroCliente ObterPorEmail(Guid membroPaiId, string documento, string email, string language);

        /// <summary>
        /// validar defaults to true, as in AtualizarEnviadoBemVindo.
        /// </summary>
        void AtualizarEmail(MembroCliente document, bool validar = true);

        IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, int skip, int limit);

        void AceiteLgpd(MembroCliente document);

        /// <summary>
        /// Returns a long count for a string membroPaiId; ObterTotalPor below has the same
        /// signature.
        /// </summary>
        long ObterTotal(string membroPaiId);

        void RemoverPorId(MembroCliente membro);

        /// <summary>
        /// Lista os clientes para o envio do email de bem vindo.
        /// Se o parceiro for maior que 0, ele deve enviar o email de bem vindo.
        /// </summary>
        /// <param name="membroPaiId"></param>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        IList<MembroCliente> ListarParaEnvioBemVindo(string membroPaiId, int skip = 0, int limit = 20);

        void AtualizarEnviadoBemVindo(MembroCliente document, bool validar = true);

        /// <summary>
        /// A call ListarPor(x, y) with two strings binds to ListarPor(string membroPaiId, string
        /// documento), which returns a list, because that overload needs no default values.
        /// Reaching this Resultado overload needs a third argument or a named email, skip or limit.
        /// </summary>
        Resultado ListarPor(string membroPaiId, string documento = null, string email = null, int skip = 0, int limit = 20);

        /// <summary>
        /// Although it shares the ListarPor name, this Guid overload returns a single
        /// MembroCliente.
        /// </summary>
        MembroCliente ListarPor(Guid membroPaiId, string documento, string email);

        void AtualizarDataAniversario(MembroCliente document);

        /// <summary>
        /// Exporta os aniversariantes
        /// </summary>
        /// <param name="membroPaiId"></param>
        /// <param name="dataAniversario"></param>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        IList<MembroCliente> ExportarAniversariantes(string membroPaiId, DateTime dataAniversario, int skip = 0, int limit = 20);

        IList<MembroCliente> ListarPorCnpj(string cnpj);

        IList<MembroCliente> ListarPorEmail(string email);

        /// <summary>
        /// A string plus a DateTime selects this registration-date overload; ListarPor(DateTime)
        /// below drops the membroPaiId scope.
        /// </summary>
        IList<MembroCliente> ListarPor(string membroPaiId, DateTime dataCadastro);

        void Remover(MembroCliente obj);

        IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, DateTime dataCadastro, int skip, int limit);

        /// <summary>
        /// AdicionarOuAtualizarComRetorno takes the same document and returns a MembroCliente.
        /// </summary>
        void AdicionarOuAtualizar(MembroCliente document);

        MembroCliente ObterPorEmail(Guid membroPaiId, string email, string language);

        MembroCliente ObterPor(Guid membroPaiId, string documento);

        MembroCliente ObterPorMembroPaiId(Guid membroPaiId, string id);

        IList<MembroCliente> ListarPorId(Guid membroPaiId, string id = null, int skip = 0, int limit = 20);

        #region Gravar

        /// <summary>
        /// Lista os clientes que não estão no documento
        /// </summary>
        /// <param name="membroPaiId"></param>
        /// <param name="documento"></param>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        IList<MembroCliente> Listar(Guid membroPaiId, string documento = null, int skip = 0, int limit = 20);

        IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId);

        IList<MembroCliente> ListarPor(Guid membroPaiId, string documento);

        void Adicionar(MembroCliente document);

        /// <summary>
        /// Batch overload taking a List&lt;MembroCliente&gt;; passing a single document selects the
        /// overload above.
        /// </summary>
        void Adicionar(List<MembroCliente> documents);

        void Atualizar(MembroCliente document);

        bool CadastroCompleto(string documento, string language);

        void AtualizarDataAniversarioCelular(MembroCliente document);

        #endregion

        /// <summary>
        /// Takes membroPaiId as a string, along with documento and language, and answers with a
        /// bool.
        /// </summary>
        bool JaCadastrado(string membroPaiId, string documento, string language);

        /// <summary>
        /// There are two RecuperarSenha overloads: one takes documento, email and language, and the
        /// other takes username and language.
        /// </summary>
        void RecuperarSenha(string documento, string email, string language);

        void RecuperarSenha(string username, string language);

        MembroCliente AdicionarOuAtualizarComRetorno(MembroCliente document);

        /// <summary>
        /// Takes the current password, the new password and a confirmation, and returns a
        /// MembroCliente.
        /// </summary>
        MembroCliente AlterarSenha(string documento, string senha, string novaSenha, string confirmarSenha);

        IList<MembroCliente> Listar();

        IList<MembroCliente> Listar(int skip, int limit);

        /// <summary>
        /// A string membroPaiId selects this overload, a Guid selects the Listar(Guid, ...)
        /// overload in the Gravar region, and Listar(int, int) above has no scope.
        /// </summary>
        IList<MembroCliente> Listar(string membroPaiId, string documento = null, int skip = 0, int limit = 20);

        IList<MembroCliente> ListarPorId(string membroPaiId, string id = null, int skip = 0, int limit = 20);

        IList<MembroCliente> ListarPorDataAniversario(string membroPaiId, DateTime dataAniversario);

        /// <summary>
        /// Has no membroPaiId, unlike the string-scoped overload above it.
        /// </summary>
        IList<MembroCliente> ListarPorDataAniversario(DateTime dataAniversario);

        IList<MembroCliente> ListarPor(DateTime dataCadastro);

        IList<MembroCliente> ListarPorMembroPaiId(string membroPaiId);

        IList<MembroCliente> ListarPor(string membroPaiId, string documento);

        /// <summary>
        /// The single string here is a documento, not a membroPaiId.
        /// </summary>
        IList<MembroCliente> ListarPor(string documento);

        MembroCliente Obter(string documento);

        MembroCliente ObterPor(string membroPaiId, string documento);

        MembroCliente ObterPorEmail(string membroPaiId, string email, string language);

        MembroCliente ObterPorUsuarioSenha(string documento, string senha);

        MembroCliente ObterPorMembroPaiId(string membroPaiId, string id);

        MembroCliente ObterPorEmail(string email, string language);

        MembroCliente ObterPorId(string id);

        /// <summary>
        /// Login takes documento and senha, while LoginPorId takes only a string id; both return
        /// Autenticacao.
        /// </summary>
        Autenticacao Login(string documento, string senha);

        Autenticacao LoginPorId(string id);

        List<ClientesInativosViewModel> RelatorioClientesInativos(Guid membroPaiId);

        /// <summary>
        /// dataAniversario is nullable here, unlike the DateTime taken by ExportarAniversariantes
        /// and ListarPorDataAniversario.
        /// </summary>
        Resultado ListarAniversariantes(string membroPaiId, DateTime? dataAniversario, string documento, string email, int skip = 0, int limit = 20);

        long ObterTotalPor(string membroPaiId);
    }
}
