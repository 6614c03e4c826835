namespace LordaVio.Shared.Packages.Common.Mail
{
    /// <summary>The mail account that SendMais sends through.</summary>
    public class FileSettingsModels
    {
        public MailSettingsModels Settings { get; set; }
    }

    public class MailSettingsModels
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public bool EnableSsl { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Region { get; set; }
        public string From { get; set; }
        /// <summary>When set, messages are written there as .eml files instead of going to the SMTP server.</summary>
        public string PickupDirectory { get; set; }
    }
}
