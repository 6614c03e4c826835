/*
 * Wraps an untyped Data payload with a parent member id, the person who registered it and a
 * boolean Objeto flag.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ClienteParceiroViewModel
    {
        public bool Objeto { get; set; }
        public Guid MembroPaiId { get; set; }
        public String ResponsavelCadastro { get; set; }
        public object Data { get; set; }
    }
}
