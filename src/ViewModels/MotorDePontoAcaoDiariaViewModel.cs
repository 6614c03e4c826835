/*
 * One row of counts: an Id, a RazaoSocial, a Tipo and a long Total, with no base class.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoAcaoDiariaViewModel 
    {
        public Guid Id { get; set; }
        public string RazaoSocial { get; set; }
        public string Tipo { get; set; }
        public long Total { get; set; }
    }
}
