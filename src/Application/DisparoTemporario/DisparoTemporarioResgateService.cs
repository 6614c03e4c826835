/*
 * Manages pending sends tied to accumulating or using points through a dedicated repository, and
 * reports UtilizarAcumularPonto as its Tipo. Documents are normalized on insert. Each removal logs
 * the item with the report service and then deletes it.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.DisparoTemporario;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.DisparoTemporario
{
    public class DisparoTemporarioResgateService : IDisparoTemporarioService
    {
        #region propriedades

        private readonly IDisparoTemporarioResgateRepository _disparoTemporarioRepository;
        private readonly IDisparoTemporarioReportService _disparoTemporarioReportService;

        public DisparoTemporarioResgateService(IDisparoTemporarioResgateRepository disparoTemporarioRepository, IDisparoTemporarioReportService disparoTemporarioReportService)
        {
            this._disparoTemporarioRepository = disparoTemporarioRepository;
            this._disparoTemporarioReportService = disparoTemporarioReportService;
        }

        /// <summary>
        /// This constant selects the point accumulate-or-use email type for this service.
        /// </summary>
        public SettingsEnum.TipoEmail Tipo { get { return SettingsEnum.TipoEmail.UtilizarAcumularPonto; } }

        #endregion propriedades

        #region métodos

        /// <summary>
        /// The passed object's Documento is replaced with its Util.ToReplaceCpfCnpj form before
        /// insertion, so the caller's instance changes too.
        /// </summary>
        public void Adicionar(DisparoTemporarioPostgreSql obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);
            this._disparoTemporarioRepository.Adicionar(obj);
        }

        /// <summary>
        /// The limit passes to the repository as is; no fallback applies here.
        /// </summary>
        public IEnumerable<DisparoTemporarioPostgreSql> Listar(int limit)
        {
            return this._disparoTemporarioRepository.Listar(limit);
        }

        public DisparoTemporarioViewModel ObterTotal(Guid lojaId)
        {
            return this._disparoTemporarioRepository.ObterTotal(lojaId);
        }

        /// <summary>
        /// The report write happens first, and any exception from it is printed and dropped. The
        /// repository removal that follows therefore runs even when reporting failed.
        /// </summary>
        public void Remover(DisparoTemporarioPostgreSql obj)
        {
            try
            {
                this._disparoTemporarioReportService.Adicionar(obj);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            this._disparoTemporarioRepository.Remover(obj);
        }

        #endregion métodos
    }
}
