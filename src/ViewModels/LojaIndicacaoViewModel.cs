/*
 * Describes a store's referral setup. The top type holds the store id, email messages and a
 * Settings object. Settings holds coupon options, per-channel message pairs with their send flags,
 * and a Range collection of point tiers. Settings is not created anywhere here, so it stays null
 * until assigned, while Range starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaIndicacaoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public ConfiguracaoLojaIndicacaoViewModel Settings { get; set; }
        public string EmailMessage { get; set; }
        public string EmailMessageUsa { get;  set; }
    }

    public class ConfiguracaoLojaIndicacaoViewModel
    {

        public ConfiguracaoLojaIndicacaoViewModel()
        {
            // Starting with an empty list lets callers add tiers or loop over them without a null
            // check.
            Range = new List<RangeLojaIndicacaoViewModel>(0);
        }
        public decimal CouponValue { get; set; }
        public bool GenerateCoupon { get; set; }
        /// <summary>
        /// A raw int rather than an enum, so any number is accepted.
        /// </summary>
        public int CouponType { get; set; } 
        public string EmailTitle { get; set; }
        public string EmailTitleUsa { get;  set; }
        public bool SendEmail { get; set; }
        public string SmsMessage { get; set; }
        public string SmsMessageUsa { get;  set; }
        public bool SendSms { get; set; }
        public string WhatsAppMessage { get; set; }
        public string WhatsAppMessageUsa { get;  set; }
        public bool SendWhatsApp { get; set; } 
        public string FacebookLink { get; set; }
        public string FacebookMessage { get; set; }
        public string FacebookMessageUsa { get;  set; }
        public bool SendFacebook { get; set; }
        public ICollection<RangeLojaIndicacaoViewModel> Range { get; set; }
    }

    /// <summary>
    /// One tier, with int Order and Total, decimal Points, texts with Usa variants, and its own
    /// Active flag.
    /// </summary>
    public class RangeLojaIndicacaoViewModel
    {
        public bool Active { get; set; }
        public int Order { get; set; }
        public int Total { get; set; }
        public decimal Points { get; set; }
        public string Description { get; set; }
        public string DescriptionUsa { get;  set; }
    }
}
