/*
 * Talks to the Cloudflare DNS records API over RestSharp, reading the base URL, zone id and auth
 * header values from environment variables. Obter queries records by name, JaCadastrado reduces
 * that to a yes or no, and Adicionar posts a new record to the default zone.
 */
using LordaVio.Shared.Domain.Entities.CloudFlare;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Linq;
using System.Net;

namespace LordaVio.Shared.Domain.Services
{
    public class CloudFlareService : ICloudFlareService
    {
        /// <summary>
        /// Read once when the type is first used; later changes to the variable are not seen.
        /// </summary>
        private static string BaseApi = RManager.GetEnvironmentVariable("cloudflare_api");
        public DnsRecords Obter(string nome, string zoneId = null)
        {
            // The name is lowercased before querying, and a null zoneId falls back to the
            // cdn_zoneid zone.
            var client = new RestClient(BaseApi + "zones/" + (zoneId ?? RManager.GetEnvironmentVariable("cdn_zoneid")) + "/dns_records?name=" + nome?.ToLower());
            var request = new RestRequest(Method.GET);
            request.AddHeader("X-Auth-Email", RManager.GetEnvironmentVariable("cdn_useremail"));
            request.AddHeader("X-Auth-Key", RManager.GetEnvironmentVariable("cdn_apikey"));
            request.AddHeader("Authorization", RManager.GetEnvironmentVariable("cdn_authorization"));
            request.AddHeader("Content-Type", "application/json");

            var response = client.Execute(request);
            return JsonConvert.DeserializeObject<DnsRecords>(response.Content);
        }

        public bool JaCadastrado(string nome, string zoneId = null)
        {
            var dominio = Obter(nome, zoneId);

            // True when the lookup returns at least one record for the name.
            return dominio.Result.Any();
        }

        public void Adicionar(AddDnsRecords obj)
        {
            var client = new RestClient(BaseApi + "zones/" + RManager.GetEnvironmentVariable("cdn_zoneid") + "/dns_records");
            var request = new RestRequest(Method.POST);
            request.AddHeader("X-Auth-Email", RManager.GetEnvironmentVariable("cdn_useremail"));
            request.AddHeader("X-Auth-Key", RManager.GetEnvironmentVariable("cdn_apikey"));
            request.AddHeader("Authorization", RManager.GetEnvironmentVariable("cdn_authorization"));
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", JsonConvert.SerializeObject(obj), ParameterType.RequestBody);

            IRestResponse response = client.Execute(request);
            // Any status other than 200 throws a generic error; the response body is not read.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("Desculpe, ocorreu algum erro");
            }
        }
    }
}
