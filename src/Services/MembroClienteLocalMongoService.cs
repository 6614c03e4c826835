/*
 * Reads and lists MembroCliente records from a single repository. Every query builds an empty
 * MembroCliente, fills criteria through its Preencher methods (or sets SendWelcome or Profile
 * directly) and passes it to the repository's Obter for one record or Listar for many, optionally
 * with skip and limit. Guid overloads call ToString, giving the lowercase hyphenated form, and
 * forward to the string versions. Some single-record lookups throw a fixed message when nothing is
 * found or validation returns true, while others return the repository result unchecked.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroClienteLocalMongoService : IMembroClienteLocalMongoService
    {
        private readonly IMembroClienteLocalRepository _membroClienteLocalRepository;

        public MembroClienteLocalMongoService(IMembroClienteLocalRepository membroClienteLocalRepository)
        {
            _membroClienteLocalRepository = membroClienteLocalRepository;
        }

        #region Obter

        public MembroCliente ObterPorEmail(Guid membroPaiId, string email)
        {
            return ObterPorEmail(membroPaiId.ToString(), email);
        }
        /// <summary>
        /// Throws first when email is blank, then lowercases it through Util.ToLowerCase so the
        /// lookup uses that form. The birthdate description is filled from Birthdate only when a
        /// record came back. A missing record and ValidarAtivo returning true both end in the same
        /// exception text.
        /// </summary>
        public MembroCliente ObterPorEmail(string membroPaiId, string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new Exception("Nenhum e-mail encontrado.");

            email = Util.ToLowerCase(email);

            var docm = new MembroCliente();

            docm?.PreencherListarPorEmail(email);
            docm?.PreencherListarPorMembroPaiId(membroPaiId);

            var doc = _membroClienteLocalRepository.Obter(docm);

            doc?.PreencherDataNascimentoDescricao(doc?.Birthdate);

            if (doc == null || MembroClienteValidation.ValidarAtivo(doc))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return doc;
        }
        /// <summary>
        /// Searches by email alone, across all parent ids. The email is not lowercased here, and
        /// the check uses MembroClienteValidation.Validar rather than ValidarAtivo, so the accepted
        /// records can differ from the two-argument overload.
        /// </summary>
        public MembroCliente ObterPorEmail(string email)
        {
            var docm = new MembroCliente();

            docm?.PreencherListarPorEmail(email);

            var doc = _membroClienteLocalRepository.Obter(docm);

            if (doc == null || MembroClienteValidation.Validar(doc))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return doc;
        }

        public MembroCliente ObterPor(Guid membroPaiId, string documento)
        {
            return ObterPor(membroPaiId.ToString(), documento);
        }
        /// <summary>
        /// Util.ToReplaceCpfCnpj normalizes the document before it becomes a criterion. No
        /// exception is raised: a missing record comes back as whatever Obter returns, and the
        /// birthdate description is filled only when a record exists.
        /// </summary>
        public MembroCliente ObterPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            var docm = new MembroCliente();

            docm?.PreencherListarPorDocumento(documento);
            docm?.PreencherListarPorMembroPaiId(membroPaiId);

            var doc = _membroClienteLocalRepository.Obter(docm);
            doc?.PreencherDataNascimentoDescricao(doc?.Birthdate);

            return doc;
        }

        /// <summary>
        /// The document is used without ToReplaceCpfCnpj, so a formatted value is matched as typed.
        /// Profile is set to ProfileUser.Client on the template, together with document and
        /// password.
        /// </summary>
        public MembroCliente ObterPorUsuarioSenha(string documento, string senha)
        {
            var docm = new MembroCliente();

            docm.PreencherListarPorDocumento(documento);
            docm.PreencherListarPorSenha(senha);
            docm.Profile = (int)ProfileUser.Client;

            var doc = _membroClienteLocalRepository.Obter(docm);

            if (doc == null || MembroClienteValidation.Validar(doc))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return doc;
        }

        public MembroCliente ObterPorMembroPaiId(Guid membroPaiId, string id)
        {
            return ObterPorMembroPaiId(membroPaiId.ToString(), id);
        }
        /// <summary>
        /// Returns the repository result directly, with no validation or exception, so callers must
        /// handle a missing record.
        /// </summary>
        public MembroCliente ObterPorMembroPaiId(string membroPaiId, string id)
        {
            var docm = new MembroCliente();

            docm?.PreencherListarPorMembroPaiId(membroPaiId);
            docm?.PreencherListarPorId(id);

            return _membroClienteLocalRepository.Obter(docm);
        }
        /// <summary>
        /// Looks up by id alone, without a parent id. Throws when nothing is found or when
        /// ValidarAtivo returns true.
        /// </summary>
        public MembroCliente ObterPorId(string id)
        {
            var docm = new MembroCliente();

            docm.PreencherListarPorId(id);

            var doc = _membroClienteLocalRepository.Obter(docm);

            if (doc == null || MembroClienteValidation.ValidarAtivo(doc))
                throw new Exception("Desculpe seu usuário ainda não está cadastrado em nosso programa de fidelidade. Cadastre-se em nossa loja, aguarde até 24 horas e tente novamente por favor ;)");

            return doc;
        }

        #endregion

        #region Listar

        /// <summary>
        /// No criteria are filled and no paging is given, so the repository receives a bare entity.
        /// </summary>
        public IList<MembroCliente> Listar()
        {
            MembroCliente document = new MembroCliente();

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        public IList<MembroCliente> Listar(int skip, int limit)
        {
            MembroCliente document = new MembroCliente();

            var result = _membroClienteLocalRepository.Listar(document, skip, limit);

            return result;
        }

        public IList<MembroCliente> ListarPorId(Guid membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            return ListarPorId(membroPaiId.ToString(), id, skip, limit);
        }
        /// <summary>
        /// id defaults to null and is still passed to PreencherListarPorId. The defaults of skip 0
        /// and limit 20 are forwarded unchanged.
        /// </summary>
        public IList<MembroCliente> ListarPorId(string membroPaiId, string id = null, int skip = 0, int limit = 20)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorMembroPaiId(membroPaiId);
            document?.PreencherListarPorId(id);

            var result = _membroClienteLocalRepository.Listar(document, skip, limit);

            return result;
        }

        public IList<MembroCliente> Listar(Guid membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            return Listar(membroPaiId.ToString(), documento, skip, limit);
        }
        public IList<MembroCliente> Listar(string membroPaiId, string documento = null, int skip = 0, int limit = 20)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorMembroPaiId(membroPaiId);
            document?.PreencherListarPorDocumento(documento);

            var result = _membroClienteLocalRepository.Listar(document, skip, limit);

            return result;
        }

        public IList<MembroCliente> ListarPor(DateTime dataCadastro)
        {
            MembroCliente document = new MembroCliente();

            // The date is formatted with a zero time and parsed back by Util.ToDate. A value at
            // 15:42 therefore reaches the criterion as midnight of the same day.
            document?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")));

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }
        public IList<MembroCliente> ListarPor(string membroPaiId, DateTime dataCadastro)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorMembroPaiId(membroPaiId);
            document?.PreencherListarPorDataCadastro(Util.ToDate(dataCadastro.ToString("yyyy-MM-dd 00:00:00")));

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        /// <summary>
        /// The parent filter is applied only when membroPaiId is not blank, so a null or whitespace
        /// id lists across all parents. SendWelcome is set to the literal "send" directly on the
        /// entity rather than through a Preencher method.
        /// </summary>
        public IList<MembroCliente> ListarParaEnvioBemVindo(string membroPaiId, int skip = 0, int limit = 20)
        {
            MembroCliente document = new MembroCliente();

            if (!String.IsNullOrWhiteSpace(membroPaiId))
                document?.PreencherListarPorMembroPaiId(membroPaiId);

            document.SendWelcome = "send";

            var result = _membroClienteLocalRepository.Listar(document, skip, limit);

            return result;
        }

        /// <summary>
        /// Forwards to the unpaged string overload, so every match comes back. The paged Guid
        /// overload below builds its own entity instead of forwarding.
        /// </summary>
        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId)
        {
            return ListarPorMembroPaiId(membroPaiId.ToString());
        }
        public IList<MembroCliente> ListarPorMembroPaiId(Guid membroPaiId, int skip, int limit)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorMembroPaiId(membroPaiId.ToString());

            var result = _membroClienteLocalRepository.Listar(document, skip, limit);

            return result;
        }
        public IList<MembroCliente> ListarPorMembroPaiId(string membroPaiId)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorMembroPaiId(membroPaiId);

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        public IList<MembroCliente> ListarPor(string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorDocumento(documento);

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        /// <summary>
        /// The email is passed as given, without the lowercasing done in ObterPorEmail(string,
        /// string).
        /// </summary>
        public IList<MembroCliente> ListarPorEmail(string email)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorEmail(email);

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        /// <summary>
        /// The cnpj goes through its own Preencher method and is not normalized by
        /// Util.ToReplaceCpfCnpj, unlike the documento lookups.
        /// </summary>
        public IList<MembroCliente> ListarPorCnpj(string cnpj)
        {
            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorCnpj(cnpj);

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        /// <summary>
        /// Returns one record through Obter rather than a list. The document is normalized, and the
        /// email is lowercased with ToLower; a null email stays null through ?. and is passed on as
        /// null. The criteria are filled in the order document, email, parent id.
        /// </summary>
        public MembroCliente ListarPor(Guid membroPaiId, string documento, string email)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorDocumento(documento);
            document?.PreencherListarPorEmail(email?.ToLower());
            document?.PreencherListarPorMembroPaiId(membroPaiId.ToString());

            var result = _membroClienteLocalRepository.Obter(document);

            return result;
        }
        public IList<MembroCliente> ListarPor(Guid membroPaiId, string documento)
        {
            return ListarPor(membroPaiId.ToString(), documento);
        }
        /// <summary>
        /// Normalizes the document like ObterPor, but returns every match through Listar with no
        /// paging, and raises nothing itself when the result is empty.
        /// </summary>
        public IList<MembroCliente> ListarPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);

            MembroCliente document = new MembroCliente();

            document?.PreencherListarPorDocumento(documento);
            document?.PreencherListarPorMembroPaiId(membroPaiId);

            var result = _membroClienteLocalRepository.Listar(document);

            return result;
        }

        #endregion

        /// <summary>
        /// The entity is stored as given. Unlike MembroClienteDescadastradoService.Adicionar, no
        /// fields are checked and no date or id is set here.
        /// </summary>
        public void Adicionar(MembroCliente document)
        {
            _membroClienteLocalRepository.Adicionar(document);
        }
    }
}
