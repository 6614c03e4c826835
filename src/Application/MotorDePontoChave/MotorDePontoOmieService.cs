/*
 * Handles an Omie sale more simply than the other partners. Preencher normalizes obj.Document,
 * builds the type, store, document and partner entries, and runs the base purchase-points step. It
 * does not read DetailSale, hash a key or set descriptions. When a request entity is passed, the
 * Key, ShortDescription and LongDescription that obj already carries are copied onto it together
 * with Points.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoOmieService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.Omie;

        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var dataChave = new Dictionary<string, string>(0);
            dataChave.Add("type", TipoPontucacao.Compra.ToString());
            dataChave.Add("storeId", obj.StoreId.ToString());
            dataChave.Add("document", obj.Document);
            dataChave.Add("partner", obj.Partner.ToString());

            // The shared purchase-points step is the only calculation here; its result reaches
            // request through obj.Points.
            PreencherPontosPorCompra(obj);

            // Without request, only obj.Document and obj's points change.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.Pontos = obj.Points;
            }
        }
    }
}
