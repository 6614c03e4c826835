using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>
    /// Single throws when no registered service, or more than one, answers for the partner id.
    /// </summary>
    internal static class ParceiroNoContainer
    {
        /// <summary>The platform's IParceiroService, picked from the keyed list by its partner id as the callers do.</summary>
        public static IParceiroService Parceiro(this Container container, Guid parceiro)
            => container.Get<IEnumerable<IParceiroService>>().Single(x => x.Parceiro == parceiro);
    }
}
