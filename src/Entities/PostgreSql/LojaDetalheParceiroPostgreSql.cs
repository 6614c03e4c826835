/*
 * Holds partner-group customer totals for one store, including a count of customers without a
 * document. Each new instance gets a fresh random Id and Ativo set to true.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class LojaDetalheParceiroPostgreSql : BasePostgreSql
    {
        public LojaDetalheParceiroPostgreSql()
        {
            Id = Guid.NewGuid();
            Ativo = true;
        }

        public Guid GrupoParceiroId { get; set; }        

        public Guid MembroPaiId { get; set; }

        public int TotalClientes { get; set; }
        
        public int TotalClientesSemDocumento { get; set; }
    }
}
