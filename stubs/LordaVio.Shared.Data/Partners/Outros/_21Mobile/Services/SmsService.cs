// Stand-in for the client of 21Mobile's SMS API (no 21Mobile server here): keeps the messages sent with a shop's token in PartnerStore (platform "21Mobile", kind "sms").
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Models;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros._21Mobile.Services
{
    public class SmsService
    {
        private const string Plataforma = "21Mobile";

        /// <summary>Sends each message; a token PartnerStore does not know sends none.</summary>
        public IList<RetornoSmsModel> Enviar(SmsModel model, string token)
        {
            var conhecido = PartnerStore.IsKnown(Plataforma, token);

            return model.Sms.Select(sms =>
            {
                if (!conhecido)
                    return new RetornoSmsModel { CorrelationId = sms.CorrelationId, Status = "UNAUTHORIZED" };

                PartnerStore.Add(Plataforma, token, "sms", sms);
                return new RetornoSmsModel { IdSms = PartnerStore.NextId().ToString(), CorrelationId = sms.CorrelationId, Status = "OK" };
            }).ToList();
        }
    }
}
