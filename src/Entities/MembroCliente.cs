/*
 * Models a store's client member kept in MongoDB, mapping English property names to Portuguese
 * BSON element names and exposing an English JSON shape. Each Preencher method validates or
 * normalizes one input and writes it onto this instance, and the mandatory ones throw an Exception
 * with a localized required-field message from RManagerLang. Some take another MondoCliente as
 * their source, and the merge methods take an existing and an incoming member, so the same methods
 * can fill a fresh query object or update a stored one. Some properties are stored but hidden from
 * JSON, and some are kept only in memory.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities
{
    public class MembroCliente : BaseMongo
    {
        [BsonElement("Documento"), JsonProperty("Document")]
        public string Document { get; set; }

        /// <summary>
        /// The store id is persisted under MembroPaiId, so Mongo filters on it must use that
        /// element name.
        /// </summary>
        [BsonElement("MembroPaiId"), JsonProperty("StoreId")]
        public string StoreId { get; set; }

        [BsonElement("Nome"), JsonProperty("Name")]
        public string Name { get; set; }

        [BsonElement("PrimeiroNome"), JsonProperty("Firstname")]
        public string Firstname { get; set; }

        [BsonElement("Sobrenome"), JsonProperty("Lastname")]
        public string Lastname { get; set; }

        [BsonElement("DataNascimento"), JsonProperty("Birthdate")]
        public DateTime? Birthdate { get; set; }

        /// <summary>
        /// JsonIgnore overrides JsonProperty, so this value and every other property here marked
        /// JsonIgnore is left out of serialized JSON while still being stored.
        /// </summary>
        [BsonElement("Senha"), JsonProperty("Password"), JsonIgnore]
        public string Password { get; set; }

        [BsonElement("Cnpj"), JsonProperty("CnpjCompany")]
        public string CnpjCompany { get; set; }

        [BsonElement("RazaoSocial"), JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        [BsonElement("AceitoRegulamento"), JsonProperty("IAcceptRegulation")]
        public bool IAcceptRegulation { get; set; }

        [BsonElement("DeAcordoComLgpd"), JsonProperty("AccordingToLgpd")]
        public bool AccordingToLgpd { get; set; }

        [BsonElement("AceitoReceberEmail"), JsonProperty("IAgreeToReceiveEmail")]
        public bool IAgreeToReceiveEmail { get; set; }

        [BsonElement("AceitoReceberSMS"), JsonProperty("IAgreeToReceiveSms")]
        public bool IAgreeToReceiveSms { get; set; }

        [BsonElement("Sexo"), JsonProperty("Sex")]
        public int Sex { get; set; }

        [BsonElement("Perfil"), JsonProperty("Profile"), JsonIgnore]
        public int Profile { get; set; } = 3;

        [BsonElement("FcmToken"), JsonProperty("Token"), JsonIgnore]
        public string Token { get; set; }

        [BsonElement("Foto"), JsonProperty("Photo")]
        public string Photo { get; set; }

        [BsonElement("Url"), JsonProperty("Url"), JsonIgnore]
        public string Url { get; set; }

        [BsonElement("Codigo"), JsonProperty("Code")]
        public string[] Code { get; set; }

        [BsonElement("Logradouro"), JsonProperty("Address")]
        public string Address { get; set; }

        [BsonElement("Numero"), JsonProperty("Number")]
        public string Number { get; set; }

        [BsonElement("Complemento"), JsonProperty("Complement")]
        public string Complement { get; set; }

        [BsonElement("Cidade"), JsonProperty("City")]
        public string City { get; set; }

        [BsonElement("Bairro"), JsonProperty("District")]
        public string District { get; set; }

        [BsonElement("Cep"), JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [BsonElement("Uf"), JsonProperty("State")]
        public string State { get; set; }

        [BsonElement("Longitude"), JsonProperty("Longitude"), JsonIgnore]
        public string Longitude { get; set; }

        [BsonElement("Latitude"), JsonProperty("Latitude"), JsonIgnore]
        public string Latitude { get; set; }

        [BsonElement("Telefone"), JsonProperty("Telephone")]
        public string Telephone { get; set; }

        [BsonElement("Ramal"), JsonProperty("Branch"), JsonIgnore]
        public string Branch { get; set; }

        [BsonElement("Celular"), JsonProperty("Cellphone")]
        public string Cellphone { get; set; }

        [BsonElement("Email"), JsonProperty("Email")]
        public string Email { get; set; }

        [BsonElement("Emails"), JsonProperty("Emails"), JsonIgnore]
        public string[] Emails { get; set; }

        [BsonElement("DataNascimentoDescricao"), JsonProperty("BirthdateDescription")]
        public string BirthdateDescription { get; set; }

        [BsonElement("DataNascimentoDiaMes"), JsonProperty("BirthdateDayMonth"), JsonIgnore]
        public int BirthdateDayMonth { get; set; }

        [BsonElement("AtualizadoManual"), JsonProperty("UpdatedManual")]
        public string UpdatedManual { get; set; }

        [BsonElement("EnviadoBemVindo"), JsonProperty("SendWelcome")]
        public string SendWelcome { get; set; }

        /// <summary>
        /// It has no BSON attribute, so the driver's default convention maps it under the
        /// property's own name.
        /// </summary>
        [JsonProperty("UpdatedByClient")]
        public bool UpdatedByClient { get; set; }

        /// <summary>
        /// BsonIgnore keeps this property and the next two out of Mongo, so they exist only on the
        /// in-memory object.
        /// </summary>
        [BsonIgnore, JsonProperty("ValidateEmail")]
        public bool ValidateEmail { get; set; }

        [BsonIgnore, JsonIgnore]
        public string JwtToken { get; set; }

        [BsonIgnore, JsonIgnore]
        public int TotalRegistros { get; set; }

        /// <summary>
        /// A null date means the filter is missing and throws. Otherwise the plain DateTime goes
        /// into DateRegister from the base type.
        /// </summary>
        public void PreencherListarPorDataCadastro(DateTime? dataCadastro, string language = null) {
            if (!dataCadastro.HasValue) throw new Exception(RManagerLang.CampoObrigatorio(language, "Data cadastro", "Date register"));
            DateRegister = dataCadastro.Value;
        }

        public void PreencherListarPorDataAniversario(DateTime? dataNascimento, string language) {
            if (!dataNascimento.HasValue) throw new Exception(RManagerLang.CampoObrigatorio(language, "Data aniversário", "Birthday"));
            Birthdate = dataNascimento;
        }

        /// <summary>
        /// The email is stored through Util.ToLowerCase so lookups compare a normalized form. Blank
        /// input throws.
        /// </summary>
        public void PreencherListarPorEmail(string email, string language = null) {
            if (string.IsNullOrWhiteSpace(email)) throw new Exception(RManagerLang.CampoObrigatorio(language, "E-mail", "Email"));
            Email = Util.ToLowerCase(email);
        }

        public void PreencherDataNascimentoDescricao(DateTime? dataNascimento) {
            // The "/" in the format is replaced by the current culture's date separator, so output
            // like 05/03/1990 appears only under a culture that uses a slash.
            if (dataNascimento != null) BirthdateDescription = $"{dataNascimento.Value.ToString("dd/MM/yyyy")}";
        }

        /// <summary>
        /// A blank cnpj leaves CnpjCompany as it was, but the padding step still runs on that
        /// existing value. Values longer than 11 characters are left-padded with zeros to 14, so a
        /// 12-character result gets two leading zeros. Values of 11 characters or fewer stay as
        /// they are.
        /// </summary>
        public void PreencherListarPorCnpj(string cnpj) {
            if (!string.IsNullOrWhiteSpace(cnpj)) CnpjCompany = Util.ToReplaceCpfCnpj(cnpj);
            if (CnpjCompany?.Length > 11) CnpjCompany = CnpjCompany.PadLeft(14, '0');
        }

        /// <summary>
        /// Only null is rejected here. An empty or blank store id is accepted and stored.
        /// </summary>
        public void PreencherListarPorMembroPaiId(string membroPaiId, string language = null) {
            if (membroPaiId == null) throw new Exception(RManagerLang.CampoObrigatorio(language, "Id da loja", "Store Id"));
            StoreId = membroPaiId;
        }

        /// <summary>
        /// Reads from obj but writes Name on this instance, so obj may be this. Firstname X and
        /// Lastname Y give "x y". A null Lastname leaves a trailing space. A blank Firstname
        /// throws, using obj.Language for the message.
        /// </summary>
        public void PreencherListarNome(MembroCliente obj) {
            if (string.IsNullOrWhiteSpace(obj.Firstname)) throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, "Nome", "Name"));
            Name = $"{obj.Firstname} {obj.Lastname}";
            Name = Name.ToLower();
        }

        /// <summary>
        /// Merges codes into this instance. It starts from membroCliente's list as it is, then
        /// appends each non-blank code from obj that is not already present, using case-sensitive
        /// string equality. A null array on either argument is replaced with an empty array, which
        /// changes that object. Example: [A, B] merged with [B, C, ""] gives [A, B, C].
        /// </summary>
        public void PreencherCodigo(MembroCliente membroCliente, MembroCliente obj) {
            if (membroCliente.Code == null) membroCliente.Code = new string[0];
            if (obj.Code == null) obj.Code = new string[0];
            var codigos = membroCliente.Code.ToList();
            foreach (var item in obj.Code) {
                var existe = codigos.Any(x => x == item);
                if (!existe && !string.IsNullOrWhiteSpace(item)) codigos.Add(item);
            }
            Code = codigos.ToArray();
        }

        /// <summary>
        /// Same merge as PreencherCodigo but for Emails, except that a null array on either side is
        /// first seeded with obj.Email as its only entry. Example: existing [a@x] and incoming null
        /// with Email b@x give [a@x, b@x].
        /// </summary>
        public void PreencherEmails(MembroCliente membroCliente, MembroCliente obj) {
            if (membroCliente.Emails == null) membroCliente.Emails = new string[] { obj.Email };
            if (obj.Emails == null) obj.Emails = new string[] { obj.Email };
            var emails = membroCliente.Emails.ToList();
            foreach (var item in obj.Emails) {
                var existe = emails.Any(x => x == item);
                if (!existe && !string.IsNullOrWhiteSpace(item)) emails.Add(item);
            }
            Emails = emails.ToArray();
        }

        public void PreencherListarNascimentoDiaMes(DateTime? dataNascimento) {
            // Reset first so a missing or default date leaves 0 rather than an earlier value.
            BirthdateDayMonth = 0;
            // Formats day before month, so 5 March gives "0503" before ToInt converts it.
            if (dataNascimento.HasValue && dataNascimento.Value != default) BirthdateDayMonth = dataNascimento.Value.ToString("ddMM").ToInt();
        }

        public void PreencherEnviadoBemVindo(MembroCliente membroCliente) {
            // The marker is the Util.GetMd5Hash result for the document and store joined by a
            // colon, so it comes from those two fields alone.
            SendWelcome = Util.GetMd5Hash($"{membroCliente.Document}:{membroCliente.StoreId}");
        }

        /// <summary>
        /// Results of 11 characters or fewer are left-padded with zeros to 11, so 1234567890
        /// becomes 01234567890, and longer values are kept as returned. If Util.ToReplaceCpfCnpj
        /// returns null, the lifted comparison is false and nothing is padded.
        /// </summary>
        public void PreencherListarPorDocumento(string documento, string language = null) {
            if (string.IsNullOrWhiteSpace(documento)) throw new Exception(RManagerLang.CampoObrigatorio(language, "Documento", "Document"));
            Document = Util.ToReplaceCpfCnpj(documento);
            if (Document?.Length <= 11) Document = Document.PadLeft(11, '0');
        }

        public void PreencherListarPorSenha(string senha, string language = null) {
            if (string.IsNullOrWhiteSpace(senha)) throw new Exception(RManagerLang.CampoObrigatorio(language, "Senha", "Password"));
            // Stores the value returned by EncryptOne rather than the raw text, so a filter built
            // here matches only stored values produced the same way.
            Password = senha.EncryptOne();
        }
    }
}
