/*
 * Saves a store script record keyed by partner and store. Adicionar maps the view model to a
 * PostgreSQL entity, then asks Obter whether a record already exists for that pair. The found
 * record, with some fields overwritten, or else the new one, is validated and passed to the
 * repository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaScriptService : ILojaScriptService
    {
        private readonly ILojaScriptRepository _lojaScriptRepository;


        public LojaScriptService(ILojaScriptRepository lojaScriptRepository)
        {
            _lojaScriptRepository = lojaScriptRepository;
        }

        /// <summary>
        /// The new entity's creator and last editor are both the account manager, stamped with
        /// Util.DataHoraBrasilia.
        /// </summary>
        public void Adicionar(LojaScriptViewModel obj)
        {
            var data = new LojaScriptPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Script = obj.Script,
                ParceiroId = obj.PartnerId,
                Ativo = obj.Active,
                ResponsavelCadastro = obj.AccountManager,
                ResponsavelAlteracao = obj.AccountManager,
                UserAgent = obj.UserAgent,
                ScriptId = obj.ScriptId,
                DataAlteracao = Util.DataHoraBrasilia
            };

            //Caso exista na consulta ele roda desse jeito
            var lojaScript = Obter(obj);
            if (lojaScript != null)
            {
                // Only script, script id, change time and editor are overwritten, so the stored
                // Ativo, UserAgent and ResponsavelCadastro stay as they were.
                lojaScript.Script = obj.Script;
                lojaScript.ScriptId = obj.ScriptId;
                lojaScript.DataAlteracao = Util.DataHoraBrasilia;
                lojaScript.ResponsavelAlteracao = obj.AccountManager;

                // Both branches validate before the repository call, and the prebuilt data object
                // goes unused here.
                LojaScriptPostgreSqlValidation.Validar(lojaScript);
                _lojaScriptRepository.Adicionar(lojaScript);  
            }
            else
            {
                LojaScriptPostgreSqlValidation.Validar(data);
                _lojaScriptRepository.Adicionar(data);
            }
        }

        public LojaScriptPostgreSql Obter(LojaScriptViewModel obj)
        {
            // The probe sets only ParceiroId and MembroPaiId, with every other field left at its
            // default.
            return _lojaScriptRepository.Obter(new LojaScriptPostgreSql { ParceiroId = obj.PartnerId, MembroPaiId = obj.StoreId });
        }
    }
}
