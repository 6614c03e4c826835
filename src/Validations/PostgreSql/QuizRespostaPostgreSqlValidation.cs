/*
 * Checks a quiz-answer record and reports missing fields in the record's own language. Validar
 * picks the English or Portuguese helper with RManagerLang.IsUsa(obj.Language). Both helpers run
 * the same three checks and differ only in their labels.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Packages.ResourceManager;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
public static class QuizRespostaPostgreSqlValidation
{
        public static bool Validar(this QuizRespostaPostgreSql obj)
        {
			List<String> mensagens = new List<String>(0);
			List<String> mensagensUsa = new List<String>(0);


			// Only one of the two lists is filled, and the other stays empty.
			if (RManagerLang.IsUsa(obj.Language))
			{
				mensagensUsa = obj.Ingles();

			}
			else
			{
				mensagens = obj.Portugues();
			}

			// Both lists, each joined with Environment.NewLine, go to
			// RManagerLang.CampoObrigatorio together with the language, which builds the message
			// text.
			if (mensagens.Any() || mensagensUsa.Any())
			{
				throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, mensagens), string.Join(Environment.NewLine, mensagensUsa)));
			}

			return true;
		}

        /// <summary>
        /// English labels. Keep this helper in step with Portugues so that both languages report
        /// the same fields.
        /// </summary>
        private static List<string> Ingles(this QuizRespostaPostgreSql obj)
        {

            List<String> mensagens = new List<String>(0);
            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("Document");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsible registration");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Store Id");
            }

            return mensagens;
        }
        /// <summary>
        /// Portuguese counterpart of Ingles, using the same checks in the same order.
        /// </summary>
        private static List<string> Portugues(this QuizRespostaPostgreSql obj)
        {

            List<String> mensagens = new List<String>(0);
            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }

            return mensagens;
        }
    }

}
