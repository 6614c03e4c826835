/*
 * Describes one menu entry, mapped to the menu table in the public schema, with English JSON names
 * for each property. Unlike the other entities, it does not inherit BasePostgreSql, so it declares
 * its own Id and Ativo. It holds the entry's display data and its profile, order, visibility and
 * link settings.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("menu", Schema = "public")]
    public class MenuPostgreSql
    {
        [JsonProperty("Id")]
        public Guid Id { get; set; }
        [JsonProperty("Active")]
        public bool Ativo { get; set; }
        [JsonProperty("Profile")]
        public long Perfil { get; set; }
        [JsonProperty("Internal")]
        public bool Interno { get; set; }
        [JsonProperty("IsMenu")]
        public bool EMenu { get; set; }
        [JsonProperty("Order")]
        public long Ordem { get; set; }
        [JsonProperty("Visible")]
        public bool Visivel { get; set; }
        /// <summary>
        /// Desabilitado is a string, while Ativo, Visivel and the other flags are booleans.
        /// </summary>
        [JsonProperty("Disabled")]
        public string Desabilitado { get; set; }
        [JsonProperty("Href")]
        public string Href { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Icon")]
        public string Icone { get; set; }
        [JsonProperty("SubMenu")]
        public bool SubMenu { get; set; }
        /// <summary>
        /// MenuId is nullable, so an entry can be stored without one. Ordem and Perfil are long
        /// values.
        /// </summary>
        [JsonProperty("MenuId")]
        public Guid? MenuId { get; set; }
        [JsonProperty("External")]
        public bool Externo { get; set; }
        [JsonProperty("Type")]
        public string Tipo { get; set; }
    }
}
