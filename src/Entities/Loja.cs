/*
 * Record that extends BaseSqlServer and maps each Portuguese-named property to an English JSON key
 * through Newtonsoft attributes. Fields that need rules are guarded by Preencher methods. The
 * constructor sets Sexo to Outro and Perfil to Comum, so unless input sets them, those two never
 * fall back to the enums' zero value. Password handling is split: PreencherSenha stores the
 * EncryptOne form, and ValidarAlterarSenha compares an input against that stored form, so both
 * must keep using the same EncryptOne transformation. Every guard throws a plain Exception whose
 * message comes from Settings.CampoObrigatorioNaoInformado.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities
{
    public class Loja : BaseSqlServer
    {
        /// <summary>
        /// Newtonsoft calls this parameterless constructor before populating properties, so these
        /// two values survive only when the JSON omits "Sex" or "Profile".
        /// </summary>
        public Loja()
        {
            Sexo = SettingsEnum.Sexo.Outro;
            Perfil = SettingsEnum.Perfil.Comum;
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
        /// Holds the EncryptOne result once set through PreencherSenha, and like every other
        /// property it is written under "Password" when the object is serialized.
        /// </summary>
        [JsonProperty("Password")]
        public string Senha { get; set; }

        [JsonProperty("Document")]
        public string Cpf { get; set; }

        [JsonProperty("CompanyCnpj")]
        public string Cnpj { get; set; }

        [JsonProperty("MaxCoupon")]
        public int MaximoCupom { get; set; }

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

        [JsonProperty("Photo")]
        public string Foto { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("Code")]
        public string Codigo { get; set; }

        [JsonProperty("Buyer")]
        public bool Comprador { get; set; }

        [JsonProperty("CompanyPercentage")]
        public decimal PercentualEmpresa { get; set; }

        [JsonProperty("UpdatedPdv")]
        public bool AtualizadoPdv { get; set; }

        [JsonProperty("TotalCustomer")]
        public long TotalCliente { get; set; }

        #region Endereco Principal

        /// <summary>
        /// The three address blocks are parallel: the Work and Other blocks repeat the main one,
        /// with JSON keys prefixed "Work" or suffixed "Other". All coordinates are nullable
        /// doubles, so an unknown position is null rather than 0,0.
        /// </summary>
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

        #endregion Endereco Principal

        #region Endereco Trabalho

        [JsonProperty("WorkAddress")]
        public string LogradouroTrabalho { get; set; }

        [JsonProperty("WorkNumber")]
        public string NumeroTrabalho { get; set; }

        [JsonProperty("WorkComplement")]
        public string ComplementoTrabalho { get; set; }

        [JsonProperty("WorkCity")]
        public string CidadeTrabalho { get; set; }

        [JsonProperty("WorkDistrict")]
        public string BairroTrabalho { get; set; }

        [JsonProperty("WorkZipCode")]
        public string CepTrabalho { get; set; }

        [JsonProperty("WorkState")]
        public string UfTrabalho { get; set; }

        [JsonProperty("WorkLong")]
        public double? LongitudeTrabalho { get; set; }

        [JsonProperty("WorkLat")]
        public double? LatitudeTrabalho { get; set; }

        #endregion Endereco Trabalho

        #region Endereco Outro

        [JsonProperty("AddressOther")]
        public string LogradouroOutro { get; set; }

        [JsonProperty("NumberOther")]
        public string NumeroOutro { get; set; }

        [JsonProperty("ComplementOther")]
        public string ComplementoOutro { get; set; }

        [JsonProperty("CityOther")]
        public string CidadeOutro { get; set; }

        [JsonProperty("DistrictOther")]
        public string BairroOutro { get; set; }

        [JsonProperty("ZipCodeOther")]
        public string CepOutro { get; set; }

        [JsonProperty("StateOther")]
        public string UfOutro { get; set; }

        [JsonProperty("LongOther")]
        public double? LongitudeOutro { get; set; }

        [JsonProperty("LatOther")]
        public double? LatitudeOutro { get; set; }

        #endregion Endereco Outro

        #region Contato Principal

        [JsonProperty("Telephone")]
        public string Telefone { get; set; }

        [JsonProperty("Branch")]
        public string Ramal { get; set; }

        [JsonProperty("CellPhone")]
        public string Celular { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        #endregion Contato Principal

        #region Contato Trabalho

        [JsonProperty("WorkTelephone")]
        public string TelefoneTrabalho { get; set; }

        [JsonProperty("WorkBranch")]
        public string RamalTrabalho { get; set; }

        [JsonProperty("WorkCellPhone")]
        public string CelularTrabalho { get; set; }

        [JsonProperty("WorkEmail")]
        public string EmailTrabalho { get; set; }

        #endregion Contato Trabalho

        #region Contato Outro

        [JsonProperty("TelephoneOther")]
        public string TelefoneOutro { get; set; }

        [JsonProperty("BranchOther")]
        public string RamalOutro { get; set; }

        [JsonProperty("CellPhoneOther")]
        public string CelularOutro { get; set; }

        [JsonProperty("EmailOther")]
        public string EmailOutro { get; set; }

        #endregion Contato Outro

        /// <summary>
        /// GrupoParceiroId is a non-nullable Guid, unlike the three ids below, so it reads as
        /// Guid.Empty when absent while they read as null.
        /// </summary>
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

        [JsonProperty("IdAgendor")]
        public string IdAgendor { get; set; }

        /// <summary>
        /// Rejects Guid.Empty, the value default(Guid) yields, so through this method Id can only
        /// be set to a non-empty Guid; the message is built from nameof(Id), i.e. the text "Id".
        /// </summary>
        public void PreencherId(Guid id)
        {
            if (id == default(Guid))
                throw new Exception(Settings.CampoObrigatorioNaoInformado(nameof(Id)));

            Id = id;
        }

        /// <summary>
        /// Null, empty and whitespace-only names all throw before anything is stored. Accepted
        /// input is stored as the result of Util.ToLowerCase, so comparisons against Usuario should
        /// pass their input through the same helper.
        /// </summary>
        public void PreencherUsuario(string usuario)
        {
            if (string.IsNullOrWhiteSpace(usuario))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Usuário"));

            Usuario = Util.ToLowerCase(usuario);
        }

        /// <summary>
        /// Checks both rules and collects every failure before throwing, so one exception reports
        /// all problems. With a wrong old password and a mismatched confirmation, the message is
        /// built from "Senha antiga divergente, Nova senha não confere com a confirmação".
        /// senhaAntiga is expected in stored form and senhaAntigaInformada raw, because only the
        /// latter is passed through EncryptOne. Nothing is changed here; the new password is stored
        /// by a later PreencherSenha call, which also rejects blank values that this method lets
        /// through when both new fields match.
        /// </summary>
        public void ValidarAlterarSenha(string senhaAntiga, string senhaAntigaInformada, string novaSenha, string confirmacaoNovaSenha)
        {
            var campos = new List<string>(0);

            if (senhaAntiga != senhaAntigaInformada.EncryptOne())
                campos.Add("Senha antiga divergente");

            // Plain ordinal string equality, so the check is case-sensitive and two nulls count as
            // matching.
            if (novaSenha != confirmacaoNovaSenha)
                campos.Add("Nova senha não confere com a confirmação");

            if (campos.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", campos)));
        }

        /// <summary>
        /// Blank input throws before Senha is touched, so a failed call leaves the previously
        /// stored value in place.
        /// </summary>
        public void PreencherSenha(string senha)
        {
            if (string.IsNullOrWhiteSpace(senha))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Senha"));

            Senha = senha.EncryptOne();
        }
    }
}
