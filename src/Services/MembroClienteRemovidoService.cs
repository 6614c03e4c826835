/*
 * Manages MembroClienteRemovido records for a store (membroPaiId) through a Mongo repository. Each
 * query builds a fresh MembroClienteRemovido and fills it with PreencherListarPorMembroPaiId and,
 * where given, PreencherListarPorDocumento. That model is then handed to Listar,
 * ListarTotalRegistros or Obter as the filter. Adicionar validates input and can split one
 * comma-separated Document into several records. Remove finds a record through ObterPor and
 * deletes it by _id.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroClienteRemovidoService : IMembroClienteRemovidoService
    {
        private readonly IMembroClienteRemovidoRepository _membroClienteRemovidoRepository;

        public MembroClienteRemovidoService(IMembroClienteRemovidoRepository membroClienteRemovidoRepository)
        {
            _membroClienteRemovidoRepository = membroClienteRemovidoRepository;
        }

        public IList<MembroClienteRemovido> Listar()
        {
            var model = new MembroClienteRemovido();
            return _membroClienteRemovidoRepository.Listar(model);
        }

        public IList<MembroClienteRemovido> ListarPor(string membroPaiId, int offset, int limit)
        {
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorMembroPaiId(membroPaiId);
            var lista = _membroClienteRemovidoRepository.Listar(model, offset, limit);
            var total = ObterTotal(membroPaiId);
            return lista;
        }

        /// <summary>
        /// Returns one page plus the count of all records matching the same filter, so callers can
        /// page. documento goes through Util.ToReplaceCpfCnpj and filters only when it is not
        /// blank; otherwise only the store filter applies.
        /// </summary>
        public Entities.Generico.Resultado ListarPor(string membroPaiId, string documento = null, int skip = 0,
            int limit = 20)
        {
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorMembroPaiId(membroPaiId);

            if (!string.IsNullOrWhiteSpace(documento))
                model?.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(documento));

            var lista = _membroClienteRemovidoRepository.Listar(model, skip, limit);
            var total = _membroClienteRemovidoRepository.ListarTotalRegistros(model);

            return new Entities.Generico.Resultado(lista, limit, skip, total);
        }

        public long ObterTotal(string membroPaiId)
        {
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRemovidoRepository.ListarTotalRegistros(model);
        }

        public IList<MembroClienteRemovido> ListarPor(string membroPaiId)
        {
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRemovidoRepository.Listar(model);
        }

        /// <summary>
        /// documento is passed through Util.ToReplaceCpfCnpj before it is set on the filter model.
        /// </summary>
        public MembroClienteRemovido ObterPor(string membroPaiId, string documento)
        {
            documento = Util.ToReplaceCpfCnpj(documento);
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorDocumento(documento);
            model?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRemovidoRepository.Obter(model);
        }

        /// <summary>
        /// True when Obter finds any record for this store and document.
        /// </summary>
        public bool JaCadastrado(string membroPaiId, string documento)
        {
            var model = new MembroClienteRemovido();
            model?.PreencherListarPorDocumento(documento);
            model?.PreencherListarPorMembroPaiId(membroPaiId);
            return _membroClienteRemovidoRepository.Obter(model) != null;
        }

        /// <summary>
        /// Each item goes through the single-item checks. An exception stops the loop, and items
        /// handled before it stay added.
        /// </summary>
        public void Adicionar(IList<MembroClienteRemovido> list)
        {
            foreach (var item in list)
            {
                Adicionar(item);
            }
        }

        /// <summary>
        /// The passed object only supplies values and is never stored. StoreId, AccountManager and
        /// Document are checked in that order, and each document found in it becomes a new record.
        /// </summary>
        public void Adicionar(MembroClienteRemovido document)
        {
            if (string.IsNullOrWhiteSpace(document.StoreId))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            if (string.IsNullOrWhiteSpace(document.Document))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            if (!string.IsNullOrWhiteSpace(document.Document))
                document.Document = document.Document.Replace(" ", "").Replace("\n", "");

            var listDoc = document.Document.Split(',');
            foreach (var docStr in listDoc)
            {
                if (!string.IsNullOrWhiteSpace(docStr))
                {
                    // Every new record is Active, copies AccountManager, and gets DateRegister
                    // from Util.DataHoraBrasilia. PreencherId runs after the document and store
                    // are set.
                    var membro = new MembroClienteRemovido
                    {
                        AccountManager = document.AccountManager,
                        Active = true
                    };
                    membro.PreencherListarPorDocumento(Util.ToReplaceCpfCnpj(docStr));
                    membro.PreencherListarPorMembroPaiId(document.StoreId);
                    membro.PreencherId(membro);
                    membro.DateRegister = Util.DataHoraBrasilia;
                    _membroClienteRemovidoRepository.Adicionar(membro);
                }
            }
        }

        public void Remove(string membroPaiId, string documento)
        {
            // documento is checked after Util.ToReplaceCpfCnpj, so the blank test applies to the
            // converted value.
            documento = Util.ToReplaceCpfCnpj(documento);
            if (string.IsNullOrWhiteSpace(membroPaiId))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");

            var membro = ObterPor(membroPaiId, documento);

            // A missing record throws instead of doing nothing, so callers can tell that nothing
            // was deleted.
            if (membro == null)
                throw new Exception("Nenhum registro encontrado.");

            _membroClienteRemovidoRepository.Deletar(membro._id);
        }
    }
}
