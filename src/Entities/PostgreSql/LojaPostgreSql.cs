/*
 * Maps a row of the public.loja table and its JSON form, where each property has an English
 * JsonProperty name and a Portuguese C# name. The Preencher methods fill the entity from raw
 * values or a LojaRequest. They lower-case text and fill in defaults: a new Id, a generated
 * password, fixed member Guids, and a nickname taken from the company name. They throw Exception
 * when a required value, such as the username or a CPF/CNPJ, is missing. Several of them also
 * write the chosen default back into the LojaRequest, so the caller's object is changed. The
 * ValidarAlterarSenha overloads collect every mismatch before throwing a single exception.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("loja", Schema = "public")]
    public class LojaPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Sets defaults so that an instance built without these values reports Sexo NaoInformado
        /// and Perfil Loja; JSON deserialization or later setters can overwrite them.
        /// </summary>
        public LojaPostgreSql()
        {
            Sexo = SettingsEnum.Sexo.NaoInformado;
            Perfil = SettingsEnum.Perfil.Loja;
        }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("FirstName")]
        public string PrimeiroNome { get; set; }

        [JsonProperty("Lastname")]
        public string Sobrenome { get; set; }

        [JsonProperty("CompanyName")]
        public string RazaoSocial { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? DataNascimento { get; set; }

        [JsonProperty("Username")]
        public string Usuario { get; set; }

        /// <summary>
        /// Holds the Util.EncryptOne form written by PreencherSenha, not the plain password;
        /// ValidarAlterarSenha compares against this form.
        /// </summary>
        [JsonProperty("Password")]
        public string Senha { get; set; }

        /// <summary>
        /// Filled by PreencherCpf, which falls back to the CNPJ, so this may hold a normalized
        /// CNPJ.
        /// </summary>
        [JsonProperty("Document")]
        public string Cpf { get; set; }

        [JsonProperty("CompanyCnpj")]
        public string Cnpj { get; set; }

        [JsonProperty("FirstAccess")]
        public bool PrimeiroAcesso { get; set; }

        [JsonProperty("AcceptedRegulation")]
        public bool AceitoRegulamento { get; set; }

        [JsonProperty("AcceptReceiveEmail")]
        public bool AceitoReceberEmail { get; set; }

        [JsonProperty("AcceptReceiveSms")]
        public bool AceitoReceberSMS { get; set; }

        [JsonProperty("Profile")]
        public SettingsEnum.Perfil Perfil { get; set; }

        [JsonProperty("Sex")]
        public SettingsEnum.Sexo Sexo { get; set; }

        [JsonProperty("FcmToken")]
        public string FcmToken { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("Code")]
        public string Codigo { get; set; }

        [JsonProperty("TotalCustomer")]
        public long TotalCliente { get; set; }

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

        [JsonProperty("Long")]
        public double? Longitude { get; set; }

        [JsonProperty("Lat")]
        public double? Latitude { get; set; }

        [JsonProperty("Telephone")]
        public string Telefone { get; set; }

        [JsonProperty("Branch")]
        public string Ramal { get; set; }

        [JsonProperty("CellPhone")]
        public string Celular { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("PartnerGroupId")]
        public Guid GrupoParceiroId { get; set; }

        [JsonProperty("MemberAffiliatesId")]
        public Guid? MembroFiliaisId { get; set; }

        [JsonProperty("MemberFoundUsId")]
        public Guid? MembroNosEncontrouId { get; set; }

        [JsonProperty("SegmentId")]
        public Guid? SegmentoId { get; set; }

        [JsonProperty("JwtToken")]
        public string JwtToken { get; set; }

        [JsonProperty("BackgroundClient")]
        public string BackgroundClient { get; set; }

        [JsonProperty("Color")]
        public string Color { get; set; }

        [JsonProperty("InformValue")]
        public bool InformarValor { get; set; }

        [JsonProperty("CashBack")]
        public bool CashBack { get; set; }

        [JsonProperty("Logo")]
        public string Logo { get; set; }

        [JsonProperty("Nickname")]
        public string Apelido { get; set; }

        [JsonProperty("Partner")]
        public string Parceiro { get; set; }

        /// <summary>
        /// Guid.Empty (the default) is treated as "no id" and replaced by Guid.NewGuid(); any other
        /// value is kept as given.
        /// </summary>
        public void PreencherId(Guid id)
        {
            if (id == default)
            {
                id = Guid.NewGuid();
            }

            this.Id = id;
        }

        /// <summary>
        /// Rejects null, empty or whitespace-only input; otherwise stores the username lower-cased
        /// through Util.ToLowerCase.
        /// </summary>
        public void PreencherUsuario(string usuario)
        {
            if (string.IsNullOrWhiteSpace(usuario))
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Usuário"));
            }

            this.Usuario = Util.ToLowerCase(usuario);
        }

        /// <summary>
        /// Does the same blank check, but builds the error text from two localizer entries; the
        /// dictionary is read only when the input is blank, and a missing key then throws
        /// KeyNotFoundException instead.
        /// </summary>
        public void PreencherUsuario(string usuario, System.Collections.Generic.IDictionary<string, string> localizers)
        {
            if (string.IsNullOrWhiteSpace(usuario))
            {
                throw new Exception(Util.ToConcat(localizers["lbcamposobrigatoriosnaoinformado"], localizers["lbusuario"]));
            }

            // At this point the input is non-blank, so the delegated overload's own check never
            // throws.
            PreencherUsuario(usuario);
        }

        /// <summary>
        /// senhaAntiga must already be in Util.EncryptOne form, because the plain
        /// senhaAntigaInformada is encrypted before the comparison. Both checks run before anything
        /// is thrown, so a double failure yields one message: "Senha antiga divergente, Nova senha
        /// não confere com a confirmação".
        /// </summary>
        public void ValidarAlterarSenha(string senhaAntiga, string senhaAntigaInformada, string novaSenha, string confirmacaoNovaSenha)
        {
            var lista = new System.Collections.Generic.List<string>(0);

            if (senhaAntiga != Util.EncryptOne(senhaAntigaInformada))
            {
                lista.Add("Senha antiga divergente");
            }

            if (novaSenha != confirmacaoNovaSenha)
            {
                lista.Add("Nova senha não confere com a confirmação");
            }

            // Nothing is thrown when every check passes; the joined messages are passed through
            // Settings.CampoObrigatorioNaoInformado to form the exception text.
            if (lista.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", lista)));
            }
        }

        /// <summary>
        /// Skips the old-password check: only the new password and its confirmation must be equal,
        /// using ordinal string equality, so two nulls pass.
        /// </summary>
        public void ValidarAlterarSenha(string novaSenha, string confirmacaoNovaSenha)
        {
            var lista = new System.Collections.Generic.List<string>(0);


            if (novaSenha != confirmacaoNovaSenha)
            {
                lista.Add("Nova senha não confere com a confirmação");
            }

            if (lista.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", lista)));
            }
        }

        /// <summary>
        /// A blank input is replaced by Util.CreatePassword(8); the generated plain text is not
        /// kept, only its Util.EncryptOne form in Senha.
        /// </summary>
        public void PreencherSenha(string senha)
        {
            if (string.IsNullOrWhiteSpace(senha))
            {
                senha = Util.CreatePassword(8);
            }

            Senha = Util.EncryptOne(senha);
        }

        /// <summary>
        /// When the request has no Username, the lower-cased Email becomes the Username and is
        /// written back into the request before it is stored.
        /// </summary>
        public void PreencherUsuario(LojaRequest loja)
        {
            if (string.IsNullOrWhiteSpace(loja.Username))
            {
                loja.Username = Util.ToLowerCase(loja.Email);
            }

            Usuario = loja.Username?.ToLowerCase();
        }

        /// <summary>
        /// When Nickname is blank it is derived from CompanyName, with spaces turned into hyphens
        /// and the result lower-cased, e.g. "Loja Azul" gives "loja-azul"; the derived value is
        /// also written back into the request.
        /// </summary>
        public void PreencherApelido(LojaRequest loja)
        {
            if (string.IsNullOrWhiteSpace(loja.Nickname))
            {
                loja.Nickname = Util.ToLowerCase(loja.CompanyName?.Replace(" ", "-"));
            }

            Apelido = loja.Nickname?.ToLower();
        }

        /// <summary>
        /// A blank Logo leaves the entity's current Logo untouched.
        /// </summary>
        public void PreencherLogo(LojaRequest loja)
        {
            if (string.IsNullOrWhiteSpace(loja.Logo))
            {
                return;
            }

            // Any exception from the conversion or from the shape check below is swallowed, so
            // Logo keeps its previous value.
            try
            {
                var iOS = Util.ImageToBase64(loja.Logo);

                // The text before the first ';' must contain a '/'. For
                // "data:image/png;base64,..." this yields "png"; without a '/', indexing [1]
                // throws and Logo is not assigned.
                _ = iOS.Split(';')[0].Split('/')[1];

                Logo = iOS;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Document wins over CompanyCnpj. The CNPJ is used only when Cpf is still blank, so a
        /// non-blank Cpf already on the entity is kept when Document is blank. Throws when neither
        /// source yields a value.
        /// </summary>
        public void PreencherCpf(LojaRequest loja)
        {
            if (!string.IsNullOrWhiteSpace(loja.Document))
            {
                Cpf = loja.Document?.ToReplaceCpfCnpj();
            }

            if (string.IsNullOrWhiteSpace(Cpf))
            {
                Cpf = loja.CompanyCnpj?.ToReplaceCpfCnpj();
            }

            if (string.IsNullOrWhiteSpace(Cpf))
            {
                throw new Exception("Informe o CPF ou CNPJ");
            }
        }

        /// <summary>
        /// Mirrors PreencherCpf with the priority reversed, CompanyCnpj first and then Document,
        /// and throws the same exception when both are blank. A request with only a Document
        /// therefore fills both Cpf and Cnpj from it.
        /// </summary>
        public void PreencherCnpj(LojaRequest loja)
        {
            if (!string.IsNullOrWhiteSpace(loja.CompanyCnpj))
            {
                Cnpj = loja.CompanyCnpj?.ToReplaceCpfCnpj();
            }

            if (string.IsNullOrWhiteSpace(Cnpj) && !string.IsNullOrWhiteSpace(loja.Document))
            {
                Cnpj = loja.Document?.ToReplaceCpfCnpj();
            }

            if (string.IsNullOrWhiteSpace(Cnpj))
            {
                throw new Exception("Informe o CPF ou CNPJ");
            }
        }

        /// <summary>
        /// Mirrors PreencherUsuario(LojaRequest): a blank Email is filled from the lower-cased
        /// Username and written back into the request; if Username is blank too, nothing is copied.
        /// </summary>
        public void PreencherEmail(LojaRequest loja)
        {
            if (!string.IsNullOrWhiteSpace(loja.Username) && string.IsNullOrWhiteSpace(loja.Email))
            {
                loja.Email = Util.ToLowerCase(loja.Username);
            }

            Email = loja.Email?.ToLowerCase();
        }

        /// <summary>
        /// A null SegmentId leaves any existing SegmentoId unchanged.
        /// </summary>
        public void PreencherSegmentoId(LojaRequest loja)
        {
            if (loja.SegmentId != null)
                this.SegmentoId = loja.SegmentId.Value;
        }

        /// <summary>
        /// A missing MemberFoundUsId is replaced by a fixed Guid, which is also written back into
        /// the request, so the entity's value is non-null after this call.
        /// </summary>
        public void PreencherMembroNosEncontrouId(LojaRequest loja)
        {
            if (!loja.MemberFoundUsId.HasValue)
            {
                loja.MemberFoundUsId = Guid.Parse("aa69512d-b902-4b3a-9861-e0ca02950e97");
            }

            this.MembroNosEncontrouId = loja.MemberFoundUsId.Value;
        }

        /// <summary>
        /// Follows the same pattern as PreencherMembroNosEncontrouId, with its own fixed Guid for
        /// MemberAffiliatesId.
        /// </summary>
        public void PreencherMembroFiliaisId(LojaRequest loja)
        {
            if (!loja.MemberAffiliatesId.HasValue)
            {
                loja.MemberAffiliatesId = Guid.Parse("fd6739d5-3602-4b96-8985-33126404c628");
            }

            this.MembroFiliaisId = loja.MemberAffiliatesId.Value;
        }
    }
}
