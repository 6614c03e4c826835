/*
 * Defines the main dashboard payload and its nested parts. DashboardViewModel holds program names,
 * totals and rates, and it composes a program-conversion block, purchase, birthday and
 * customer-evolution series, and two ranking wrappers. Each wrapper is a total plus an item list.
 * Every property carries a JsonProperty with an English key, so the Portuguese C# names never
 * appear in the JSON. Both wrappers start their lists empty, so a ranking left unfilled serializes
 * as an empty array rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardViewModel
    {
        [JsonProperty("ProgramName")]
        public string NomePrograma { get; set; }

        [JsonProperty("PointsName")]
        public string NomePontos { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Customers")]
        public long Clientes { get; set; }

        /// <summary>
        /// Both loyalty figures are doubles, unlike the decimal money and point totals.
        /// </summary>
        [JsonProperty("PercentOfLoyalCustomers")]
        public double PorcetagemDeClientesFieis { get; set; }

        [JsonProperty("LoyalCustomers")]
        public double ClientesFieis { get; set; }

        /// <summary>
        /// Money and point totals are decimal; counts of purchases, indications, gamification,
        /// searches, awards and redemptions are long.
        /// </summary>
        [JsonProperty("TotalSales")]
        public decimal TotalVendas { get; set; }

        [JsonProperty("TotalCredit")]
        public decimal TotalCredito { get; set; }

        [JsonProperty("TotalPurchases")]
        public long TotalCompras { get; set; }

        [JsonProperty("TotalIndications")]
        public long TotalIndicacoes { get; set; }

        /// <summary>
        /// The key TotalGamification is fixed by the attribute, so renaming this property leaves
        /// the output unchanged.
        /// </summary>
        [JsonProperty("TotalGamification")]
        public long TotalGamifiacao{ get; set; }

        [JsonProperty("TotalSearches")]
        public long TotalPesquisas { get; set; }

        [JsonProperty("Awards")]
        public long Premios { get; set; }

        [JsonProperty("Redemptions")]
        public long Resgates { get; set; }

        /// <summary>
        /// The two rankings are single wrapper objects with their own Total, while the series below
        /// are plain sequences.
        /// </summary>
        [JsonProperty("MostRedeemedAwards")]
        public PremiosDashboardViewModel PremiosMaisResgatados { get; set; }

        [JsonProperty("MostEngagedCustomers")]
        public ClientesDashboardViewModel ClientesMaisEngajados { get; set; }

        /// <summary>
        /// These sequences have no initializer, so they stay null unless assigned, unlike the lists
        /// inside the ranking wrappers.
        /// </summary>
        [JsonProperty("CustomersEvolution")]
        public IEnumerable<EvolucaoClientesDashboardViewModel> EvolucaoClientes{ get; set; }

        [JsonProperty("Birthdays")]
        public IEnumerable<AniversariantesDashboardViewModel> Aniversariantes { get; set; }

        [JsonProperty("Purchases")]
        public IEnumerable<ComprasDashboardViewModel> Compras { get; set; }

        [JsonProperty("ProgramConversion")]
        public ConversaoDoProgramaDashboardViewModel ConversaoDoPrograma { get; set; }
    }

    /// <summary>
    /// Program conversion figures: used, available, a percentage and a total, all decimal. The
    /// class computes none of them, so whoever fills it must keep them consistent.
    /// </summary>
    public class ConversaoDoProgramaDashboardViewModel
    {
        [JsonProperty("Used")]
        public decimal Utilizado { get; set; }

        [JsonProperty("Available")]
        public decimal Disponivel { get; set; }

        [JsonProperty("Percentage")]
        public decimal Porcentagem { get; set; }

        [JsonProperty("Total")]
        public decimal Total { get; set; }
    }

    /// <summary>
    /// One purchase point: a period label, the purchase date and a value.
    /// </summary>
    public class ComprasDashboardViewModel
    {
        [JsonProperty("Period")]
        public string Periodo { get; set; }

        [JsonProperty("PurchaseDate")]
        public System.DateTime DataCompra { get; set; }

        [JsonProperty("Value")]
        public decimal Valor { get; set; }
    }

    /// <summary>
    /// One birthday entry: period, name, birth date, document and email.
    /// </summary>
    public class AniversariantesDashboardViewModel
    {
        [JsonProperty("Period")]
        public string Periodo { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("BirthDate")]
        public System.DateTime DataNascimento { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// One month in the customer-evolution series, with a date, month text, month number, monthly
    /// total and an order value.
    /// </summary>
    public class EvolucaoClientesDashboardViewModel
    {
        [JsonProperty("Date")]
        public System.DateTime Data { get; set; }

        [JsonProperty("MonthDescription")]
        public string DescricaoMes { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so Total is neither written nor read as
        /// JSON; TotalMes is the total that appears in output.
        /// </summary>
        [JsonProperty("Total")]
        [JsonIgnore]
        public long Total { get; set; }

        [JsonProperty("Month")]
        public long Mes { get; set; }

        [JsonProperty("TotalMonth")]
        public long TotalMes { get; set; }

        [JsonProperty("Order")]
        public int Ordem { get; set; }
    }

    public class ClientesDashboardViewModel
    {
        public ClientesDashboardViewModel()
        {
            // Starts as an empty list with capacity 0, so Clientes stays non-null until a caller
            // replaces it.
            Clientes = new List<DataClientesDashboardViewModel>(0);
        }

        [JsonProperty("Total")]
        public long Total { get; set; }

        [JsonProperty("Customers")]
        public IEnumerable<DataClientesDashboardViewModel> Clientes { get; set; }
    }

    /// <summary>
    /// A per-customer engagement row: contact data, points, a count for each activity kind and the
    /// purchase total.
    /// </summary>
    public class DataClientesDashboardViewModel
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        /// <summary>
        /// Nullable, unlike the birthday entry's DataNascimento, so an unknown birth date
        /// serializes as null.
        /// </summary>
        [JsonProperty("BirthDate")]
        public System.DateTime? DataNascimento { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Redemptions")]
        public long Resgates { get; set; }

        [JsonProperty("Purchases")]
        public long Compras { get; set; }

        [JsonProperty("PurchasesTotal")]
        public decimal TotalCompras { get; set; }

        /// <summary>
        /// A long count, like the activity counts around it.
        /// </summary>
        [JsonProperty("Nps")]
        public long Nps { get; set; }

        [JsonProperty("Indications")]
        public long Indicacoes { get; set; }

        [JsonProperty("Photos")]
        public long Fotos { get; set; }

        [JsonProperty("Coupons")]
        public long Cupons { get; set; }

        [JsonProperty("Depositions")]
        public long Depoimentos { get; set; }

        [JsonProperty("Others")]
        public long Outros { get; set; }
    }
    
    /// <summary>
    /// Same shape as ClientesDashboardViewModel: a Total plus an item list that starts empty.
    /// </summary>
    public class PremiosDashboardViewModel
    {
        public PremiosDashboardViewModel()
        {
            Premios = new List<DataPremiosDashboardViewModel>(0);
        }
        
        [JsonProperty("Total")]
        public long Total { get; set; }

        /// <summary>
        /// The JSON key is "Awsrds" exactly as written, so readers of this list must use that key,
        /// and changing it changes the output.
        /// </summary>
        [JsonProperty("Awsrds")]
        public IEnumerable<DataPremiosDashboardViewModel> Premios { get; set; }
    }
    
    /// <summary>
    /// One award row: the award's name, its percentage share as a double, and its total.
    /// </summary>
    public class DataPremiosDashboardViewModel
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("Percentage")]
        public double Porcentagem { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }
    }    
}
