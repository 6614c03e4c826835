/*
 * Records an email address against a MembroPaiId with a Removido flag, stored through
 * BaseSqlServer.
 */
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class ContatoDescadastrado : BaseSqlServer
    {
        public string Email { get; set; }
        public Guid MembroPaiId { get; set; }
        public bool Removido { get; set; }
    }
}
