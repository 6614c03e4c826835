/*
 * Redeems points in the TrayCorp store by crediting the member's current account there instead of
 * issuing a coupon. Resgatar builds a filter that carries the integration API key and posts the
 * converted value and short description for the member's e-mail through CurrentAccountService. It
 * then fills a PremioCupomLogViewModel tagged with the TrayCorp partner group and returns it
 * paired with the request that was sent.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using System;
using System.Collections.Generic;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    /// <summary>
    /// Serviço de resgate de pontos na Loja TrayCorp.
    /// </summary>
    public class ResgatarTrayCorpService : IResgatarNoParceiroService
    {
        #region Atributos e Construtores
        /// <summary>
        /// Injected client that Resgatar uses to post the credit to the partner.
        /// </summary>
        private readonly CurrentAccountService _currentAccountService;

        public ResgatarTrayCorpService(CurrentAccountService currentAccountService)
        {
            _currentAccountService = currentAccountService;
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Obtém o Id Grupo Parceiro TrayCorp
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroTrayCorpId;
        #endregion
        /// <summary>
        /// Método que irá realizar os procedimentos de resgatar.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Integracao is read here without a null or Ativo check, so a missing integration ends
            // in a NullReferenceException before any partner call; only page 1 is requested.
            var parameterFilter = new ParameterFilterModels
            {
                TokenAuthorization = obj.Integracao.ApiKey,
                Page = 1
            };

            var add = new CurrentAccountAddModels()
            {
                valor = obj.ValorConvertidoEmReais,
                observacao = obj.DescricaoCurta
            }; 

            // The credit is posted before the log model is built, so a throw here returns no log
            // model; the call's result is not inspected.
            _currentAccountService.CurrentAccountAdd(parameterFilter, add, obj.Email);

            var saldo = new PremioCupomLogViewModel();

            saldo.PreencherCampos(obj, premioPostgreSql);
            saldo.PartnerGroupId = GrupoParceiroId;

            // The value side of the pair is the request body that was sent, not a partner
            // response.
            return new KeyValuePair<PremioCupomLogViewModel, object>(saldo, add);
        }
    }
}
