/*
 * Maps a store's client member to the public.membrocliente table and to JSON with English property
 * names. Its Preencher methods check input and set values on this instance before it is saved or
 * used as a filter. Each PreencherListarPor method checks one filter value, throws a localized
 * required-field exception when it is missing, and stores it in the matching property. Member
 * statistics appear twice: as JSON text in Detalhe and as the typed Resultado, and
 * PreencherDetalhe and PreencherResultado convert between them. PreencherCodigo and
 * PreencherEmails merge arrays taken from two MembroCliente objects.
 */
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("membrocliente", Schema = "public")]
    public class MembroClientePostgreSql : BasePostgreSql
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Profile")]
        public SettingsEnum.Perfil Perfil { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? DataNascimento { get; set; }

        [JsonProperty("Firstname")]
        public string PrimeiroNome { get; set; }

        [JsonProperty("Lastname")]
        public string Sobrenome { get; set; }

        /// <summary>
        /// JsonIgnore wins over JsonProperty in Newtonsoft, so the Password name never appears in
        /// serialized output and incoming JSON cannot set Senha. The same holds for each property
        /// in this class that pairs the two attributes.
        /// </summary>
        [JsonProperty("Password"), JsonIgnore]
        public string Senha { get; set; }

        [JsonProperty("CnpjCompany")]
        public string Cnpj { get; set; }

        [JsonProperty("CompanyName")]
        public string RazaoSocial { get; set; }

        [JsonProperty("IAcceptRegulation")]
        public bool AceitoRegulamento { get; set; }

        [JsonProperty("IAgreeToReceiveEmail")]
        public bool AceitoReceberEmail { get; set; }

        [JsonProperty("AccordingToLgpd")]
        public bool DeAcordoComLgpd { get; set; }

        [JsonProperty("IAgreeToReceiveSms")]
        public bool AceitoReceberSMS { get; set; }

        [JsonProperty("Sex")]
        public SettingsEnum.Sexo Sexo { get; set; }

        [JsonProperty("Code"), JsonIgnore]
        public string[] Codigo { get; set; }

        [JsonProperty("Emails"), JsonIgnore]
        public string[] Emails { get; set; }

        [JsonProperty("Address")]
        public string Logradouro { get; set; }

        [JsonProperty("Number")]
        public string Numero { get; set; }

        [JsonProperty("Complement")]
        public string Complemento { get; set; }

        [JsonProperty("City")]
        public string Cidade { get; set; }

        [JsonProperty("District")]
        public string Bairro { get; set; }

        [JsonProperty("ZipCode")]
        public string Cep { get; set; }

        [JsonProperty("State")]
        public string Uf { get; set; }

        [JsonProperty("Longitude"), JsonIgnore]
        public double Longitude { get; set; }

        [JsonProperty("Latitude"), JsonIgnore]
        public double Latitude { get; set; }

        [JsonProperty("Telephone")]
        public string Telefone { get; set; }

        [JsonProperty("Cellphone")]
        public string Celular { get; set; }

        [JsonProperty("UpdatedManual"), JsonIgnore]
        public bool AtualizadoManual { get; set; }

        [JsonProperty("SendWelcome"), JsonIgnore]
        public bool EnviadoBemVindo { get; set; }

        [JsonProperty("UpdatedByClient"), JsonIgnore]
        public bool AtualizadoPorCliente { get; set; }

        [JsonProperty("ValidEmail"), JsonIgnore]
        public bool ValidarEmail { get; set; }

        [JsonIgnore]
        public string JwtToken { get; set; }

        [JsonIgnore]
        public DateTime DataFim { get; set; }

        [JsonIgnore]
        public DateTime DataInicio { get; set; }

        /// <summary>
        /// Raw JSON text of the member statistics, written by PreencherDetalhe; it is kept out of
        /// JSON so only the typed Resultado is exposed.
        /// </summary>
        [JsonIgnore]
        public string Detalhe { get; set; }

        /// <summary>
        /// Typed form of the statistics, filled by PreencherResultado and serialized under Detail.
        /// </summary>
        [JsonProperty("Detail")]
        public DataMembroDetalhePostgreSql Resultado { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }


        public void PreencherDetalhe(DataMembroDetalhePostgreSql obj)
        {
            // A null argument becomes an empty statistics object, so Detalhe receives JSON with
            // zeroed counters rather than the text null.
            obj = obj ?? new DataMembroDetalhePostgreSql();
            Detalhe = JsonConvert.SerializeObject(obj);
        }

        public void PreencherDocumento(MembroClientePostgreSql obj)
        {
            // Blank documents are kept as they are, so ToReplaceCpfCnpj is only called on real
            // text. The argument's own Documento is rewritten as well as this instance's.
            obj.Documento = string.IsNullOrWhiteSpace(obj.Documento) ? obj.Documento : obj.Documento.ToReplaceCpfCnpj().Trim().TrimEnd().TrimStart();
            Documento = obj.Documento;
        }

        public void PreencherResultado(MembroDetalhePostgreSql obj)
        {
            // Reads the stored text from a MembroDetalhePostgreSql row, not from this instance; a
            // null row leaves Resultado unchanged.
            if (obj == null)
                return;
            // A row without detail text is first given serialized empty statistics, written back
            // into the argument, so deserialization yields zeroed counters instead of null.
            if (string.IsNullOrWhiteSpace(obj.Detalhe))
                obj.Detalhe = JsonConvert.SerializeObject(new DataMembroDetalhePostgreSql());

            Resultado = JsonConvert.DeserializeObject<DataMembroDetalhePostgreSql>(obj.Detalhe);
            Detalhe = null;
        }

        public void PreencherListarPorDataCadastro(DateTime? dataCadastro, string language)
        {
            if (!dataCadastro.HasValue)
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Data cadastro", "Date register"));

            // DataCadastro is declared on BasePostgreSql. A missing date throws here instead of
            // falling back to a default.
            DataCadastro = dataCadastro.Value;
        }

        public void PreencherListarPorDataAniversario(DateTime? dataNascimento, string language)
        {
            if (!dataNascimento.HasValue)
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Data aniversário", "Birthday"));

            DataNascimento = dataNascimento;
        }

        public void PreencherListarPorEmail(string email, string language)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new Exception(RManagerLang.CampoObrigatorio(language, "E-mail", "Email"));

            Email = email.ToLowerCase();
        }

        public void PreencherListarPorCnpj(string cnpj)
        {
            if (!string.IsNullOrWhiteSpace(cnpj))
                Cnpj = cnpj.ToReplaceCpfCnpj();

            // Unlike the other filters, a blank cnpj does not throw and Cnpj keeps its current
            // value. Values longer than 11 characters are left-padded with zeros to 14; for
            // example, the 13-character "1234567000199" becomes "01234567000199". Values of 11 or
            // fewer are not padded, and PadLeft never shortens values of 14 or more.
            if (Cnpj?.Length > 11)
                Cnpj = Cnpj.PadLeft(14, '0');
        }

        public void PreencherDataCadastro()
        {
            // Both timestamps come from Util.DataHoraBrasilia rather than DateTime.Now.
            DataCadastro = Util.DataHoraBrasilia;
        }

        public void PreencherDataAlteracao()
        {
            DataAlteracao = Util.DataHoraBrasilia;
        }

        public void PreencherResponsavelAlteracao(string responsavelCadastro)
        {
            // Sets only ResponsavelAlteracao; the registration fields are not touched.
            ResponsavelAlteracao = responsavelCadastro;
        }

        public void PreencherId(MembroClientePostgreSql postgreSql)
        {
            // Tests the argument's Id but writes this instance's Id. A new Guid is assigned only
            // when the argument has none; otherwise this instance's Id is left as it is and is not
            // copied from the argument.
            if (postgreSql.Id == Guid.Empty) Id = Guid.NewGuid();
        }

        public void PreencherListarPorMembroPaiId(Guid membroPaiId, string language)
        {
            // Guid.Empty counts as missing, since a Guid cannot be null.
            if (membroPaiId == Guid.Empty)
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Id da loja", "Store Id"));

            MembroPaiId = membroPaiId;
        }

        public void PreencherListarNome(MembroClientePostgreSql obj)
        {
            // The first name is required from the argument, and the argument's Language selects
            // the message language.
            if (string.IsNullOrWhiteSpace(obj.PrimeiroNome))
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, "Nome", "Name"));

            // For example, "Ana" and "Silva" give "Ana Silva" before ToLowerCase is applied. A
            // null surname leaves a trailing space, as in "Ana ".
            Nome = obj.PrimeiroNome + " " + obj.Sobrenome;
            Nome = Nome.ToLowerCase();
        }

        public void PreencherCodigo(MembroCliente membroCliente, MembroCliente obj)
        {
            // Null arrays on either argument are replaced by empty ones, which changes the
            // arguments themselves.
            if (membroCliente.Code == null) membroCliente.Code = new string[0];
            if (obj.Code == null) obj.Code = new string[0];

            // Existing codes keep their order, and each incoming code is appended once if it is
            // non-blank and not already present. For example, [A, B] merged with [B, "", C] gives
            // [A, B, C]. The comparison is exact and case-sensitive, and blanks or duplicates
            // already in the existing array are kept.
            List<string> codigo = membroCliente.Code.ToList();
            foreach (var item in obj.Code)
                if (!codigo.Any(x => x == item) && !string.IsNullOrWhiteSpace(item))
                    codigo.Add(item);

            Codigo = codigo.ToArray();
        }

        public void PreencherEmails(MembroCliente membroCliente, MembroCliente obj)
        {
            // Missing lists are seeded with the incoming obj.Email, never the existing member's.
            // For example, an existing null list and an incoming [E1] with Email E2 merge to [E2,
            // E1].
            if (membroCliente.Emails == null) membroCliente.Emails = new string[] { obj.Email };
            if (obj.Emails == null) obj.Emails = new string[] { obj.Email };

            List<string> email = membroCliente.Emails.ToList();
            foreach (var item in obj.Emails)
                if (!email.Any(x => x == item) && !string.IsNullOrWhiteSpace(item))
                    email.Add(item);

            Emails = email.ToArray();
        }

        public void PreencherListarPorDocumento(string documento, string language = null)
        {
            if (string.IsNullOrWhiteSpace(documento))
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Documento", "Document"));

            Documento = documento.ToReplaceCpfCnpj();

            // Lengths of 11 or less are left-padded with zeros to 11; for example, "123456789"
            // becomes "00123456789". Longer values pass through unchanged.
            if
                (Documento?.Length <= 11) Documento = Documento.PadLeft(11, '0');
        }

        public void PreencherListarPorSenha(string senha, string language = null)
        {
            if (string.IsNullOrWhiteSpace(senha))
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Senha", "Password"));

            // The filter carries the Util.EncryptOne form of the password, the same form
            // PreencherSenha stores, not the plain text.
            Senha = Util.EncryptOne(senha);
        }

        public void PreencherSenha(string senha)
        {
            // Only a blank password is replaced, by an 8-character Util.CreatePassword value
            // passed through EncryptOne. With a non-blank argument, Senha keeps its current value.
            if (string.IsNullOrWhiteSpace(senha))
                Senha = Util.EncryptOne(Util.CreatePassword(8));
        }
    }
}
