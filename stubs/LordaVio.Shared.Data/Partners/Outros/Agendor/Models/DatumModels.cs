// Stand-in for the models of Agendor's API (no Agendor server here): the account's lookup lists (users, sectors, metrics, products, origins).
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Models
{
    public class RetornoListaModel<T>
    {
        public IList<T> Data { get; set; }
    }

    public abstract class DatumModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class DatumUsuarioMode : DatumModel
    {
    }

    public class DatumSetorMode : DatumModel
    {
    }

    public class DatumMetricaModel : DatumModel
    {
    }

    public class DatumProdutoModel : DatumModel
    {
    }

    public class DatumOrigemModel : DatumModel
    {
    }
}
