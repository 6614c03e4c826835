/*
 * Checks required fields on an attendant entity and on the attendant view models used for login
 * and token-based password change, and throws one exception that names every missing field. Each
 * method first collects the label of every blank or empty field in a list. It throws only after
 * all checks have run, so the message lists every gap at once. The labels are joined with ", " and
 * passed to Settings.CampoObrigatorioNaoInformado.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class AtendentePostgreSqlValidation
    {
        /// <summary>
        /// Returns true when all five fields are set and throws otherwise. Example: a blank Nome
        /// and Senha give the list "Nome, Senha".
        /// </summary>
        public static bool Validar(this AtendentePostgreSql obj)
        {
            List<string> retorno = new List<string>(0);

            // A MembroPaiId equal to Guid.Empty counts as not informed and is reported under the
            // label "Loja Id".
            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            if (string.IsNullOrWhiteSpace(obj.Nome))
            {
                retorno.Add("Nome");
            }

            if (string.IsNullOrWhiteSpace(obj.Email))
            {
                retorno.Add("Email");
            }

            if (string.IsNullOrWhiteSpace(obj.Senha))
            {
                retorno.Add("Senha");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }

            return true;
        }

        /// <summary>
        /// Checks presence only: a null, empty or whitespace-only value in either password field or
        /// in the account manager is reported.
        /// </summary>
        public static void ValidarAlterarSenhaToken(this AtendenteViewModel obj)
        {

            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.NewPassword))
            {
                retorno.Add("Nova senha");
            }

            if (string.IsNullOrWhiteSpace(obj.ConfirmNewPassword))
            {
                retorno.Add("Confirmar nova senha");
            }

            if (string.IsNullOrWhiteSpace(obj.AccountManager))
            {
                retorno.Add("Responsável cadastro/alteração");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
        }

        /// <summary>
        /// Login needs both an e-mail and a password, and a whitespace-only value counts as
        /// missing.
        /// </summary>
        public static void ValidarLogin(this AtendenteViewModel obj)
        {

            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Email))
            {
                retorno.Add("E-mail");
            }

            if (string.IsNullOrWhiteSpace(obj.Password))
            {
                retorno.Add("Senha");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
        }

        /// <summary>
        /// Runs the same three checks with the same labels as the AtendenteViewModel overload,
        /// applied to the password recovery model.
        /// </summary>
        public static void ValidarAlterarSenhaToken(this RecuperarSenhaViewModel obj)
        {

            List<string> retorno = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.NewPassword))
            {
                retorno.Add("Nova senha");
            }

            if (string.IsNullOrWhiteSpace(obj.ConfirmNewPassword))
            {
                retorno.Add("Confirmar nova senha");
            }

            if (string.IsNullOrWhiteSpace(obj.AccountManager))
            {
                retorno.Add("Responsável cadastro/alteração");
            }

            if (retorno.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", retorno)));
            }
        }
    }
}
