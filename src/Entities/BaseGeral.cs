/*
 * Abstract base shared by entities that decide whether a document fits the scoring type of an
 * integration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public abstract class BaseGeral
    {
        /// <summary>
        /// Throws when the document is blank or the integration is null. It returns true when
        /// PontuarTipo is blank, or when it is exactly "cpf" or "cnpj" and the matching
        /// ValidationHelper check passes.
        /// </summary>
        public bool DocumentoLiberado(ValidarDocumentoViewModel viewModel)
        {
            if (String.IsNullOrWhiteSpace(viewModel.Documento)) throw new Exception("Informe o documento.");
            if (viewModel.Integracao == null) throw new Exception("Informe a integração.");

            if (string.IsNullOrWhiteSpace(viewModel.Integracao.PontuarTipo)) return true;

            // The comparison is case-sensitive, so a PontuarTipo of "CPF" matches neither branch
            // and the method returns false.
            if (viewModel.Integracao.PontuarTipo == "cpf" &&
                Packages.Common.Helpers.ValidationHelper.IsCpf(viewModel.Documento))
                return true;

            if (viewModel.Integracao.PontuarTipo == "cnpj" &&
                Packages.Common.Helpers.ValidationHelper.IsCnpj(viewModel.Documento))
                return true;

            return false;
        }
    }
}
