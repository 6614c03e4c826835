/*
 * Carries only PremioAprovarId, which is Guid.Empty when unset.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ReprovarResgateViewModel
    {
        public Guid PremioAprovarId { get; set; }
    }
}
