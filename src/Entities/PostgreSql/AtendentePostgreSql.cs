/*
 * Holds an attendant account for a parent member and the rules for its credentials. The email is
 * lower-cased, and the password is stored only after passing through Util.EncryptOne. Password
 * changes are checked before the caller saves the new value. Validation gathers every failed check
 * into one list, then throws a single Exception whose message
 * Settings.CampoObrigatorioNaoInformado builds from the texts joined with ", ".
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("atendente", Schema = "public")]
    public class AtendentePostgreSql : BasePostgreSql
    {
        public AtendentePostgreSql()
        {
            this.Ativo = true;
        }
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Password")]
        public string Senha { get; set; }
        [JsonProperty("Menu")]
        public string Menu { get; set; }
        [JsonProperty("JwtToken")]
        public string JwtToken { get; set; }
        /// <summary>
        /// A null, empty or whitespace argument is replaced by Util.CreatePassword(8). Either way
        /// only the Util.EncryptOne result is kept in Senha, and the plain value is neither stored
        /// nor returned.
        /// </summary>
        public void PreencherSenha(string senha)
        {
            if (string.IsNullOrWhiteSpace(senha))
            {
                senha = Util.CreatePassword(8);
            }
            Senha = Util.EncryptOne(senha);
        }
        /// <summary>
        /// Null stays null and never reaches Util.ToLowerCase; any other value is lower-cased, so
        /// two emails differing only in letter case end up equal.
        /// </summary>
        public void PreencherUsuario(string email)
        {
            Email = email == null ? null : Util.ToLowerCase(email);
        }
        /// <summary>
        /// senhaAntiga is the stored encrypted value, and the typed old password is run through
        /// Util.EncryptOne before the comparison. A match therefore needs EncryptOne to give the
        /// same output for the same input. Both checks run before throwing, so a wrong old password
        /// plus a mismatched confirmation yield "Senha antiga divergente, Nova senha não confere
        /// com a confirmação".
        /// </summary>
        public void ValidarAlterarSenha(string senhaAntiga, string senhaAntigaInformada, string novaSenha, string confirmacaoNovaSenha)
        {
            List<string> campos = new List<string>(0);

            if (senhaAntiga != Util.EncryptOne(senhaAntigaInformada))
            {
                campos.Add("Senha antiga divergente");
            }

            if (novaSenha != confirmacaoNovaSenha)
            {
                campos.Add("Nova senha não confere com a confirmação");
            }

            if (campos.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", campos)));
            }
        }
        /// <summary>
        /// Same as the overload above but without the old-password check. Two null values count as
        /// matching, because string != treats them as equal.
        /// </summary>
        public void ValidarAlterarSenha(string novaSenha, string confirmacaoNovaSenha)
        {
            List<string> campos = new List<string>(0);

            if (novaSenha != confirmacaoNovaSenha)
            {
                campos.Add("Nova senha não confere com a confirmação");
            }

            if (campos.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", campos)));
            }
        }
    }
}
