/*
 * A prize category name with an int Ativo; Id and DataCadastro come from BaseSqlite.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class PremioCategoriaSqlite : BaseSqlite
    {
        public string Nome { get; set; }
        public int Ativo { get; set; }
    }
}
