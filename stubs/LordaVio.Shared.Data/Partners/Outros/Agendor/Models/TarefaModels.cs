// Stand-in for the models of Agendor's API (no Agendor server here): tasks on an organisation or a person.
namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Models
{
    public class TarefaAdicionarModel
    {
        public string Text { get; set; }
    }

    public class TarefaModel
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public long? Organization { get; set; }
        public long? Person { get; set; }
        public long? Deal { get; set; }
    }

    public class TarefaResultadoModel
    {
        public TarefaModel Data { get; set; }
    }
}
