/*
 * Container that groups five lists of partner data models: users, metrics, sectors, products and
 * origins. The constructor starts each list empty, so the properties are not null until a setter
 * replaces them.
 */
namespace LordaVio.Shared.Domain.Entities.Generico
{
    using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;
    using System.Collections.Generic;

    public class Agendor
    {
        /// <summary>
        /// A capacity of 0 allocates no backing array until the first Add.
        /// </summary>
        public Agendor()
        {
            Usuarios = new List<DatumUsuarioMode>(0);
            Metricas = new List<DatumMetricaModel>(0);
            Setores = new List<DatumSetorMode>(0);
            Produtos = new List<DatumProdutoModel>(0);
            Origens = new List<DatumOrigemModel>(0);
        }

        public IList<DatumUsuarioMode> Usuarios { get; set; }
        public IList<DatumMetricaModel> Metricas { get; set; }
        public IList<DatumSetorMode> Setores { get; set; }
        public IList<DatumProdutoModel> Produtos { get; set; }
        public IList<DatumOrigemModel> Origens { get; set; }
    }
}
