/*
 * Required-field checks for customer members in two record shapes, MembroCliente and
 * MembroClientePostgreSql. The boolean members return a verdict directly. The Validar* methods
 * that throw first ask RManagerLang.IsUsa which language applies and fill only the matching list
 * through a private helper with English or Portuguese labels. They then pass both joined lists to
 * RManagerLang.CampoObrigatorio to build the exception message, so one of the two joined strings
 * is always empty. The helper that is picked can require different fields depending on the
 * language.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MembroClienteValidation
    {
        /// <summary>
        /// There is no null test here, unlike CadastroCompleto, so a null member throws
        /// NullReferenceException; Document, Password and Email are required, but Active is not.
        /// </summary>
        public static bool JaCadastrado(this MembroCliente obj)
           => !string.IsNullOrWhiteSpace(obj.Document) && !string.IsNullOrWhiteSpace(obj.Password) && !string.IsNullOrWhiteSpace(obj.Email);

        /// <summary>
        /// Stricter than JaCadastrado: it also needs Name, Cellphone and a Birthdate value, and it
        /// returns false for null.
        /// </summary>
        public static bool CadastroCompleto(this MembroCliente obj)
           => obj != null && !string.IsNullOrWhiteSpace(obj.Document) && !string.IsNullOrWhiteSpace(obj.Password)
             && !string.IsNullOrWhiteSpace(obj.Name) && !string.IsNullOrWhiteSpace(obj.Email) && obj.Birthdate.HasValue && !string.IsNullOrWhiteSpace(obj.Cellphone);

        /// <summary>
        /// Returns true when something is lacking: an inactive member, or a blank Document,
        /// Password or Email; an active member with all three filled gives false.
        /// </summary>
        public static bool Validar(this MembroCliente obj)
            => !obj.Active || string.IsNullOrWhiteSpace(obj.Document) || string.IsNullOrWhiteSpace(obj.Password) || string.IsNullOrWhiteSpace(obj.Email);

        /// <summary>
        /// The first term is true only when the member is inactive and has a blank Document. So an
        /// inactive member with a Document and a filled Password and Email gives false, while a
        /// blank Password or Email gives true whatever Active is.
        /// </summary>
        public static bool ValidarAtivo(this MembroCliente obj)
            => !(obj.Active || !string.IsNullOrWhiteSpace(obj.Document)) || string.IsNullOrWhiteSpace(obj.Password) || string.IsNullOrWhiteSpace(obj.Email);

        /// <summary>
        /// Same expression as the MembroCliente overload, applied to the Portuguese-named fields
        /// Ativo, Documento and Senha.
        /// </summary>
        public static bool ValidarAtivo(this MembroClientePostgreSql obj)
            => !(obj.Ativo || !string.IsNullOrWhiteSpace(obj.Documento)) || string.IsNullOrWhiteSpace(obj.Senha) || string.IsNullOrWhiteSpace(obj.Email);

        public static bool ValidarCadastro(this MembroCliente obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            // Only one list is filled; the other stays as its empty starting list, which joins to
            // an empty string.
            if (RManagerLang.IsUsa(obj.Language))
                ingles = Ingles(obj);
            else
                portugues = Portugues(obj);

            // Labels are joined with Environment.NewLine, so each missing field appears on its own
            // line of the message.
            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));

            return true;
        }

        public static bool ValidarCadastro(this MembroClientePostgreSql obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
                ingles = Ingles(obj);
            else
                portugues = Portugues(obj);

            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));

            return true;
        }

        /// <summary>
        /// Checks only Documento, with the same language selection and message building as
        /// ValidarCadastro, and returns nothing.
        /// </summary>
        public static void ValidarDocumento(this MembroClientePostgreSql obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
                ingles = DocIngles(obj);
            else
                portugues = DocPortugues(obj);

            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));
        }

        /// <summary>
        /// Checks only that MembroPaiId is set; Guid.Empty is treated as not set.
        /// </summary>
        public static void ValidarMembroPaiId(this MembroClientePostgreSql obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
                ingles = StoreIdIngles(obj);
            else
                portugues = StoreIdPortugues(obj);

            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));
        }

        /// <summary>
        /// For this record the English rules require Documento, Email, ResponsavelCadastro and
        /// MembroPaiId, but no name.
        /// </summary>
        private static List<string> Ingles(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("Document");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("Email");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsible registration");
            // default(Guid) is Guid.Empty, the same value tested as Guid.Empty and new Guid()
            // elsewhere.
            if (obj.MembroPaiId == default(Guid)) list.Add("Store Id");

            return list;
        }

        private static List<string> DocIngles(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);
            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("Document");            
            return list;
        }

        private static List<string> StoreIdIngles(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);
            if (obj.MembroPaiId == Guid.Empty) list.Add("Loja Id");            
            return list;
        }

        private static List<string> Ingles(this MembroCliente obj)
        {
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Document)) list.Add("Document");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("Email");
            if (string.IsNullOrWhiteSpace(obj.AccountManager)) list.Add("Responsible registration");
            // StoreId is only compared with null, so any non-null StoreId passes, including an
            // empty value.
            if (obj.StoreId == null) list.Add("Store Id");

            return list;
        }

        private static List<string> Portugues(this MembroCliente obj)
        {
            var list = new List<string>(0);

            if (obj.StoreId == null) list.Add("Loja Id");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Document)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.AccountManager)) list.Add("Responsável pelo cadastro");

            return list;
        }

        private static List<string>  DocPortugues(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);
            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("CPF/CNPJ");            
            return list;
        }
        private static List<string>  StoreIdPortugues(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);
            if (obj.MembroPaiId == Guid.Empty) list.Add("Loja Id");            
            return list;
        }

        /// <summary>
        /// The Portuguese rules add a name check that fails only when PrimeiroNome and Sobrenome
        /// are both blank, so a surname alone is enough.
        /// </summary>
        private static List<string> Portugues(this MembroClientePostgreSql obj)
        {
            var list = new List<string>(0);
            if (string.IsNullOrWhiteSpace(obj.PrimeiroNome) && string.IsNullOrWhiteSpace(obj.Sobrenome)) list.Add("Nome");
            if (obj.MembroPaiId == Guid.Empty) list.Add("Loja Id");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Documento)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável pelo cadastro");

            return list;
        }
    }
}
