using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class CupomLojaIntegrada : BaseSqlServer
    {
        public string Codigo { get; set; }

        /// <summary>
        /// Int, so fractional coupon values cannot be stored.
        /// </summary>
        public int Valor { get; set; }

        public bool Porcentagem { get; set; }

        /// <summary>
        /// Verdadeiro caso esse cupom verificar se ouve cadastro ou inserção de Cpf e por se no caso dar ativar essa opção para enviar o cupom para o cliente daqui 24h 
        /// </summary>
        public bool CadastrouGanhou { get; set; }

        public bool PresenteDeAniversario { get; set; }

        public bool Resgatado { get; set; }

        public bool Reservado { get; set; }

        public string Cpf { get; set; }


        public Guid MembroPaiId { get; set; }
        /// <summary>
        /// Virtual so it can be overridden. The relation itself is carried by MembroPaiId.
        /// </summary>
        public virtual Membro Membro { get; set; }
    }
}
