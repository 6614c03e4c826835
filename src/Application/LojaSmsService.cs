/*
 * Sends SMS messages through SmsService and records one LojaSmsPostgreSql row for each message the
 * provider accepts, tied to the store given as membroPaiId. Both Adicionar overloads validate
 * their input and call Enviar with the caller's token. They keep only the responses whose Status
 * equals "ok" in any casing, and store each with the provider's IdSms as ParceiroId. Listar and
 * Obter read those rows back by store.
 */
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Models;
using LordaVio.Shared.Data.Partners.Outros._21Mobile.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaSmsService : BaseService, ILojaSmsService
    {
        private readonly SmsService _smsService;
        private readonly ILojaSmsRepository _lojaSmsRepository;

        public LojaSmsService(SmsService smsService, ILojaSmsRepository lojaSmsRepository)
        {
            _smsService = smsService;
            _lojaSmsRepository = lojaSmsRepository;
        }

        public void Adicionar(DataSmsModel model, Guid membroPaiId, string token)
        {
            // Validation runs before anything is sent, so an invalid message throws and neither
            // the provider nor the repository is called.
            LojaSmsPostgreSqlValidation.ValidarSms(model);

            var lista = new List<DataSmsModel>();
            lista.Add(model);

            var envio = new SmsModel
            {
                Sms = lista
            };

            // Enviar takes a batch, so the single message is wrapped in a one-item list. A
            // response whose Status is not "ok" in any casing produces no row.
            var retornoSms = _smsService.Enviar(envio, token).Where(x => x.Status.ToLower() == "ok");

            foreach (var item in retornoSms)
            {
                // Every accepted response comes from the one input message, so Celular is always
                // model.Destination and the row is credited to membroPaiId.
                var entity = new LojaSmsPostgreSql
                {
                    Ativo = true,
                    Celular = model.Destination,
                    MembroPaiId = membroPaiId,
                    ResponsavelCadastro = membroPaiId.ToString(),
                    Enviado = true,
                    ParceiroId = item.IdSms,
                };

                LojaSmsPostgreSqlValidation.Validar(entity);
                _lojaSmsRepository.Adicionar(entity);
            }
        }

        public void Adicionar(SmsModel model, Guid membroPaiId, string token)
        {
            int contador = 0;
            int contador2 = 0;

            var modelNew = new SmsModel();

            // Invalid items are skipped rather than failing the whole batch. Each item is
            // validated inside its own try, and only those that pass are copied into modelNew and
            // sent.
            foreach (var item in model.Sms)
            {
                try
                {
                    contador++;
                    LojaSmsPostgreSqlValidation.ValidarSms(item);

                    // A fresh CorrelationId per item lets each provider response be matched back
                    // to its input item when the row's Celular is looked up below.
                    item.CorrelationId = Guid.NewGuid().ToString();

                    modelNew.Sms.Add(item);
                }
                catch (Exception ex)
                {
                    string.Format("item {0} da lista não foi adicionado para ser enviado por: {1}", contador, ex.Message);
                }
            }

            var retornoSms = _smsService.Enviar(modelNew, token).Where(x => x.Status.ToLower() == "ok");

            foreach (var item in retornoSms)
            {
                contador2++;
                // Each row is built and stored in its own try, so a validation or repository
                // failure on one accepted message does not stop the remaining responses from being
                // saved.
                try
                {
                    var entity = new LojaSmsPostgreSql
                    {
                        Ativo = true,
                        Celular = modelNew.Sms.Where(x => x.CorrelationId == item.CorrelationId).FirstOrDefault().Destination,
                        MembroPaiId = membroPaiId,
                        ResponsavelCadastro = membroPaiId.ToString(),
                        Enviado = true,
                        ParceiroId = item.IdSms,
                    };

                    LojaSmsPostgreSqlValidation.Validar(entity);
                    _lojaSmsRepository.Adicionar(entity);
                }
                catch (Exception ex)
                {
                    string.Format("item {0} da lista não foi adicionado no banco por: {1}", contador, ex.Message);
                }
            }
        }

        public LojaSmsPostgreSql Listar(Guid storeId)
        {
            return _lojaSmsRepository.Listar(new LojaSmsPostgreSql { MembroPaiId = storeId });
        }

        /// <summary>
        /// Uses the same repository call as Listar, with Enviado added to the filter so only rows
        /// in the requested sent state match.
        /// </summary>
        public LojaSmsPostgreSql Obter(Guid storeId, bool sent)
        {
            return _lojaSmsRepository.Listar(new LojaSmsPostgreSql { MembroPaiId = storeId, Enviado = sent });
        }
    }
}
