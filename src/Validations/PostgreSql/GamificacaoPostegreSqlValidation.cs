/*
 * Validates gamification entries: ValidarParaBuscar, Validar and ValidarTipo check required
 * fields, and ValidarRegra and ValidarCupom check the store's rules and, for coupon entries, the
 * repository. Each field validator asks RManagerLang.IsUsa about obj.Language and fills either an
 * English or a Portuguese message list, never both, so the other list stays empty. A non-empty
 * list makes the method throw one exception from RManagerLang.CampoObrigatorio, which receives
 * both lists, each joined with line breaks. A call that does not throw returns true.
 */
using System;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    public static class GamificacaoPostegreSqlValidation
    {
        /// <summary>
        /// Requires a store id and a gamification type other than NENHUM.
        /// </summary>
        public static bool ValidarParaBuscar(this GamificacaoPostgreSql obj)
        {
            // Both lists start empty and only the one matching the language is replaced, so the
            // unused list joins to an empty string in the message call.
            var retorno = new List<string>(0);
            var retornoUsa = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
            {
                retornoUsa = InglesBuscar(obj);
            }
            else
            {
                retorno = PortuguesBuscar(obj);
            }

            if (retorno.Any() || retornoUsa.Any())
            {
                // Messages are separated by Environment.NewLine here, not by ", " as in the
                // Settings-based validators.
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, retorno), string.Join(Environment.NewLine, retornoUsa)));
            }

            return true;
        }

        /// <summary>
        /// The English variant checks the type before the store id, so its message order differs
        /// from the Portuguese list.
        /// </summary>
        private static List<string> InglesBuscar(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            // TipoGamificacao.NENHUM counts as no type chosen.
            if (obj.Tipo == TipoGamificacao.NENHUM)
            {
                retorno.Add("Enter the type of gamification");
            }

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Store Id");
            }

            return retorno;
        }

        private static List<string> PortuguesBuscar(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (obj.Tipo == TipoGamificacao.NENHUM)
            {
                retorno.Add("Informe o tipo da gamificação");
            }

            return retorno;
        }

        /// <summary>
        /// Requires a partner group id, a document, a key, a registrant and a store id.
        /// </summary>
        public static bool Validar(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);
            var retornoUsa = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
            {
                retornoUsa = Ingles(obj);
            }
            else
            {
                retorno = Portugues(obj);
            }

            if (retorno.Any() || retornoUsa.Any())
            {
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, retorno), string.Join(Environment.NewLine, retornoUsa)));
            }

            return true;
        }

        private static List<string> Ingles(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            // GrupoParceiroId is nullable, so both null and Guid.Empty count as missing.
            if (!obj.GrupoParceiroId.HasValue || obj.GrupoParceiroId.Value == Guid.Empty)
            {
                retorno.Add("Partner Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                retorno.Add("Document");
            }

            if (string.IsNullOrWhiteSpace(obj.Chave))
            {
                retorno.Add("Key");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsible registration");
            }

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Store Id");
            }

            return retorno;
        }

        /// <summary>
        /// Runs the same five checks as Ingles with Portuguese labels, starting with the store id;
        /// the document is labelled "CPF/CNPJ".
        /// </summary>
        private static List<string> Portugues(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (!obj.GrupoParceiroId.HasValue || obj.GrupoParceiroId.Value == Guid.Empty)
            {
                retorno.Add("Parceiro Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                retorno.Add("CPF/CNPJ");
            }

            if (string.IsNullOrWhiteSpace(obj.Chave))
            {
                retorno.Add("Chave");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            return retorno;
        }

        /// <summary>
        /// Checks the type-specific content together with the document, registrant and store id;
        /// unlike Validar, it does not check the partner id or key.
        /// </summary>
        public static bool ValidarTipo(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);
            var retornoUsa = new List<string>(0);

            if (RManagerLang.IsUsa(obj.Language))
            {
                retornoUsa = InglesTipo(obj);
            }
            else
            {
                retorno = PortuguesTipo(obj);
            }

            if (retorno.Any() || retornoUsa.Any())
            {
                throw new Exception(RManagerLang.CampoObrigatorio(obj.Language, string.Join(Environment.NewLine, retorno), string.Join(Environment.NewLine, retornoUsa)));
            }

            return true;
        }

        private static List<string> InglesTipo(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            // Each content field is required only for its own type: FOTO needs Imagem, CUPOM needs
            // Cupom and DEPOIMENTO needs Depoimento. Example: a FOTO entry with blank Imagem and
            // blank Cupom reports only the missing photo.
            if (obj.Tipo == TipoGamificacao.FOTO && string.IsNullOrWhiteSpace(obj.Imagem))
            {
                retorno.Add("No Photo informed");
            }

            if (obj.Tipo == TipoGamificacao.CUPOM && string.IsNullOrWhiteSpace(obj.Cupom))
            {
                retorno.Add("No Coupon informed");
            }

            if (obj.Tipo == TipoGamificacao.DEPOIMENTO && string.IsNullOrWhiteSpace(obj.Depoimento))
            {
                retorno.Add("No Testimony informed");
            }

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                retorno.Add("Document");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsible registration");
            }

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Store Id");
            }

            return retorno;
        }

        /// <summary>
        /// Portuguese counterpart of InglesTipo, which checks the common fields first and the
        /// type-specific content last.
        /// </summary>
        private static List<string> PortuguesTipo(this GamificacaoPostgreSql obj)
        {
            var retorno = new List<string>(0);

            if (obj.MembroPaiId == Guid.Empty)
            {
                retorno.Add("Loja Id");
            }

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                retorno.Add("CPF/CNPJ");
            }

            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                retorno.Add("Responsável cadastro");
            }

            if (obj.Tipo == TipoGamificacao.FOTO && string.IsNullOrWhiteSpace(obj.Imagem))
            {
                retorno.Add("Nenhuma foto informada");
            }

            if (obj.Tipo == TipoGamificacao.CUPOM && string.IsNullOrWhiteSpace(obj.Cupom))
            {
                retorno.Add("Nenhum cupom informada");
            }

            if (obj.Tipo == TipoGamificacao.DEPOIMENTO && string.IsNullOrWhiteSpace(obj.Depoimento))
            {
                retorno.Add("Nenhum depoimento informada");
            }

            return retorno;
        }

        /// <summary>
        /// Passes when the rules object holds an active gamification rule whose Tipo equals the
        /// given scoring type. A null rules object, a null Regras or no matching active rule all
        /// throw the RegraGameNaoConfig message in obj's language.
        /// </summary>
        public static bool ValidarRegra(this GamificacaoPostgreSql obj, TipoPontucacao tipo, RegrasPostgreSql regrasPostgreSql)
        {
            // The null-conditional on Regras turns the whole expression into null when Regras is
            // null, so that case also reaches the throw.
            if (regrasPostgreSql == null || regrasPostgreSql.Regras?.Gamificacao.FirstOrDefault(x => x.Ativo && x.Tipo == tipo) == null)
            {
                throw new Exception(RManagerLang.RegraGameNaoConfig(obj.Language));
            }

            return true;
        }

        /// <summary>
        /// Applies only to coupon entries; every other type returns true at once without changing
        /// obj.
        /// </summary>
        public static bool ValidarCupom(this GamificacaoPostgreSql obj, IGamificacaoRepository gamificacaoRepository, RegrasPostgreSql regrasPostgreSql)
        {
            if (obj.Tipo != TipoGamificacao.CUPOM)
            {
                return true;
            }

            // Sets Aprovado on the passed object before the checks below, so the flag is already
            // true if either check throws.
            obj.Aprovado = true;

            // The coupon sent must equal the coupon of the active CUPOM rule after both values
            // pass through Util.ToLowerCase; a mismatch throws NenhumCupom.
            if (Util.ToLowerCase((regrasPostgreSql?.Regras?.Gamificacao.FirstOrDefault(x => x.Ativo && x.Tipo == TipoPontucacao.CUPOM)).Cupom) != Util.ToLowerCase(obj.Cupom))
            {
                throw new Exception(RManagerLang.NenhumCupom(obj.Language));
            }

            // An existing record with the same coupon, document and store makes the method throw
            // CupomEnviado, so a document can submit a given coupon once per store.
            var buscarCupom = gamificacaoRepository.ObterPor(new GamificacaoPostgreSql()
            {
                Cupom = obj.Cupom,
                Documento = obj.Documento,
                MembroPaiId = obj.MembroPaiId
            });
            if (buscarCupom != null)
            {
                throw new Exception(RManagerLang.CupomEnviado(obj.Language));
            }

            return true;
        }
    }
}
