/*
 * Bundles the data of one points entry for a store and document: amounts, and status, type,
 * partner, sale location and currency as enums, each with plain and Usa-suffixed description
 * strings. It also holds order, coupon and quiz references and attached rule, integration,
 * referral, quiz and award entities. The constructor sets defaults so a new instance is active,
 * approved, in BRL, with ValidMember and WithReturn false and a fresh Settings object. Properties
 * marked JsonIgnore never travel through Newtonsoft JSON, so only code can set them.
 */
#region

using System;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;

#endregion

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoViewModel : BaseViewModel
    {
        /// <summary>
        /// Field initializers run before this body, so CurrencyType and Approved are set twice to
        /// the same values; Active comes from BaseViewModel.
        /// </summary>
        public MotorDePontoViewModel()
        {
            CurrencyType = SettingsEnum.TipoMoeda.BRL;
            Active = true;
            Approved = true;
            ValidMember = false;
            WithReturn = false;
            // Settings has a private setter and is excluded from JSON, so this is the only place
            // it is assigned. It is non-null on every instance built through this constructor,
            // including ones Newtonsoft creates.
            Settings = new ConfiguracoesParaPontuarPorCompraViewModel();
        }

        public Guid StoreId { get; set; }

        public SettingsEnum.TipoMoeda CurrencyType { get; set; } = SettingsEnum.TipoMoeda.BRL;

        public string ByEmail { get; set; }

        public string Document { get; set; }

        public Guid? AwardId { get; set; }

        public decimal Points { get; set; }

        public decimal RealValue { get; set; }

        public string Key { get; set; }

        public SettingsEnum.StatusPontuacao Status { get; set; }

        public string StatusDescription { get; set; }

        public string StatusDescriptionUsa { get; set; }

        public SettingsEnum.TipoPontucacao Type { get; set; }

        public string TypeDescription { get; set; }

        public string TypeDescriptionUsa { get; set; }

        public SettingsEnum.Parceiros Partner { get; set; }

        public string PartnerDescription { get; set; }

        public string PartnerDescriptionUsa { get; set; }

        public SettingsEnum.LocalVenda ShopForSale { get; set; }

        public string ShopForSaleDescription { get; set; }

        public string ShopForSaleDescriptionUsa { get; set; }

        public string CurrencyTypeDescription { get; set; }

        public string CurrencyTypeDescriptionUsa { get; set; }

        public string ShortDescription { get; set; }

        public string ShortDescriptionUsa { get; set; }

        public string LongDescription { get; set; }

        public string LongDescriptionUsa { get; set; }

        public string DetailSale { get; set; }

        public string ApprovedDescription { get; set; }

        public string ApprovedDescriptionUsa { get; set; }

        public DateTime? Birthday { get; set; }

        /// <summary>
        /// Approved defaults to true, so a caller that omits it in JSON or code gets an approved
        /// entry.
        /// </summary>
        public bool Approved { get; set; } = true;

        public bool ValidMember { get; set; }

        public bool WithReturn { get; set; }

        public bool Cashback { get; set; }

        public string PointsName { get; set; }

        public string Coupon { get; set; }

        public string OrderId { get; set; }

        public string GivenIndication { get; set; }

        public string AnswerId { get; set; }

        public Guid? OtherId { get; set; }

        public Guid? AwardApproveId { get; set; }

        public DateTime? OrderDate { get; set; } = null;

        public bool ApproveRescue { get; set; } = false;
        /// <summary>
        /// FinalApproval and SaveCredit are ignored by JSON in both directions, so a posted body
        /// cannot set them; they stay false unless code assigns them.
        /// </summary>
        [JsonIgnore] public bool FinalApproval { get; set; } = false;
        [JsonIgnore] public bool SaveCredit { get; set; } = false;

        [JsonIgnore] public ConfiguracoesParaPontuarPorCompraViewModel Settings { get; private set; }

        public RegrasPostgreSql Rules { get; set; }

        public IntegracaoPostgreSql Intragration { get; set; }

        public LojaIndicacaoPostgreSql IndicatorStore { get; set; }

        public LojaQuizPostgreSql QuestionStore { get; set; }

        public PremioPostgreSql Premio { get; set; }

        [JsonIgnore] public string Name { get; set; }

        [JsonIgnore] public bool Coupons { get; set; }

        [JsonIgnore] public int AwardsNowAvailable { get; set; }

        [JsonIgnore] public int Awards { get; set; }

        [JsonIgnore] public string Logo { get; set; }

        public decimal AwardPoints { get; set; }

        public string AwardName { get; set; }

        public string Code { get; set; }

        public bool RedeemValid { get; set; } = false;

        public bool LevelValid { get; set; } = false;

        public bool SettingsValid { get; set; } = false;

        [JsonIgnore] public SettingsEnum.TipoPontuacaoExtra PaymentType { get; set; }
        
        public Guid PartnerGroupId { get; set; }

        /// <summary>
        /// By default Newtonsoft writes only to public setters, so with this internal setter it
        /// leaves Languages unset when reading JSON but still writes it out. Only code in this
        /// assembly can assign it.
        /// </summary>
        public dynamic Languages { get; internal set; }
    }
}
