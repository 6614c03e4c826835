/*
 * Cloudflare DNS contract keyed by record name, with an optional zoneId defaulting to null, for
 * existence checks, fetches and adds.
 */
using LordaVio.Shared.Domain.Entities.CloudFlare;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ICloudFlareService
    {
        bool JaCadastrado(string nome, string zoneId = null);
        void Adicionar(AddDnsRecords obj);
        DnsRecords Obter(string nome, string zoneId = null);
    }
}
