/*
 * Saves a store's LojaIndicacao settings: coupon options, per-channel message texts and a list of
 * point ranges. Adicionar reuses the record returned by Obter or creates a new one. It then
 * rebuilds the configuration object from the view model and lets the entity store it through
 * PreencherConfiguracao. Finally it stamps the change, validates and passes the entity to the
 * repository. Obter reads by store id and calls PreencherResultado on whatever it finds.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaIndicacaoService : ILojaIndicacaoService
    {
        private readonly ILojaIndicacaoRepository _lojaIndicacaoRepository;

        public LojaIndicacaoService(ILojaIndicacaoRepository lojaIndicacaoRepository)
        {
            _lojaIndicacaoRepository = lojaIndicacaoRepository;
        }

        public void Adicionar(LojaIndicacaoViewModel obj)
        {
            var result = Obter(obj);

            // Fields set only in this initializer, such as UserAgent, Configuracao and
            // ResponsavelCadastro, keep their stored values when a record exists. The fields
            // reassigned further down come from the view model in both cases.
            result = result ?? new LojaIndicacaoPostgreSql
            {
                Ativo = obj.Active,
                MembroPaiId = obj.StoreId,
                UserAgent = obj.UserAgent,
                Configuracao = obj.UserAgent,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager,
                ResponsavelCadastro = obj.AccountManager,
                MensagemEmail = obj.EmailMessage,
                MensagemEmailUsa = obj.EmailMessageUsa,
            };

            // Resultado is always replaced by a new object, so what PreencherResultado loaded in
            // Obter is discarded and the ranges come only from obj.Settings.Range.
            result.Resultado = new ConfiguracaoLojaIndicacaoPostgreSql
            {
                GerarCupom = obj.Settings.GenerateCoupon,
                TipoCupom = obj.Settings.CouponType,
                ValorCupom = obj.Settings.CouponValue,
                MensagemSms = obj.Settings.SmsMessage,
                MensagemSmsUsa = obj.Settings.SmsMessageUsa,
                EnviarSms = obj.Settings.SendSms,
                EnviarWhatsApp = obj.Settings.SendWhatsApp,
                MensagemWhatsApp = obj.Settings.WhatsAppMessage,
                MensagemWhatsAppUsa = obj.Settings.WhatsAppMessageUsa,
                EnviarEmail = obj.Settings.SendEmail,
                TituloEmail = obj.Settings.EmailTitle,
                TituloEmailUsa = obj.Settings.EmailTitleUsa,
                EnviarFacebook = obj.Settings.SendFacebook,
                LinkFacebook = obj.Settings.FacebookLink,
                MensagemFacebook = obj.Settings.FacebookMessage,
                MensagemFacebookUsa = obj.Settings.FacebookMessageUsa,
                Range = new System.Collections.Generic.List<RangeLojaIndicacaoPostgreSql>(),
            };

            foreach (var item in obj.Settings.Range)
            {
                // Ranges are matched by Order within this loop. A repeated Order keeps the values
                // of its first occurrence and only moves that entry to the end. For example,
                // orders 1, 2, 1 leave two entries, order 2 then order 1, with the first order-1
                // description and points.
                var range = result.Resultado.Range.FirstOrDefault(x => x.Ordem == item.Order) ?? new RangeLojaIndicacaoPostgreSql
                {
                    Ordem = item.Order,
                    Descricao = item.Description,
                    DescricaoUsa = item.DescriptionUsa,
                    Pontos = item.Points,
                    Total = item.Total,
                    Ativo = item.Active,
                };

                result.Resultado.Range.Remove(range);
                result.Resultado.Range.Add(range);
            }

            // Runs after the range list is complete and before Validar, so the validator sees the
            // configuration derived from the new Resultado.
            result.PreencherConfiguracao(result.Resultado);
            result.MensagemEmail = obj.EmailMessage;
            result.MensagemEmailUsa = obj.EmailMessageUsa;
            result.Ativo = obj.Active;
            result.DataAlteracao = Util.DataHoraBrasilia;
            result.ResponsavelAlteracao = obj.AccountManager;

            LojaIndicacaoPostgreSqlValidation.Validar(result);
            _lojaIndicacaoRepository.Adicionar(result);
        }

        public LojaIndicacaoPostgreSql Obter(LojaIndicacaoViewModel obj)
        {
            var result = _lojaIndicacaoRepository.Obter(new LojaIndicacaoPostgreSql
            {
                MembroPaiId = obj.StoreId,
            });

            // A missing record is returned as null without calling PreencherResultado.
            result?.PreencherResultado(result);

            return result;
        }
    }
}
