/*
 * Validates store records and store requests before they are used. LojaValidaPostgreSql and the
 * profile tests only answer yes or no. The other methods collect the label of every missing field
 * and then throw one Exception, whose message Settings.CampoObrigatorioNaoInformado builds from
 * those labels joined with ", ". Because every missing field is gathered before throwing, a caller
 * sees all problems in one message rather than one per attempt. The bool methods that gather
 * errors return true when nothing is missing and never return false.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class LojaPostgreSqlValidation
    {
        /// <summary>
        /// Returns false instead of throwing, so callers can use it as a plain gate. The checks run
        /// in order (null object, inactive, blank Usuario, blank Senha, blank Email), and the first
        /// one that fails ends the method.
        /// </summary>
        public static bool LojaValidaPostgreSql(this LojaPostgreSql obj)
        {
            if (obj is null)
                return false;
            if (!obj.Ativo)
                return false;
            if (string.IsNullOrWhiteSpace(obj?.Usuario))
                return false;
            if (string.IsNullOrWhiteSpace(obj?.Senha))
                return false;
            if (string.IsNullOrWhiteSpace(obj?.Email))
                return false;

            return true;
        }

        /// <summary>
        /// A null obj throws NullReferenceException here rather than returning false, unlike
        /// LojaValidaPostgreSql; the same holds for ValidarPerfilMaster.
        /// </summary>
        public static bool ValidarPerfilLojaPostgreSql(this LojaPostgreSql obj)
        {
            return obj.Perfil == SettingsEnum.Perfil.Loja;
        }

        public static bool ValidarPerfilMaster(this LojaPostgreSql obj)
        {
            return obj.Perfil == SettingsEnum.Perfil.Master;
        }

        /// <summary>
        /// Throws instead of returning a result, so a caller only gets past this call when
        /// AceitoRegulamento is true.
        /// </summary>
        public static void ValidarRegulamento(this LojaPostgreSql obj)
        {
            if (!obj.AceitoRegulamento)
                throw new Exception("Aceite o regulamento para seguir.");
        }
        /// <summary>
        /// Only FcmToken is checked, the same as in the Tray and Dooca variants, and all three use
        /// the same message.
        /// </summary>
        public static void ValidarChaveDeSegurancaoBwCenter(this LojaRequest obj)
        {
            if (string.IsNullOrWhiteSpace(obj.FcmToken))
                throw new Exception("Token inválido.");
        }

        public static void ValidarChaveDeSegurancaoTray(this LojaRequest obj)
        {
            if (string.IsNullOrWhiteSpace(obj.FcmToken))
                throw new Exception("Token inválido.");
        }

        public static void ValidarChaveDeSegurancaoDooca(this LojaRequest obj)
        {
            if (string.IsNullOrWhiteSpace(obj.FcmToken))
                throw new Exception("Token inválido.");
        }

        /// <summary>
        /// Nuvem needs both FcmToken and SecretKey, and either one being blank gives the same
        /// "Token inválido." message.
        /// </summary>
        public static void ValidarChaveDeSegurancaoNuvem(this LojaRequest obj)
        {
            if (string.IsNullOrWhiteSpace(obj.FcmToken) || string.IsNullOrWhiteSpace(obj.SecretKey))
                throw new Exception("Token inválido.");
        }

        /// <summary>
        /// Requires the old password too, unlike ValidarAlterarSenhaToken. It checks presence only.
        /// Example: a blank Password and a blank AccountManager give "Senha antiga, Responsável
        /// cadastro/alteração" in a single exception.
        /// </summary>
        public static void ValidarAlterarSenha(this LojaRequest obj)
        {
            var _erros = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Password))
                _erros.Add("Senha antiga");
            if (string.IsNullOrWhiteSpace(obj.NewPassword))
                _erros.Add("Nova senha");
            if (string.IsNullOrWhiteSpace(obj.ConfirmNewPassword))
                _erros.Add("Confirmar nova senha");
            if (string.IsNullOrWhiteSpace(obj.AccountManager))
                _erros.Add("Responsável cadastro/alteração");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));
        }

        /// <summary>
        /// Same checks as ValidarAlterarSenha without the old password.
        /// </summary>
        public static void ValidarAlterarSenhaToken(this LojaRequest obj)
        {
            var _erros = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.NewPassword))
                _erros.Add("Nova senha");
            if (string.IsNullOrWhiteSpace(obj.ConfirmNewPassword))
                _erros.Add("Confirmar nova senha");
            if (string.IsNullOrWhiteSpace(obj.AccountManager))
                _erros.Add("Responsável cadastro/alteração");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));
        }

        public static bool Validar(this LojaPostgreSql obj)
        {
            var _erros = new List<string>(0);
            // A name pair or a document pair reports its label only when both fields are blank.
            // Example: Cpf "" with Cnpj filled passes the CPF/CNPJ check.
            if (string.IsNullOrWhiteSpace(obj.PrimeiroNome) && string.IsNullOrWhiteSpace(obj.RazaoSocial))
                _erros.Add("Nome ou Razão social");
            if (string.IsNullOrWhiteSpace(obj.Cpf) && string.IsNullOrWhiteSpace(obj.Cnpj))
                _erros.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Senha))
                _erros.Add("Senha");
            if (string.IsNullOrWhiteSpace(obj.Email))
                _erros.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Usuario))
                _erros.Add("Usuário");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }

        /// <summary>
        /// Unlike Validar, RazaoSocial and Cnpj are each required on their own here, and SegmentoId
        /// must have a value.
        /// </summary>
        public static bool ValidarDadosDaLoja(this LojaPostgreSql obj)
        {
            var _erros = new List<string>(0);
            if (string.IsNullOrWhiteSpace(obj.RazaoSocial))
                _erros.Add("Razão social/Nome fantasia");
            if (string.IsNullOrWhiteSpace(obj.Cnpj))
                _erros.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Email))
                _erros.Add("E-mail");
            if (!obj.SegmentoId.HasValue)
                _erros.Add("Segmento");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }

        public static bool ValidarDadosSecundarios(this LojaPostgreSql obj)
        {
            var _erros = new List<string>(0);
            if (string.IsNullOrWhiteSpace(obj.Sobrenome))
                _erros.Add("Sobrenome");
            // Here Cpf alone satisfies the "CPF/CNPJ" label, and Cnpj is not consulted.
            if (string.IsNullOrWhiteSpace(obj.Cpf))
                _erros.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Senha))
                _erros.Add("Senha");
            if (string.IsNullOrWhiteSpace(obj.Email))
                _erros.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Usuario))
                _erros.Add("Usuário");
            if (string.IsNullOrWhiteSpace(obj.Logradouro))
                _erros.Add("Endereço");
            if (string.IsNullOrWhiteSpace(obj.Cidade))
                _erros.Add("Cidade");
            if (string.IsNullOrWhiteSpace(obj.Bairro))
                _erros.Add("Bairro");
            if (string.IsNullOrWhiteSpace(obj.Cep))
                _erros.Add("Cep");
            if (string.IsNullOrWhiteSpace(obj.Uf))
                _erros.Add("Estado/UF");
            if (string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("Celular");
            if (!obj.DataNascimento.HasValue)
                _erros.Add("Data de nascimento");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");

            if (_erros.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", _erros)));

            return true;
        }
    }
}
