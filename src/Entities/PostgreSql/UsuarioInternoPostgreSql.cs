/*
 * Maps public.usuariointerno for internal users with a name, an e-mail and a password, exposed in
 * JSON under lower-case English keys.
 */
namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    using Newtonsoft.Json;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("usuariointerno", Schema = "public")]
    public class UsuarioInternoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// New users start active because the constructor sets Ativo to true.
        /// </summary>
        public UsuarioInternoPostgreSql()
        {
            Ativo = true;
        }

        [JsonProperty("name")]
        public string Nome { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Senha { get; set; }
    }
}
