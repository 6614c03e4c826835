/*
 * Fills the key fields of a point-engine view model for one fixed partner, which Parceiro reports.
 * Both public PreencherChave overloads route to the private Preencher. Preencher passes the
 * document through Util.ToReplaceCpfCnpj and runs the inherited PreencherPontosPorCompra on the
 * view model. Only when an entity is given does it copy the resulting values onto that entity.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoBetalabsService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Betalabs;

        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        /// <summary>
        /// request defaults to null, so the single-argument overload fills only obj.
        /// </summary>
        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);
            var values = new Dictionary<string, string>(0);
            values.Add("type", SettingsEnum.TipoPontucacao.Gold.ToString());
            values.Add("storeId", obj.StoreId.ToString());
            values.Add("document", obj.Document);
            values.Add("partner", obj.Partner.ToString());
            PreencherPontosPorCompra(obj);
            // The copy runs after PreencherPontosPorCompra, so the entity gets the Key,
            // descriptions and Points left on obj at that point.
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
