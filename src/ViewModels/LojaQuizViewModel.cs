/*
 * Describes a store quiz. The top type holds titles and email texts with Usa variants, plus a
 * Settings list of questions. Each question has order, points, a period, site text and a
 * show-on-site flag. The constructor sets the inherited Active to true but does not create
 * Settings, so Settings is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaQuizViewModel : BaseViewModel
    {
        public LojaQuizViewModel()
        {
            this.Active = true;
        }
        public Guid StoreId { get; set; }
        public int Type { get; set; }
        public string Title { get; set; }
        public string TitleUsa { get;  set; }

        public string EmailTitle { get; set; }
        public string EmailTitleUsa { get;  set; }
        public string EmailMessage { get; set; }
        public string EmailMessageUsa { get;  set; }
        public IList<ConfiguracaoLojaQuizViewModel> Settings { get; set; }
    }

    public class ConfiguracaoLojaQuizViewModel 
    {
        public int Order { get; set; }
        public bool Active { get; set; }
        public decimal Points { get; set; }
        public string Question { get; set; }
        public string QuestionUsa { get;  set; }
        /// <summary>
        /// These explicit initializers match the type defaults: 0 for the ints and false for
        /// ShowOnSite.
        /// </summary>
        public int Period { get; set; } = 0;
        public int PeriodUsa { get;  set; } = 0;
        public string SiteTitle { get; set; }
        public string SiteTitleUsa { get;  set; }
        public bool ShowOnSite { get; set; } = false;
    }
}
