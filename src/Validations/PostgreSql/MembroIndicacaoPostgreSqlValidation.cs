/*
 * Validates referral records in the record's own language: RManagerLang.IsUsa(obj.Language) picks
 * the English or the Portuguese checker, and only that list gets filled while the other stays
 * empty. Validar checks the shared required fields and that Tipo is one of email, whatsapp,
 * facebook or sms. ValidarTipo then checks the contact field that this Tipo needs. Both pass the
 * two lists, each joined by newlines, together with the language to RManagerLang.CampoObrigatorio
 * to build the thrown message.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class MembroIndicacaoPostgreSqlValidation
    {
        /// <summary>
        /// Run this before ValidarTipo. ValidarTipo lets an unknown Tipo through silently, because
        /// its checks only fire for the four known values.
        /// </summary>
        public static bool Validar(this MembroIndicacaoPostgreSql obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            // Only one branch runs, so at most one list has entries. The Any test on both lists
            // still throws for either language.
            if (RManagerLang.IsUsa(obj.Language))
                ingles = obj.Ingles();
            else
                portugues = obj.Portugues();

            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));

            return true;
        }

        public static bool ValidarTipo(this MembroIndicacaoPostgreSql obj)
        {
            var portugues = new List<string>(0);
            var ingles = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
                ingles = obj.InglesTipo();
            else
                portugues = obj.PortuguesTipo();

            if (portugues.Any() || ingles.Any())
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, portugues), string.Join(Environment.NewLine, ingles)));

            return true;
        }

        /// <summary>
        /// Makes the same checks as Portugues, in the same order, with English labels. Keep the two
        /// in step when adding a field.
        /// </summary>
        private static List<string> Ingles(this MembroIndicacaoPostgreSql obj)
        {           
            var _erros = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Documento))
                _erros.Add("Document");
            if (string.IsNullOrWhiteSpace(obj.Cupom))
                _erros.Add("Coupon code");
            if (string.IsNullOrWhiteSpace(obj.Tipo))
                _erros.Add("Type");
            // The comparison is exact and case-sensitive, so "Email" or " sms" fails. A blank Tipo
            // fails both this test and the one above.
            if (obj.Tipo != "email" && obj.Tipo != "whatsapp" && obj.Tipo != "facebook" && obj.Tipo != "sms")
                _erros.Add("Type");
            if (string.IsNullOrWhiteSpace(obj.Chave))
                _erros.Add("Key");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsible registration");
            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Store Id");

            return _erros;
        }

        /// <summary>
        /// Uses Portuguese labels for the same checks as Ingles. The order of the checks sets the
        /// order of the labels in the message.
        /// </summary>
        private static List<string> Portugues(this MembroIndicacaoPostgreSql obj)
        { 
            var _erros = new List<string>(0);

            if (string.IsNullOrWhiteSpace(obj.Documento))
                _erros.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(obj.Cupom))
                _erros.Add("Código do cupom");
            if (string.IsNullOrWhiteSpace(obj.Tipo))
                _erros.Add("Tipo");
            if (obj.Tipo != "email" && obj.Tipo != "whatsapp" && obj.Tipo != "facebook" && obj.Tipo != "sms")
                _erros.Add("Tipo");
            if (string.IsNullOrWhiteSpace(obj.Chave))
                _erros.Add("Chave");
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                _erros.Add("Responsável cadastro");
            if (obj.MembroPaiId == Guid.Empty)
                _erros.Add("Loja Id");

            return _erros;
        }

        /// <summary>
        /// Each Tipo needs its own contact field: email needs Email, whatsapp and sms both need
        /// Celular, and facebook needs Facebook. Example: Tipo "sms" with a blank Celular gives
        /// ["Celular"].
        /// </summary>
        private static List<string> PortuguesTipo(this MembroIndicacaoPostgreSql obj)
        {
            var _erros = new List<string>(0);

            if (obj.Tipo == "email" && string.IsNullOrWhiteSpace(obj.Email))
                _erros.Add("Email");
            if (obj.Tipo == "whatsapp" && string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("WhatsApp");
            if (obj.Tipo == "sms" && string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("Celular");
            if (obj.Tipo == "facebook" && string.IsNullOrWhiteSpace(obj.Facebook))
                _erros.Add("Página do facebook");

            return _erros;
        }

        /// <summary>
        /// English counterpart of PortuguesTipo, where whatsapp and sms both report "Cell phone".
        /// </summary>
        private static List<string> InglesTipo(this MembroIndicacaoPostgreSql obj)
        {
            var _erros = new List<string>(0);

            if (obj.Tipo == "email" && string.IsNullOrWhiteSpace(obj.Email))
                _erros.Add("E-mail");
            if (obj.Tipo == "whatsapp" && string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("Cell phone");
            if (obj.Tipo == "sms" && string.IsNullOrWhiteSpace(obj.Celular))
                _erros.Add("Cell phone");
            if (obj.Tipo == "facebook" && string.IsNullOrWhiteSpace(obj.Facebook))
                _erros.Add("Facebook page");

            return _erros;
        }
    }
}
