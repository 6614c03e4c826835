/*
 * An NPS question type name with an int Ativo, like the other Sqlite lookups.
 */
namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class NpsPerguntaTipoSqlite : BaseSqlite
    {
        public string Tipo { get; set; }
        public int Ativo { get; set; }
    }
}
