/*
 * Plain data carriers for coupon creation and email-style messages. AddDataCoupon keeps every
 * field as a string, numbers and dates included. Its constructor supplies defaults for the date
 * window, value range and usage limits, and leaves code, description, value and type null for the
 * caller. RemdemptionBase holds the shared message fields and defaults. CustomerRedemption and
 * Redemption each add their own Award, plus date-and-hour or client text.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities
{
    public class AddDataCoupon
    {
        public AddDataCoupon()
        {
            starts_at = "0000-00-00";
            ends_at = "0000-00-00";
            value_start = "0.00";
            value_end = "0.00";
            usage_sum_limit = "0.00";
            usage_counter_limit = "1";
            usage_counter_limit_customer = "1";
            cumulative_discount = "1";
        }
        /// <summary>
        /// Property names are snake_case with no JsonProperty attributes, so a serializer working
        /// from property names emits these names unchanged.
        /// </summary>
        public string code { get; set; }
        public string description { get; set; }
        public string value { get; set; }
        public string type { get; set; }
        public string starts_at { get; set; }
        public string ends_at { get; set; }
        public string value_start { get; set; }
        public string value_end { get; set; }
        public string usage_sum_limit { get; set; }
        public string usage_counter_limit { get; set; }
        public string usage_counter_limit_customer { get; set; }
        public string cumulative_discount { get; set; }
    }

    public class RemdemptionBase
    {
        /// <summary>
        /// Year is taken from Util.DataHoraBrasilia once, at construction, so an instance kept
        /// across a year change still carries the old year. Attachments starts empty and HtmlNps as
        /// an empty string, so callers can append without null checks.
        /// </summary>
        public RemdemptionBase()
        {
            Attachments = new List<string>();
            IsHtml = true;
            Year = Util.DataHoraBrasilia.Year.ToString();
            HtmlNps = string.Empty;
        }

        public string WebsiteVisible { get; set; }
        public string Website { get; set; }
        public string StoreName { get; set; }
        public string Logo { get; set; }
        public string Contact { get; set; }

        public string StoreId { get; set; }

        public string Type { get; set; }

        public string To { get; set; }

        public string ToName { get; set; }

        public string WebsiteNps { get; set; }

        public string MemberId { get; set; }
        public string HtmlNps { get; set; }

        public string From { get; set; }

        public string Response { get; set; }

        public string TextFrom { get; set; }

        public string Subject { get; set; }

        public string Template { get; set; }

        public bool IsHtml { get; set; }

        public IList<string> Attachments { get; set; }

        public string Unsubscribe { get; set; }

        public string Year { get; set; }
    }

    public class CustomerRedemption : RemdemptionBase
    {
        public string Date { get; set; }
        public string Hour { get; set; }
        public string Award { get; set; }
    }

    public class Redemption : RemdemptionBase
    {
        public string Client { get; set; }
        public string Award { get; set; }
    }
}
