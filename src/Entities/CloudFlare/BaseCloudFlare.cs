/*
 * Defines the shapes that Newtonsoft.Json maps to and from a DNS record API. These are a shared
 * response envelope with a success flag, errors, messages and paging counters, a list response of
 * DNS records with their metadata, and a separate request body for adding a record. Each
 * JsonProperty attribute fixes the snake_case wire name, so renaming a C# property leaves the JSON
 * unchanged, but editing the attribute string does not.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities.CloudFlare
{
    /// <summary>
    /// Being abstract, it is instantiated only through subclasses such as DnsRecords, which add
    /// their own typed result. Errors and Messages stay untyped object lists.
    /// </summary>
    public abstract class BaseCloudFlare
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("errors")]
        public IList<object> Errors { get; set; }
        [JsonProperty("messages")]
        public IList<object> Messages { get; set; }
        [JsonProperty("result_info")]
        public ResultInfoBaseCloudFlare ResultInfo { get; set; }
    }

    public class ResultInfoBaseCloudFlare
    {
        [JsonProperty("page")]
        public int Page { get; set; }
        [JsonProperty("per_page")]
        public int PerPage { get; set; }
        [JsonProperty("count")]
        public int Count { get; set; }
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
        [JsonProperty("total_pages")]
        public int TotalPages { get; set; }
    }

    public class DnsRecords : BaseCloudFlare
    {
        /// <summary>
        /// Result starts as an empty list, so an instance built in code, or read from JSON without
        /// a result key, never has a null list.
        /// </summary>
        public DnsRecords()
        {
            Result = new List<ResultDnsRecords>();
        }
        [JsonProperty("result")]
        public IList<ResultDnsRecords> Result { get; set; }
    }
    public class ResultDnsRecords
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("zone_id")]
        public string ZoneId { get; set; }
        [JsonProperty("zone_name")]
        public string ZoneName { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("content")]
        public string Content { get; set; }
        [JsonProperty("proxiable")]
        public bool Proxiable { get; set; }
        [JsonProperty("proxied")]
        public bool Proxied { get; set; }
        [JsonProperty("ttl")]
        public int Ttl { get; set; }
        [JsonProperty("locked")]
        public bool Locked { get; set; }
        [JsonProperty("meta")]
        public MetaDnsRecords Meta { get; set; }
        /// <summary>
        /// CreatedOn and ModifiedOn are non-nullable DateTime, so a missing key leaves DateTime's
        /// default value.
        /// </summary>
        [JsonProperty("created_on")]
        public System.DateTime CreatedOn { get; set; }
        [JsonProperty("modified_on")]
        public System.DateTime ModifiedOn { get; set; }
    }

    public class MetaDnsRecords
    {
        [JsonProperty("auto_added")]
        public bool AutoAdded { get; set; }
        [JsonProperty("managed_by_apps")]
        public bool ManagedByApps { get; set; }
        [JsonProperty("managed_by_argo_tunnel")]
        public bool ManagedByArgoTunnel { get; set; }
        [JsonProperty("source")]
        public string Source { get; set; }
    }

    /// <summary>
    /// This is the request body for creating a record. Unlike ResultDnsRecords it has Priority and
    /// no id, zone or timestamps. Its int fields Ttl and Priority are written even when 0 under
    /// default serializer settings.
    /// </summary>
    public class AddDnsRecords
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("content")]
        public string Content { get; set; }
        [JsonProperty("ttl")]
        public int Ttl { get; set; }
        [JsonProperty("priority")]
        public int Priority { get; set; }
        [JsonProperty("proxied")]
        public bool Proxied { get; set; }
    }
}
