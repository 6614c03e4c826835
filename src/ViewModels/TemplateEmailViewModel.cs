/*
 * Carries one store email template, with Type drawn from SettingsEnum.TipoEmail. Title, Content
 * and NpsContent each have a Usa twin, while BodyUsa sits beside Html with no base counterpart.
 * Nps and SendCompleteTemplate are independent flags, and Language is free text rather than an
 * enum.
 */
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class TemplateEmailViewModel
    {
        public Guid Id { get; set; }
        public Guid StoreId { get; set; }
        public SettingsEnum.TipoEmail Type { get; set; }
        public bool Active { get; set; }
        public bool Nps { get; set; }
        public string Html { get; set; }
        public string Title { get; set; }
        public string TitleUsa { get; set; }
        public string Content { get; set; }
        public string ContentUsa { get; set; }
        public string NpsContent { get; set; }
        public string NpsContentUsa { get; set; }
        public string BodyUsa { get; set; }
        public bool SendCompleteTemplate { get; set; }
        public string AccountManager { get; set; }
        public string Email { get; set; }
        public string Language { get; set; }
    }
}
