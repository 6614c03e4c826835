/*
 * Picks the first feed parser that yields rewards. The "full" parser is tried first and the rest
 * follow in enumeration order; a parser that throws is skipped and the next one is tried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Application.Xml
{
    public class XmlService : IXmlService
    {
        private readonly IEnumerable<IXmlFullService> _xmlFullServices;

        public XmlService(IEnumerable<IXmlFullService> xmlFullServices)
        {
            _xmlFullServices = xmlFullServices;
        }

        public List<PremioViewModel> LerXml(IntegracaoPostgreSql integracao, RegrasPostgreSql regras
            , List<PremioViewModel> listaPremio, Guid groupPartnerId)
        {
            var result = new List<PremioViewModel>();

            // OrderByDescending on a bool puts Tipo "full" first and keeps the others in their
            // original order.
            foreach (var item in _xmlFullServices.OrderByDescending(x => x.Tipo == "full"))
            {
                var xmlFull = _xmlFullServices
                    .FirstOrDefault(x => x.Tipo == item.Tipo);
                try
                {
                    var xml = xmlFull.LerXml(integracao, regras, listaPremio, groupPartnerId);
                    // Only the first parser that returns without throwing sees the caller's list;
                    // later ones start from an empty list.
                    listaPremio = new List<PremioViewModel>();
                    if (!xml.Any())
                        continue;

                    result.AddRange(xml);

                    break;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // Empty when every parser throws or returns nothing.
            return result;
        }
    }
}
