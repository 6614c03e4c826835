// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the error body the API answers.
namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models
{
    public class ExceptionModels
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public DataExceptionModels Data { get; set; }
    }

    public class DataExceptionModels
    {
        /// <summary>The HTTP status code.</summary>
        public int Status { get; set; }
    }
}
