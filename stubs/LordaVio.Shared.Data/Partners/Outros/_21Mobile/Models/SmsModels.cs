// Stand-in for the models of 21Mobile's SMS API (no 21Mobile server here): a batch of text messages and the answer for each.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros._21Mobile.Models
{
    public class SmsModel
    {
        public SmsModel()
        {
            Sms = new List<DataSmsModel>();
        }

        public List<DataSmsModel> Sms { get; set; }
    }

    public class DataSmsModel
    {
        public string Destination { get; set; }
        public string MessageText { get; set; }
        public string CorrelationId { get; set; }
    }

    public class RetornoSmsModel
    {
        public string IdSms { get; set; }
        public string CorrelationId { get; set; }
        /// <summary>"OK" when the message was accepted.</summary>
        public string Status { get; set; }
    }
}
