/*
 * Reads, adds and deletes MembroClienteDescadastrado records through a repository. Each lookup
 * creates an empty entity, fills it through its Preencher methods and hands it to the repository's
 * Listar or Obter. Remove reuses ObterPor to find a record and then deletes it by its _id. A
 * second repository supplies ContatoDescadastrado rows for a one-shot copy into the new shape.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroClienteDescadastradoService : IMembroClienteDescadastradoService
    {
        private readonly IMembroClienteDescadastradoRepository _membroClienteDescadastradoRepository;
        private readonly IContatoDescadastradoRepository _contatoDescadastradoRepository;

        public MembroClienteDescadastradoService(IMembroClienteDescadastradoRepository membroClienteDescadastradoRepository, IContatoDescadastradoRepository contatoDescadastradoRepository)
        {
            _membroClienteDescadastradoRepository = membroClienteDescadastradoRepository;
            _contatoDescadastradoRepository = contatoDescadastradoRepository;
        }

        /// <summary>
        /// The entity passed has nothing filled, so this method sets no criteria for the
        /// repository.
        /// </summary>
        public IList<MembroClienteDescadastrado> Listar()
        {
            var document = new MembroClienteDescadastrado();

            var lists = _membroClienteDescadastradoRepository.Listar(document);

            return lists;
        }
        public IList<MembroClienteDescadastrado> ListarPor(string membroPaiId)
        {
            var document = new MembroClienteDescadastrado();

            document.PreencherListarPorMembroPaiId(membroPaiId);

            var lists = _membroClienteDescadastradoRepository.Listar(document);

            return lists;
        }

        /// <summary>
        /// The email is passed as given, without the lowercasing done in
        /// MembroClienteLocalMongoService. Remove treats a null result as nothing to delete.
        /// </summary>
        public MembroClienteDescadastrado ObterPor(string membroPaiId, string email)
        {
            var document = new MembroClienteDescadastrado();

            document?.PreencherListarPorEmail(email);
            document?.PreencherListarPorMembroPaiId(membroPaiId);

            var res = _membroClienteDescadastradoRepository.Obter(document);

            return res;
        }
        /// <summary>
        /// The checks run in the order StoreId, AccountManager, Email, and the first blank value
        /// (null, empty or whitespace) throws, so nothing is stored. A null document fails with
        /// NullReferenceException at the first check. DateRegister is then overwritten with
        /// Util.DataHoraBrasilia, and Id passes through Util.ToId before the insert.
        /// </summary>
        public void Adicionar(MembroClienteDescadastrado document)
        {
            if (string.IsNullOrWhiteSpace(document.StoreId))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(document.Email))
                throw new Exception("Nenhum e-mail encontrado.");

            document.DateRegister = Util.DataHoraBrasilia;
            document.Id = Util.ToId(document.Id);

            _membroClienteDescadastradoRepository.Adicionar(document);
        }
        /// <summary>
        /// Deletes only the record matched by parent id and email. When none matches, nothing
        /// happens and no error is raised.
        /// </summary>
        public void Remove(string membroPaiId, string email)
        {
            var res = ObterPor(membroPaiId, email);

            if (res != null)
                _membroClienteDescadastradoRepository.Deletar(res._id);
        }

        /// <summary>
        /// Lists every ContatoDescadastrado with no filter and maps each one onto a new
        /// MembroClienteDescadastrado. Id and MembroPaiId become strings, with StoreId taking the
        /// parent id. The whole list is stored in a single Adicionar call. Unlike the single-item
        /// Adicionar, no field checks run, and DateRegister keeps the source DataCadastro.
        /// </summary>
        [Obsolete("Quando não estiver mais sendo usado remover")]
        public void MigrarDoSqlParaMongo()
        {
            var document = new ContatoDescadastrado();
            var lists = _contatoDescadastradoRepository.Listar(document);
            var listsNew = new List<MembroClienteDescadastrado>(0);

            foreach (var item in lists)
            {
                MembroClienteDescadastrado docMembro = new MembroClienteDescadastrado();
                docMembro.Id = item.Id.ToString();
                docMembro.Active = item.Ativo;
                docMembro.DateRegister = item.DataCadastro;
                docMembro.AccountManager = item.ResponsavelCadastro;
                docMembro.AnswerChange = item.ResponsavelAlteracao;
                docMembro.DataChange = item.DataAlteracao;
                docMembro.Email = item.Email;
                docMembro.StoreId = item.MembroPaiId.ToString();
                docMembro.Removed = item.Removido;

                listsNew.Add(docMembro);
            }

            // An empty source still yields an empty list, which is passed to the repository.
            _membroClienteDescadastradoRepository.Adicionar(listsNew);
        }
    }
}
