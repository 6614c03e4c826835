/*
 * Receives a customer member from JSON and turns it into a MembroClientePostgreSql entity.
 * Json.NET binds most properties by their own names. Fields marked JsonIgnore, such as Password,
 * Token, Profile, Emails and the coordinates, are never read from or written to JSON and must be
 * set in code. PreencherObjeto first normalizes the passed view model in place through the private
 * helpers. It then copies those values, together with inherited BaseViewModel ones, into a new
 * entity returned through the out parameter.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MembroClienteViewModel : BaseViewModel
    {

        [JsonProperty("Document")]
        public string Document { get; set; }

        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Firstname")]
        public string Firstname { get; set; }

        [JsonProperty("Lastname")]
        public string Lastname { get; set; }

        [JsonProperty("Birthdate")]
        public DateTime? Birthdate { get; set; }

        /// <summary>
        /// In Json.NET, JsonIgnore takes precedence over JsonProperty, so Password is neither read
        /// from nor written to JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("CnpjCompany")]
        public string CnpjCompany { get; set; }

        [JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        [JsonProperty("IAcceptRegulation")]
        public bool IAcceptRegulation { get; set; }

        [JsonProperty("AccordingToLgpd")]
        public bool AccordingToLgpd { get; set; }

        [JsonProperty("IAgreeToReceiveEmail")]
        public bool IAgreeToReceiveEmail { get; set; }

        [JsonProperty("IAgreeToReceiveSms")]
        public bool IAgreeToReceiveSms { get; set; }

        /// <summary>
        /// Ignored by Json.NET, so it keeps the initializer value 3 unless code sets it.
        /// PreencherObjeto later casts it to Perfil.
        /// </summary>
        [JsonProperty("Profile")]
        [JsonIgnore]
        public int Profile { get; set; } = 3;

        /// <summary>
        /// Bound as a plain int, then cast to Sexo in PreencherObjeto with no range check, so an
        /// undefined number passes through unchanged.
        /// </summary>
        [JsonProperty("Sex")]
        public int Sex { get; set; }

        [JsonIgnore]
        [JsonProperty("Token")]
        public string Token { get; set; }

        [JsonProperty("Photo")]
        public string Photo { get; set; }
        [JsonIgnore]
        [JsonProperty("Url")]
        public string Url { get; set; }

        /// <summary>
        /// An array; PreencherObjeto hands the same array reference to the entity's Codigo, so
        /// later edits to one show in the other.
        /// </summary>
        [JsonProperty("Code")]
        public string[] Code { get; set; }

        [JsonProperty("Address")]
        public string Address { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        [JsonProperty("Complement")]
        public string Complement { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("District")]
        public string District { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("State")]
        public string State { get; set; }

        /// <summary>
        /// Ignored in JSON and non-nullable, so both coordinates stay 0 unless set in code.
        /// </summary>
        [JsonProperty("Longitude")]
        [JsonIgnore]
        public double Longitude { get; set; }

        [JsonProperty("Latitude")]
        [JsonIgnore]
        public double Latitude { get; set; }

        [JsonProperty("Telephone")]
        public string Telephone { get; set; }

        [JsonProperty("Branch")]
        [JsonIgnore]
        public string Branch { get; set; }

        [JsonProperty("Cellphone")]
        public string Cellphone { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Emails")]
        [JsonIgnore]
        public string[] Emails { get; set; }

        [JsonProperty("BirthdateDescription")]
        public string BirthdateDescription { get; set; }

        [JsonProperty("BirthdateDayMonth")]
        [JsonIgnore]
        public int BirthdateDayMonth { get; set; }

        [JsonProperty("UpdatedManual")]
        public bool UpdatedManual { get; set; }

        [JsonProperty("SendWelcome")]
        public bool SendWelcome { get; set; }

        [JsonProperty("UpdatedByClient")]
        public bool UpdatedByClient { get; set; }

        [JsonProperty("Type")]
        public string Type { get; set; }

        [JsonProperty("ValidEmail")]
        public bool ValidEmail { get; set; }


        /// <summary>
        /// Works on the viewModel argument, not on this. The helpers are invoked on viewModel, so
        /// its Email, CnpjCompany, Document and Name change in place before the entity is built.
        /// The caller also sees those changes afterwards.
        /// </summary>
        public void PreencherObjeto(MembroClienteViewModel viewModel, out MembroClientePostgreSql resultado)
        {
            // Normalization must come before the object initializer; otherwise the entity would
            // get the raw email, CnpjCompany and Document text and an unset Name.
            viewModel.PreencherListarPorDataAniversario(viewModel.Birthdate);
            viewModel.PreencherListarPorEmail(viewModel.Email);
            viewModel.PreencherListarPorCnpj(viewModel.CnpjCompany);
            viewModel.PreencherListarPorDocumento(viewModel.Document);
            // Takes the whole object because the name helper reads both Firstname and Lastname.
            viewModel.PreencherListarNome(viewModel);

            // StoreId becomes MembroPaiId, AccountManager becomes ResponsavelCadastro, and Profile
            // and Sex are converted by enum casts. Active, Id, DataChange, DateRegister,
            // AccountManager and ResponsibleForChange are inherited from BaseViewModel.
            resultado = new MembroClientePostgreSql
            {
                Email = viewModel.Email,
                ValidarEmail = viewModel.ValidEmail,
                AceitoReceberEmail = viewModel.IAgreeToReceiveEmail,
                AceitoReceberSMS = viewModel.IAgreeToReceiveSms,
                AceitoRegulamento = viewModel.IAcceptRegulation,
                Ativo = viewModel.Active,
                AtualizadoManual = viewModel.UpdatedManual,
                AtualizadoPorCliente = viewModel.UpdatedByClient,
                Emails = viewModel.Emails,
                Bairro = viewModel.District,
                Cep = viewModel.ZipCode,
                Celular = viewModel.Cellphone,
                Cidade = viewModel.City,
                Cnpj = viewModel.CnpjCompany,
                Codigo = viewModel.Code,
                DataAlteracao = viewModel.DataChange,
                Complemento = viewModel.Complement,
                EnviadoBemVindo = viewModel.SendWelcome,
                DataCadastro = viewModel.DateRegister,
                Id = viewModel.Id,
                Longitude = viewModel.Longitude,
                Latitude = viewModel.Latitude,
                DataNascimento = viewModel.Birthdate,
                DeAcordoComLgpd = viewModel.AccordingToLgpd,
                Documento = viewModel.Document,
                Logradouro = viewModel.Address,
                Numero = viewModel.Number,
                RazaoSocial = viewModel.CompanyName,
                Perfil = (Perfil)viewModel.Profile,
                PrimeiroNome = viewModel.Firstname,
                ResponsavelCadastro = viewModel.AccountManager,
                ResponsavelAlteracao = viewModel.ResponsibleForChange,
                MembroPaiId = viewModel.StoreId,
                Nome = viewModel.Name,
                Senha = viewModel.Password,
                Tipo = viewModel.Type,
                Sexo = (Sexo)viewModel.Sex,
                Uf = viewModel.State,
                Telefone = viewModel.Telephone,
                Sobrenome = viewModel.Lastname
            };
        }

        /// <summary>
        /// Writes Birthdate only when the argument has a value; a null argument leaves Birthdate as
        /// it already was.
        /// </summary>
        private void PreencherListarPorDataAniversario(DateTime? dataNascimento)
        {
            if (dataNascimento.HasValue)
            {
                Birthdate = dataNascimento;

            }
        }

        /// <summary>
        /// An email that is null, empty or whitespace only is left untouched. Any other value is
        /// replaced with the result of Util.ToLowerCase.
        /// </summary>
        private void PreencherListarPorEmail(string email)
        {
            if (!string.IsNullOrWhiteSpace(email))
            {
                Email = Util.ToLowerCase(email);
            }
        }

        /// <summary>
        /// Runs Util.ToReplaceCpfCnpj on non-blank input. If the stored value is then longer than
        /// 11 characters, it is left-padded with zeros to 14. For example, the 12 characters
        /// 123456789012 become 00123456789012, while 11 or fewer characters, or null, stay
        /// unpadded.
        /// </summary>
        private void PreencherListarPorCnpj(string cnpj)
        {
            if (!string.IsNullOrWhiteSpace(cnpj))
            {
                CnpjCompany = Util.ToReplaceCpfCnpj(cnpj);
            }

            // Checks the property, not the argument, so the padding also runs when the input was
            // blank. With ?., a null CnpjCompany makes the comparison false.
            if (CnpjCompany?.Length > 11)
            {
                CnpjCompany = CnpjCompany.PadLeft(14, '0');
            }
        }

        /// <summary>
        /// Runs only when Firstname is non-blank. Name becomes Firstname, a space and Lastname,
        /// then ToLower with the current culture. Firstname Ab with Lastname Cd gives ab cd, and a
        /// null Lastname gives ab followed by a space.
        /// </summary>
        private void PreencherListarNome(MembroClienteViewModel obj)
        {
            if (!string.IsNullOrWhiteSpace(obj.Firstname))
            {
                Name = obj.Firstname + " " + obj.Lastname;
                Name = Name.ToLower();
            }
        }

        /// <summary>
        /// Non-blank input goes through Util.ToReplaceCpfCnpj. A result of 11 characters or fewer
        /// is left-padded with zeros to 11, so 123456789 becomes 00123456789. Longer results, such
        /// as 14 characters, stay as they are, and blank input leaves Document unchanged.
        /// </summary>
        private void PreencherListarPorDocumento(string documento)
        {
            if (!string.IsNullOrWhiteSpace(documento))
            {
                Document = Util.ToReplaceCpfCnpj(documento);
                // With ?., a null helper result does not throw. Since null <= 11 is false, nothing
                // is padded in that case.
                if (Document?.Length <= 11)
                {
                    Document = Document.PadLeft(11, '0');
                }
            }
        }
    }
}
