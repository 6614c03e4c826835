/*
 * Manages award coupon records through the repository. Listing by store and document first rejects
 * documents of removed customers and then normalizes the CPF/CNPJ before the query.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class PremioCupomService : IPremioCupomService
    {
        private readonly IPremioCupomRepository _premioCupomRepository;
        private readonly IMembroClienteRemovidoService _membroClienteRemovidoService;

        public PremioCupomService(IPremioCupomRepository premioCupomRepository, IMembroClienteRemovidoService membroClienteRemovidoService)
        {
            _premioCupomRepository = premioCupomRepository;
            _membroClienteRemovidoService = membroClienteRemovidoService;
        }

        public void MarcarCupomComoUtilizado(PremioCupom premioCupomRequest)
        {
            _premioCupomRepository.MarcarCupomComoUtilizado(premioCupomRequest);
        }

        public IEnumerable<PremioCupom> Listar()
            => _premioCupomRepository.Listar();

        public IEnumerable<PremioCupom> Listar(Guid storeId, string document)
        {
            // A document listed as removed for this store is reported as not found, so the query
            // never runs for it.
            if (_membroClienteRemovidoService.JaCadastrado(storeId.ToString(), document))
                throw new Exception("Desculpe, CPF/CNPJ não encontrado, digite novamente.");

            // The document is normalized before the query, so the format the user typed does not
            // change the result.
            var cpfCnpj = Util.ToReplaceCpfCnpj(document);

            return _premioCupomRepository.Listar(storeId, cpfCnpj);
        }

        /// <summary>
        /// Saves the record exactly as given; the redemption flows build it fully before calling
        /// this.
        /// </summary>
        public void Adicionar(PremioCupom premioCupomRequest)
        {
            _premioCupomRepository.Adicionar(premioCupomRequest);
        }
    }
}
