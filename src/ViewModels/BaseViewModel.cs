/*
 * Shared base for the models here that derive from it. Each new instance gets a fresh Guid Id,
 * Active set to true, a registration time from Util.DataHoraBrasilia and a Limit of 100. It also
 * adds audit, description and paging fields, and through BaseLangViewModel the "pt-br" language
 * default.
 */
using System;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.ViewModels
{
    public abstract class BaseViewModel : BaseLangViewModel
    {
        /// <summary>
        /// The initializers and the constructor both set Id, Active and DateRegister. The
        /// constructor runs after the initializers, so its values are the ones kept, and a Guid is
        /// generated twice per instance.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public bool Active { get; set; } = true;
        public DateTime DateRegister { get; set; } = Util.DataHoraBrasilia;

        public BaseViewModel()
        {
            Id = Guid.NewGuid();
            DateRegister = Util.DataHoraBrasilia;
            Active = true;
            // Limit has no initializer, so this line is the only place the default of 100 is set.
            Limit = 100;
        }

        public string ActiveDescription { get; set; }
        public string ActiveDescriptionUsa { get; set; }
        public string AccountManager { get; set; }
        public string ResponsibleForChange { get; set; }
        public DateTime? DataChange { get; set; }
        public string DateRegisterDescription { get; set; }
        public string DateRegisterDescriptionUsa { get; set; }
        public string DataChangeDescription { get; set; }
        public string UserAgent { get; set; }
        public long Limit { get; set; }
        public long Offset { get; set; }
        public long TotalRecords { get; set; }

        public string Fields { get; set; }

        /// <summary>
        /// Clamps a requested page size: 0 or anything above 100 becomes 100, and other values pass
        /// through. For example, 50 stays 50, 500 becomes 100 and 0 becomes 100. A negative value
        /// passes through unchanged.
        /// </summary>
        public void PreencherLimit(long limit)
        {
            Limit = limit > 100 || limit == 0 ? 100 : limit;
        }
    }
}
