/*
 * Holds one report row: a parent member's id, its RazaoSocial and a count.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogExceptionRelatorioViewModel
    {
        public Guid MembroPaiId { get; set; }
        public string RazaoSocial { get; set; }
        public int Quantidade { get; set; }
    }
}
