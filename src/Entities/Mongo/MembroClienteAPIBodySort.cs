/*
 * Request-body sort setting holding a single integer for DataCadastro.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    public class MembroClienteAPIBodySort
    {
        public int DataCadastro { get; set; }
    }
}
