/*
 * An option with a Descricao, an int Ordem and an int Ativo; Id and DataCadastro come from
 * BaseSqlite.
 */
namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class MembroNosEncontrouSqlite : BaseSqlite
    {
        public string Descricao { get; set; }
        public int Ordem { get; set; }
        public int Ativo { get; set; }
    }
}
