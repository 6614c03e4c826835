/*
 * Declares a contract over PremioPostgreSql records in which most members take a PremioViewModel.
 * Lookups and XML reads also accept raw Guids or an xmlProduto string. XML content comes back as
 * XmlOneModel, XmlDefaultModel or a list of PremioViewModel, and AdicionarPremioXml pairs a
 * PremioViewModel with RegrasPostgreSql.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Xml;
using LordaVio.Shared.Packages.Common.Xml.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPremioService
    {
        void AtualizarImagem(PremioViewModel obj);
        /// <summary>
        /// This read returns XmlOneModel, while LerERetornarItensDoXml returns XmlDefaultModel. The
        /// latter's two overloads take either an xmlProduto string or the same storeId and
        /// groupPartnerId pair that LerXml takes.
        /// </summary>
        XmlOneModel LerERetornarItensDoXmlGoogleShopping(string xmlProduto);
        XmlDefaultModel LerERetornarItensDoXml(string xmlProduto);
        XmlDefaultModel LerERetornarItensDoXml(Guid storeId, Guid groupPartnerId);
        /// <summary>
        /// AdicionarCashback is the only write here that returns a value, a Guid.
        /// </summary>
        Guid AdicionarCashback(PremioViewModel obj);
        void Migrar(PremioViewModel obj);
        PremioPostgreSql ObterAtivoPor(PremioViewModel obj);
        PremioPostgreSql Obter(Guid id);
        Resultado ListarPor(PremioViewModel obj);
        PremioPostgreSql ObterId(PremioViewModel obj);
        void Adicionar(PremioViewModel obj);
        Resultado Listar(PremioViewModel obj);
        void AdicionarPremioXml(PremioViewModel premio,RegrasPostgreSql regras);
        /// <summary>
        /// atualizandoManualmente defaults to false, so callers that pass only storeId and
        /// categoryAwardId get false for that flag.
        /// </summary>
        void InativarPremios(Guid storeId, Guid categoryAwardId, bool atualizandoManualmente = false);
        Resultado ListarPorMembroPaiId(PremioViewModel obj);
        IList<PremioViewModel> LerXml(Guid storeId, Guid groupPartnerId);
        VerificacaoPremiosViewModel ResumoDosPremios(PremioPostgreSql obj);
        Resultado ListarParaResgate(PremioViewModel obj);
    }
}
