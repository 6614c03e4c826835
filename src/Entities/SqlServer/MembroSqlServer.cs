/*
 * Describes a member record with identity, consent flags, three parallel address and contact sets,
 * and links to groups and coupons. It extends BaseSqlServer and declares no constructor, so its
 * navigation collections and strings start as null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class Membro : BaseSqlServer
    {
        #region Propriedades

        public string Tipo { get; set; }

        public string PrimeiroNome { get; set; }

        public string Sobrenome { get; set; }

        public string RazaoSocial { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so an unset birth date reads as DateTime.MinValue,
        /// unlike LojaRequest.BirthDate, which can be null.
        /// </summary>
        public DateTime DataNascimento { get; set; }

        public string Usuario { get; set; }

        public string Senha { get; set; }

        public string Cpf { get; set; }

        public string Cnpj { get; set; }

        public int MaximoCupom { get; set; }

        public bool PrimeiroAcesso { get; set; }

        public bool AceitoRegulamento { get; set; }

        public bool AceitoReceberEmail { get; set; }

        public bool AceitoReceberSMS { get; set; }

        /// <summary>
        /// Perfil and Sexo are typed as SettingsEnum values. LojaRequest carries sex as an int, so
        /// moving data between the two needs a cast.
        /// </summary>
        public SettingsEnum.Perfil Perfil { get; set; }

        public SettingsEnum.Sexo Sexo { get; set; }

        public string FcmToken { get; set; }

        public string Foto { get; set; }

        public string Url { get; set; }

        public string Codigo { get; set; }

        public bool Comprador { get; set; }

        public decimal PercentualEmpresa { get; set; }

        public bool AtualizadoPdv { get; set; }

        public long TotalCliente { get; set; }

        #region [+] Cadastro

        /// <summary>
        /// The Cadastro, Trabalho and Outro regions repeat the same fields, with a suffix on the
        /// last two. A change to one address shape has to be mirrored in the other two to keep them
        /// parallel.
        /// </summary>
        public string Logradouro { get; set; }

        public string Numero { get; set; }

        public string Complemento { get; set; }

        public string Cidade { get; set; }

        public string Bairro { get; set; }

        public string Cep { get; set; }

        public string Uf { get; set; }

        /// <summary>
        /// The coordinates are nullable, so null means no position is stored, which is distinct
        /// from a real 0,0.
        /// </summary>
        public double? Longitude { get; set; }

        public double? Latitude { get; set; }

        #endregion [+] Cadastro

        #region [+] Trabalho

        public string LogradouroTrabalho { get; set; }

        public string NumeroTrabalho { get; set; }

        public string ComplementoTrabalho { get; set; }

        public string CidadeTrabalho { get; set; }

        public string BairroTrabalho { get; set; }

        public string CepTrabalho { get; set; }

        public string UfTrabalho { get; set; }

        public double? LongitudeTrabalho { get; set; }

        public double? LatitudeTrabalho { get; set; }

        #endregion [+] Trabalho

        #region [+] Outro

        public string LogradouroOutro { get; set; }

        public string NumeroOutro { get; set; }

        public string ComplementoOutro { get; set; }

        public string CidadeOutro { get; set; }

        public string BairroOutro { get; set; }

        public string CepOutro { get; set; }

        public string UfOutro { get; set; }

        public double? LongitudeOutro { get; set; }

        public double? LatitudeOutro { get; set; }

        #endregion [+] Outro

        /// <summary>
        /// Contact fields follow the same three-way split: unsuffixed, Trabalho and Outro.
        /// </summary>
        public string Telefone { get; set; }

        public string Ramal { get; set; }

        public string Celular { get; set; }

        public string Email { get; set; }

        public string TelefoneTrabalho { get; set; }

        public string RamalTrabalho { get; set; }

        public string CelularTrabalho { get; set; }

        public string EmailTrabalho { get; set; }

        public string TelefoneOutro { get; set; }

        public string RamalOutro { get; set; }

        public string CelularOutro { get; set; }

        public string EmailOutro { get; set; }

        /// <summary>
        /// Both links are optional Guids, and null means no link is recorded.
        /// </summary>
        public Guid? MembroFiliaisId { get; set; }

        public Guid? MembroNosEncontrouId { get; set; }

        #region [Navegação]

        /// <summary>
        /// These are virtual so a derived class can override them. With no initializer, code that
        /// adds to them must create the collection first.
        /// </summary>
        public virtual ICollection<MembroGrupo> MembroGrupo { get; set; }
        public virtual ICollection<PremioCupom> PremioCupom { get; set; }

        #endregion [Navegação]

        #endregion Propriedades
    }
}
