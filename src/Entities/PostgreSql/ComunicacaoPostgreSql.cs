/*
 * Stores, per parent member, which automatic communications are switched on, as one bool per
 * message kind or seasonal date, in public.comunicacao. Every flag starts false on a new instance,
 * while Ativo, Id and the timestamps come from BasePostgreSql. Each property is serialized under
 * an English JSON name, for example FelizAniversario as "HappyBirthday". JSON clients therefore
 * use the English name and C# code the Portuguese one.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("comunicacao", Schema = "public")]
    public class ComunicacaoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// MembroPaiId identifies the owning parent member and is exposed in JSON as "StoreId", as
        /// in the other PostgreSql entities.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        /// <summary>
        /// AniversarioDeCadastro ("RegistrationBirthday") and FelizAniversario ("HappyBirthday")
        /// further down are separate switches.
        /// </summary>
        [JsonProperty("RegistrationBirthday")]
        public bool AniversarioDeCadastro { get; set; }
        [JsonProperty("Welcome")]
        public bool BemVindo { get; set; }
        [JsonProperty("HappyBirthday")]
        public bool FelizAniversario { get; set; }
        [JsonProperty("PointBalance")]
        public bool SaldoDePonto { get; set; }
        [JsonProperty("ReferFriend")]
        public bool IndicarAmigo { get; set; }
        /// <summary>
        /// Whatsapp is its own on/off switch; nothing here ties it to the other flags.
        /// </summary>
        [JsonProperty("Whatsapp")]
        public bool Whatsapp { get; set; }
        [JsonProperty("Carnival")]
        public bool Carnaval { get; set; }
        [JsonProperty("Consumer")]
        public bool Consumidor { get; set; }
        [JsonProperty("WomansDay")]
        public bool DiaDaMulher { get; set; }
        [JsonProperty("NerdPride")]
        public bool OrgulhoNerd { get; set; }
        [JsonProperty("Easter")]
        public bool Pascoa { get; set; }
        [JsonProperty("FreeShipping")]
        public bool FreteGratis { get; set; }
        [JsonProperty("MothersDay")]
        public bool DiaDasMaes { get; set; }
        [JsonProperty("ValentinesDay")]
        public bool DiaDosNamorados { get; set; }
        [JsonProperty("FathersDay")]
        public bool DiaDosPais { get; set; }
        [JsonProperty("SoldiersDay")]
        public bool DiaDoSoldado { get; set; }
        [JsonProperty("CustomersDay")]
        public bool DiaDoCliente { get; set; }
        [JsonProperty("YellowSeptember")]
        public bool SetembroAmarelo { get; set; }
        [JsonProperty("ChildrensDay")]
        public bool DiaDasCriancas { get; set; }
        [JsonProperty("SinglesDay")]
        public bool DiaDosSolteiros { get; set; }
        [JsonProperty("PinkOctober")]
        public bool OutubroRosa { get; set; }
        [JsonProperty("BlueNovember")]
        public bool NovembroAzul { get; set; }
        [JsonProperty("BlackConsciousness")]
        public bool ConscienciaNegra { get; set; }
        [JsonProperty("BlackFriday")]
        public bool BlackFriday { get; set; }
        [JsonProperty("CyberMonday")]
        public bool CyberMonday { get; set; }
        [JsonProperty("MerryChristmas")]
        public bool FelizNatal { get; set; }
        /// <summary>
        /// A new campaign needs a bool here with its own JsonProperty; a property without one would
        /// serialize under its C# name.
        /// </summary>
        [JsonProperty("HappyNewYear")]
        public bool FelizAnoNovo { get; set; }
    }
}
