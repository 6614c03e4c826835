/*
 * Extension checks for Loja and LojaRequest objects, in two styles: boolean predicates that return
 * a verdict without throwing, and field checks that collect the labels of every missing value and
 * throw a single Exception whose message comes from Settings.CampoObrigatorioNaoInformado. The
 * three field-check methods for Loja require different sets of fields, so the method a caller
 * picks decides what counts as complete. None of the methods change the object or share state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Validations
{
    public static class LojaValidation
    {
        /// <summary>
        /// True only for a non-null, active store with non-blank Usuario, Senha and Email; the null
        /// test comes first, so a null store gives false instead of an exception.
        /// </summary>
        public static bool LojaValida(this Loja obj)
            => obj != null && obj.Ativo && !string.IsNullOrWhiteSpace(obj?.Usuario) && !string.IsNullOrWhiteSpace(obj?.Senha) && !string.IsNullOrWhiteSpace(obj?.Email);

        /// <summary>
        /// There is no null test here, so a null obj throws NullReferenceException.
        /// </summary>
        public static bool ValidarPerfilLoja(this Loja obj)
            => obj.Perfil == Packages.Common.Enums.SettingsEnum.Perfil.Loja;

        public static bool ValidarPerfilMaster(this Loja obj)
            => obj.Perfil == Packages.Common.Enums.SettingsEnum.Perfil.Master;

        public static void ValidarRegulamento(this Loja obj)
        {
            if (!obj.AceitoRegulamento)
                throw new Exception("Aceite o regulamento para seguir.");
        }

        public static void ValidarAlterarSenha(this LojaRequest obj)
        {
            // Labels are gathered first so that one exception reports all blank fields together;
            // if only NewPassword and ConfirmNewPassword are blank, the message is built from
            // "Nova senha, Confirmar nova senha".
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Password)) list.Add("Senha antiga");
            if (string.IsNullOrWhiteSpace(obj.NewPassword)) list.Add("Nova senha");
            if (string.IsNullOrWhiteSpace(obj.ConfirmNewPassword)) list.Add("Confirmar nova senha");
            if (string.IsNullOrWhiteSpace(obj.AccountManager)) list.Add("Responsável cadastro/alteração");
            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));
        }
        public static bool Validar(this Loja obj)
        {
            var list = new List<string>(0);

            // Either a first name or a company name satisfies this check, and on the next line
            // either CPF or CNPJ does; the label is added only when both are blank.
            if (string.IsNullOrWhiteSpace(obj.PrimeiroNome) && string.IsNullOrWhiteSpace(obj.RazaoSocial)) list.Add("Nome ou Razão social");
            if (string.IsNullOrWhiteSpace(obj.Cpf) && string.IsNullOrWhiteSpace(obj.Cnpj)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Senha)) list.Add("Senha");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Usuario)) list.Add("Usuário");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            // Reaching here means no label was collected, so the method either returns true or
            // throws, never false.
            return true;
        }

        public static bool ValidarDadosDaLoja(this Loja obj)
        {
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.RazaoSocial)) list.Add("Razão social/Nome fantasia");
            // Only Cnpj is tested here, so a filled Cpf does not satisfy this check.
            if (string.IsNullOrWhiteSpace(obj.Cnpj)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("E-mail");
            // SegmentoId is nullable, so its absence is detected with HasValue rather than a
            // blank-string test.
            if (!obj.SegmentoId.HasValue) list.Add("Segmento");            
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }

        public static bool ValidarDadosSecundarios(this Loja obj)
        {
            var list = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Sobrenome)) list.Add("Sobrenome");
            if (string.IsNullOrWhiteSpace(obj.Cpf)) list.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Senha)) list.Add("Senha");
            if (string.IsNullOrWhiteSpace(obj.Email)) list.Add("E-mail");
            if (string.IsNullOrWhiteSpace(obj.Usuario)) list.Add("Usuário");
            if (string.IsNullOrWhiteSpace(obj.Logradouro)) list.Add("Endereço");
            if (string.IsNullOrWhiteSpace(obj.Cidade)) list.Add("Cidade");
            if (string.IsNullOrWhiteSpace(obj.Bairro)) list.Add("Bairro");
            if (string.IsNullOrWhiteSpace(obj.Cep)) list.Add("Cep");
            if (string.IsNullOrWhiteSpace(obj.Uf)) list.Add("Estado/UF");
            if (string.IsNullOrWhiteSpace(obj.Celular)) list.Add("Celular");
            if (!obj.DataNascimento.HasValue) list.Add("Data de nascimento");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)) list.Add("Responsável cadastro");

            if (list.Any())
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", list)));

            return true;
        }
    }
}
