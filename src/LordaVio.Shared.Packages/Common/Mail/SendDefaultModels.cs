/*
 * Carries one message for SendMais: the addresses and sender, the HTML source, the values SendMais
 * substitutes for its %...% placeholders, and optional per-message SMTP credentials.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Packages.Common.Mail
{
    /// <summary>One e-mail to send: addresses, subject, the HTML (Template, Body or Content) and the values of the template's placeholders.</summary>
    public class SendDefaultModels
    {
        /// <summary>
        /// When blank, SendMais uses the account's From; if that is blank too, sending throws.
        /// </summary>
        public string From { get; set; }
        public string TextFrom { get; set; }
        public string To { get; set; }
        public string ToName { get; set; }
        /// <summary>
        /// When blank, Title becomes the subject.
        /// </summary>
        public string Subject { get; set; }
        public string Title { get; set; }
        public string Template { get; set; }
        public string Body { get; set; }
        public string Content { get; set; }
        public bool IsHtml { get; set; }
        /// <summary>
        /// File paths; each becomes one attachment, and null means none.
        /// </summary>
        public List<string> Attachments { get; set; }
        public string Message { get; set; }
        public string Contact { get; set; }
        public string Logo { get; set; }
        public string StoreId { get; set; }
        public string StoreName { get; set; }
        public string MemberId { get; set; }
        public string Type { get; set; }
        public string Website { get; set; }
        public string WebsiteVisible { get; set; }
        public string WebsiteNps { get; set; }
        public string Unsubscribe { get; set; }
        public string ProgramName { get; set; }
        public string PointsName { get; set; }
        /// <summary>
        /// Fills both %pontos% and %saldo%.
        /// </summary>
        public string Points { get; set; }
        public string ButtonName { get; set; }
        public string BackgroundButtonPoints { get; set; }
        public string ColorButtonPoints { get; set; }
        public string HtmlNps { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// When set, UsernameSes and PasswordSes replace the account's credentials for this message
        /// only.
        /// </summary>
        public string UsernameSes { get; set; }
        public string PasswordSes { get; set; }
        public string RegionSes { get; set; }
    }
}
