/*
 * Models a JSON request and reply for a document API. MembroClienteAPIBody names the data source,
 * database and collection. It also sets a filter on birth day-month and parent member id, plus
 * limit and skip values. The reply's "documents" array deserializes into MembroClienteAPIDocumento
 * items held by MembroClienteAPI. Documents starts as an empty list, so a reply that omits the key
 * still gives an empty collection.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    public class MembroClienteAPI
    {
        public MembroClienteAPI()
        {
            Documents = new List<MembroClienteAPIDocumento>(0);
        }

        [JsonProperty("documents")]
        public IList<MembroClienteAPIDocumento> Documents { get; set; }
    }

    public class MembroClienteAPIDocumento
    {
        /// <summary>
        /// Maps the raw "_id" key, which is separate from the "Id" key below.
        /// </summary>
        [JsonProperty("_id")]
        public string _Id { get; set; }

        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("Ativo")]
        public bool Ativo { get; set; }

        /// <summary>
        /// Non-nullable, unlike DataAlteracao and DataNascimento, so an absent key leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("DataCadastro")]
        public DateTime DataCadastro { get; set; }

        [JsonProperty("ResponsavelCadastro")]
        public string ResponsavelCadastro { get; set; }

        [JsonProperty("ResponsavelAlteracao")]
        public string ResponsavelAlteracao { get; set; }

        [JsonProperty("DataAlteracao")]
        public DateTime? DataAlteracao { get; set; }

        /// <summary>
        /// Typed object, so any JSON value is kept as Json.NET produces it: a JToken for objects
        /// and arrays, or a primitive or null.
        /// </summary>
        [JsonProperty("Sql")]
        public object Sql { get; set; }

        [JsonProperty("Parametros")]
        public object Parametros { get; set; }

        /// <summary>
        /// Int, so an absent key reads as 0.
        /// </summary>
        [JsonProperty("SqlConnection")]
        public int SqlConnection { get; set; }

        [JsonProperty("Documento")]
        public string Documento { get; set; }

        [JsonProperty("MembroPaiId")]
        public string MembroPaiId { get; set; }

        [JsonProperty("Nome")]
        public string Nome { get; set; }

        [JsonProperty("PrimeiroNome")]
        public string PrimeiroNome { get; set; }

        [JsonProperty("Sobrenome")]
        public string Sobrenome { get; set; }

        [JsonProperty("DataNascimento")]
        public DateTime? DataNascimento { get; set; }

        [JsonProperty("Senha")]
        public string Senha { get; set; }

        [JsonProperty("Cnpj")]
        public string Cnpj { get; set; }

        [JsonProperty("RazaoSocial")]
        public string RazaoSocial { get; set; }

        /// <summary>
        /// These bool flags read as false when the key is absent.
        /// </summary>
        [JsonProperty("AceitoRegulamento")]
        public bool AceitoRegulamento { get; set; }

        [JsonProperty("DeAcordoComLgpd")]
        public bool DeAcordoComLgpd { get; set; }

        [JsonProperty("AceitoReceberEmail")]
        public bool AceitoReceberEmail { get; set; }

        [JsonProperty("AceitoReceberSMS")]
        public bool AceitoReceberSMS { get; set; }

        [JsonProperty("Perfil")]
        public int Perfil { get; set; }

        [JsonProperty("Sexo")]
        public int Sexo { get; set; }

        [JsonProperty("FcmToken")]
        public object FcmToken { get; set; }

        [JsonProperty("Foto")]
        public object Foto { get; set; }

        [JsonProperty("Url")]
        public object Url { get; set; }

        /// <summary>
        /// Codigo and Emails stay null when their keys are absent, since no constructor initializes
        /// them, unlike Documents.
        /// </summary>
        [JsonProperty("Codigo")]
        public IList<string> Codigo { get; set; }

        [JsonProperty("Logradouro")]
        public string Logradouro { get; set; }

        [JsonProperty("Numero")]
        public string Numero { get; set; }

        [JsonProperty("Complemento")]
        public string Complemento { get; set; }

        [JsonProperty("Cidade")]
        public string Cidade { get; set; }

        [JsonProperty("Bairro")]
        public string Bairro { get; set; }

        [JsonProperty("Cep")]
        public string Cep { get; set; }

        [JsonProperty("Uf")]
        public string Uf { get; set; }

        [JsonProperty("Longitude")]
        public string Longitude { get; set; }

        [JsonProperty("Latitude")]
        public string Latitude { get; set; }

        [JsonProperty("Telefone")]
        public string Telefone { get; set; }

        [JsonProperty("Ramal")]
        public object Ramal { get; set; }

        [JsonProperty("Celular")]
        public string Celular { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Emails")]
        public IList<string> Emails { get; set; }

        [JsonProperty("DataNascimentoDescricao")]
        public object DataNascimentoDescricao { get; set; }

        /// <summary>
        /// Int, so a missing value reads as 0.
        /// </summary>
        [JsonProperty("DataNascimentoDiaMes")]
        public int DataNascimentoDiaMes { get; set; }

        [JsonProperty("AtualizadoManual")]
        public string AtualizadoManual { get; set; }

        [JsonProperty("EnviadoBemVindo")]
        public string EnviadoBemVindo { get; set; }

        /// <summary>
        /// The one flag whose JSON key is English.
        /// </summary>
        [JsonProperty("UpdatedByClient")]
        public bool UpdatedByClient { get; set; }
    }

    /// <summary>
    /// Property names are lower-case with no JsonProperty, so Json.NET writes exactly these key
    /// names.
    /// </summary>
    public class MembroClienteAPIBody
    {
        public string collection { get; set; }
        public string database { get; set; }
        public string dataSource { get; set; }
        /// <summary>
        /// Both filter fields are non-optional in shape: DataNascimentoDiaMes goes out as 0 when
        /// unset, and MembroPaiId as null, unless the serializer is set to skip defaults.
        /// </summary>
        public MembroClienteAPIBodyFilter filter { get; set; }
        /// <summary>
        /// limit and skip are non-nullable ints, so both go out as 0 when unset.
        /// </summary>
        public int limit { get; set; }
        public int skip { get; set; }
    }

    public class MembroClienteAPIBodyFilter
    {
        public int DataNascimentoDiaMes { get; set; }
        public string MembroPaiId { get; set; }
    }
}
