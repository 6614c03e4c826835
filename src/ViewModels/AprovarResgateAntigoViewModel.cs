/*
 * Gathers the fields of a templated HTML message: sender and recipient, subject, template, store
 * branding, a website, NPS content, an unsubscribe value and attachments. It does not inherit
 * BaseViewModel, so it has no Id, Active or paging fields. The constructor presets what a fresh
 * instance needs: an empty attachment list, HTML mode on, the current year taken from
 * Util.DataHoraBrasilia, and an empty NPS block.
 */
using System.Collections.Generic;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AprovarResgateAntigoViewModel
    {
        public AprovarResgateAntigoViewModel()
        {
            // Starts as an empty list rather than null, so callers can add attachments at once
            // without a null check.
            Attachments = new List<string>();
            IsHtml = true;
            // The year is read once, at construction, and kept as text, so it does not change if
            // the same instance is used later.
            Year = Util.DataHoraBrasilia.Year.ToString();
            // Starts empty rather than null and stays so unless a caller assigns null.
            HtmlNps = string.Empty;
        }

        public string Title { get; set; }
        public string Message { get; set; }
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
}
