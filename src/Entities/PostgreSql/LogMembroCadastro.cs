/*
 * Maps the logmembrocadastro table, recording a message tied to a member's registration with its
 * content and a sent flag. The constructor sets the inherited Ativo to true for every new
 * instance, and with no JsonProperty attributes the names serialize as written.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logmembrocadastro", Schema = "public")]
    public class LogMembroCadastro : BasePostgreSql
    {

        public LogMembroCadastro()
        {
            Ativo = true;
        }

        public string Documento { get; set; }
        public Guid MembroId { get; set; }
        public Guid MembroPaiId { get; set; }
        public string MensagemId { get; set; }
        public string Conteudo { get; set; }
        public bool Enviado { get; set; }
    }
}
