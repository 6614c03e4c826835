/*
 * Holds one gamification record or filter: store, document, an optional partner group, nullable
 * points, and submission content such as coupon, testimonial and image data. It also carries
 * nullable start and end dates and two flags that pick day or period filtering. Type comes from
 * SettingsEnum.TipoGamificacao, and the shared members come from BaseViewModel.
 */
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class GamificacaoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Document { get; set; }
        public Guid? PartnerGroupId { get; set; }
        public decimal? Points { get; set; }
        public bool Approved { get; set; }
        public string Coupon { get; set; }
        public string Testimonial { get; set; }
        public string Image { get; set; }
        public string Extension { get; set; }
        public SettingsEnum.TipoGamificacao Type { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays null and is kept apart from an explicit false.
        /// </summary>
        public bool? Punctuated { get; set; }
        public DateTime? InicialDate { get; set; }
        public DateTime? FinalDate { get; set; }
        public bool FilterByDay { get; set; }
        public bool FilterByPeriod { get; set; }
    }
}
