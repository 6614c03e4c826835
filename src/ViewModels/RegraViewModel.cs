/*
 * Shapes a store's rule request. RegraViewModel carries the store, the app, Offset and Limit,
 * flags and a Rules tree. RegraRulesViewModel branches into the nested classes below for points,
 * levels, customization, campaigns, payment methods, contacts and an extra page. No class sets
 * defaults, so every list and nested object stays null until filled and every decimal starts at
 * zero. Many user-facing texts come in pairs with a Usa twin.
 */
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RegraViewModel
    {
        /// <summary>
        /// Defaults to Guid.Empty when not set.
        /// </summary>
        public Guid StoreId { get; set; }
        public SettingsEnum.App App { get; set; }
        public string Fields { get; set; }
        /// <summary>
        /// Offset is a long while Limit is an int, so only the offset can go past int.MaxValue.
        /// </summary>
        public long Offset { get; set; }
        public int Limit { get; set; }
        public bool Resgate { get; set; }
        public string AccountManager { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Null until set, so readers must check it before walking into the rule sections.
        /// </summary>
        public RegraRulesViewModel Rules { get; set; }
    }

    public class RegraRulesViewModel
    {
        /// <summary>
        /// The lists here (PointsExtra, Gamification, Levels, Campaign, PaymentMethod) have no
        /// initializer, unlike RelatorioMembroClienteViewModel.Relatorio, so an absent list is null
        /// rather than empty.
        /// </summary>
        public List<RegraPointsExtraViewModel> PointsExtra { get; set; }
        public decimal ConversionPercent { get; set; }
        /// <summary>
        /// ScoreBasedOnValue pairs a flag with ValueReal and ValuePoint amounts. The WithDouble
        /// group repeats the same flag-plus-pair layout as separate properties.
        /// </summary>
        public bool ScoreBasedOnValue { get; set; }
        public decimal ScoreBasedOnValueValueReal { get; set; }
        public decimal ScoreBasedOnValueValuePoint { get; set; }
        public bool ScoreBasedOnValueWithDouble { get; set; }
        public decimal ScoreBasedOnValueWithDoubleValueReal { get; set; }
        public decimal ScoreBasedOnValueWithDoubleValuePoint { get; set; }
        public RegraAdditionalSettingsViewModel AdditionalSettings { get; set; }
        public RegraSettingsViewModel Settings { get; set; }
        public List<RegraGamificationViewModel> Gamification { get; set; }
        public List<RegraLevelsViewModel> Levels { get; set; }
        public RegraPointsInTheCatalogViewModel PointsInTheCatalog { get; set; }
        public RegraPointsMoreMoneyViewModel PointsMoreMoney { get; set; }
        public RegraCustomizationViewModel Customization { get; set; }
        public List<RegraCampaignViewModel> Campaign { get; set; }
        /// <summary>
        /// Entries are typed by TipoPontuacaoExtra, a different enum from the TipoPontucacao used
        /// by PointsExtra, Gamification and Campaign, and each carries its own ValuePoint and
        /// ValueReal pair.
        /// </summary>
        public List<RegraPaymentMethodViewModel> PaymentMethod { get; set; }
        public RegraContactsViewModel Contacts { get; set; }
        public RegraExtraPageViewModel ExtraPage { get; set; }
    }

    /// <summary>
    /// Unlike Gamification and Campaign entries, Description, Title and Question have no Usa twins,
    /// and Time is a plain int with no unit given.
    /// </summary>
    public class RegraPointsExtraViewModel
    {
        public SettingsEnum.TipoPontucacao Type { get; set; }
        public bool Active { get; set; }
        public int Time { get; set; }
        public decimal Points { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public string Question { get; set; }
    }

    public class RegraAdditionalSettingsViewModel
    {
        /// <summary>
        /// ScoreType is free text, not one of the SettingsEnum types.
        /// </summary>
        public string ScoreType { get; set; }
    }

    /// <summary>
    /// Menu, Plan and Limits are each a single string, and Customization keeps its own separate
    /// Menu string as well.
    /// </summary>
    public class RegraSettingsViewModel
    {
        public string Menu { get; set; }
        public string Plan { get; set; }
        public string Limits { get; set; }
    }

    public class RegraGamificationViewModel
    {
        public SettingsEnum.TipoPontucacao Type { get; set; }
        public bool Active { get; set; }
        public string Coupon { get; set; }
        public string Name { get; set; }
        public string NameUsa { get; set; }
        public decimal Points { get; set; }
        public string Description { get; set; }
        public string DescriptionUsa { get; set; }
    }

    /// <summary>
    /// Order is kept as a field, so a level's rank does not depend on its place in the Levels list.
    /// </summary>
    public class RegraLevelsViewModel
    {
        public int Order { get; set; }
        public bool Active { get; set; }
        public string Description { get; set; }
        public decimal Points { get; set; }
    }

    /// <summary>
    /// Active and ShowInCatalog are two separate booleans, so either can be set without the other.
    /// </summary>
    public class RegraPointsInTheCatalogViewModel
    {
        public bool Active { get; set; }
        public string TextColor { get; set; }
        public string Text { get; set; }
        public string TextUsa { get; set; }
        public bool ShowInCatalog { get; set; }
    }

    public class RegraPointsMoreMoneyViewModel
    {
        public bool Active { get; set; }
        public string Color { get; set; }
        public string TextColor { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorMessageUsa { get; set; }
        public string Message { get; set; }
        public string MessageUsa { get; set; }
        public string SuccessMessage { get; set; }
        public string SuccessMessageUsa { get; set; }
        public string TextButton { get; set; }
        public string TextButtonUsa { get; set; }
        /// <summary>
        /// Both bounds default to 0 when not set.
        /// </summary>
        public decimal MaximumValue { get; set; }
        public decimal MinimumValue { get; set; }
        public bool ShowOnSite { get; set; }
        public bool ShowValueWidget { get; set; }
    }

    /// <summary>
    /// Banner, HomeBanner, CardIcon and Icon each have a matching Extension string, the same split
    /// of content and extension that CdnsModels keeps.
    /// </summary>
    public class RegraCustomizationViewModel
    {
        public string Banner { get; set; }
        public string BannerExtension { get; set; }
        public string HomeBanner { get; set; }
        public string HomeBannerExtension { get; set; }
        public string CardIcon { get; set; }
        public string CardIconExtension { get; set; }
        public string Icon { get; set; }
        public string IconExtension { get; set; }
        public string VisibleOnPages { get; set; }
        public bool EnableScript { get; set; }
        public bool Active { get; set; }
        public string AnimatedClass { get; set; }
        public string ClassAnimatedText { get; set; }
        public string TextMobileButton { get; set; }
        public string ContentsHelp { get; set; }
        public string ColorButton { get; set; }
        public string InternalColor { get; set; }
        public string InternalColorText { get; set; }
        public string TextColor { get; set; }
        public string DistributedBy { get; set; }
        public bool HideIcon { get; set; }
        public string JavaScript { get; set; }
        public string Menu { get; set; }
        public string PointsName { get; set; }
        public string ProgramName { get; set; }
        public bool HideCoupon { get; set; }
        public bool HideDesktop { get; set; }
        public bool HideMobile { get; set; }
        public bool HideText { get; set; }
        public bool HideProduct { get; set; }
        public string Position { get; set; }
        public bool RemoveBrand { get; set; }
        public string Style { get; set; }
        /// <summary>
        /// Both HomeCashback properties are booleans, so the Usa variant here is a flag, not a
        /// translated text.
        /// </summary>
        public bool HomeCashback { get; set; }
        public bool HomeCashbackUsa { get; set; }
        public string HomePointsName { get; set; }
        public string HomePointsNameUsa { get; set; }
        public string HomeCashbackText { get; set; }
        public string HomeCashbackTextUsa { get; set; }
        public string HomeText { get; set; }
        public string HomeTextUsa { get; set; }
        /// <summary>
        /// Null until set. Each entry carries its own Order and separate Active and ActiveUsa
        /// flags.
        /// </summary>
        public List<RegraAppMenuViewModel> AppMenu { get; set; }
    }

    public class RegraAppMenuViewModel
    {
        public bool Active { get; set; }
        public bool ActiveUsa { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public string NameUsa { get; set; }
        public int Order { get; set; }
        public string Title { get; set; }
        public string TitleUsa { get; set; }
    }

    public class RegraCampaignViewModel
    {
        public SettingsEnum.TipoPontucacao Type { get; set; }
        public bool Active { get; set; }
        public string Description { get; set; }
        public string DescriptionUsa { get; set; }
        public decimal Points { get; set; }
        public string Name { get; set; }
        public string NameUsa { get; set; }
    }

    public class RegraPaymentMethodViewModel
    {
        public SettingsEnum.TipoPontuacaoExtra Type { get; set; }
        public bool Active { get; set; }
        public decimal ValuePoint { get; set; }
        public decimal ValueReal { get; set; }
    }

    /// <summary>
    /// Each email field has a Usa twin, while SubmitByMyDomain is one flag shared by both
    /// languages.
    /// </summary>
    public class RegraContactsViewModel
    {
        public string ContactEmail { get; set; }
        public string ContactEmailUsa { get; set; }
        public string ShootingEmail { get; set; }
        public string ShootingEmailUsa { get; set; }
        public bool SubmitByMyDomain { get; set; }
    }

    public class RegraExtraPageViewModel
    {
        public bool Active { get; set; }
        public bool ShowPage { get; set; }
        public string Style { get; set; }
        public string Script { get; set; }
    }
}
