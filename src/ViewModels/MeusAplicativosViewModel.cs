/*
 * Stores one app entry for a store, typed by SettingsEnum.App, with a Code and a CodeExtra string.
 */
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MeusAplicativosViewModel : BaseViewModel
    {
        public SettingsEnum.App Type { get; set; }
        public string Code { get; set; }
        public string CodeExtra { get; set; }
        public Guid StoreId { get; set; }
    }
}
