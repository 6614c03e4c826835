/*
 * Stores and lists MeusAplicativos entries through the injected repository. Adicionar checks the
 * required values inline, then inserts the object. The listing methods return all entries or those
 * of one parent member, optionally filtered by an integer type, and one variant is asynchronous.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Services
{
    public class MeusAplicativosService : IMeusAplicativosService
    {
        private readonly IMeusAplicativosRepository _meusAplicativosRepository;

        public MeusAplicativosService(IMeusAplicativosRepository meusAplicativosRepository)
        {
            _meusAplicativosRepository = meusAplicativosRepository;
        }

        public void Adicionar(MeusAplicativos obj)
        {
            // An empty MembroPaiId is always rejected. ResponsavelCadastro is required only when
            // Tipo is App.Inicial, so an entry of any other type with a blank responsible still
            // passes.
            if (obj.MembroPaiId == default(Guid) || (obj.Tipo == SettingsEnum.App.Inicial && string.IsNullOrWhiteSpace(obj.ResponsavelCadastro)))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Pai Id, Tipo e Responsável cadastro"));

            _meusAplicativosRepository.Adicionar(obj);
        }

        public IList<MeusAplicativos> Listar()
        {
            return _meusAplicativosRepository.Listar().ToList();
        }

        public IList<MeusAplicativos> ListarMembroPaiId(Guid membroPaiId)
        {
            return _meusAplicativosRepository.ListarMembroPaiId(membroPaiId).ToList();
        }

        public async Task<IEnumerable<MeusAplicativos>> ListarMembroPaiIdAsync(Guid membroPaiId)
        {
            // Unlike the synchronous overload, the awaited sequence is returned as is and is not
            // copied into a list.
            return await _meusAplicativosRepository.ListarMembroPaiIdAsync(membroPaiId);
        }

        public IList<MeusAplicativos> ListarMembroPaiId(Guid membroPaiId, int tipo)
        {
            return _meusAplicativosRepository.ListarMembroPaiId(membroPaiId, tipo).ToList();
        }
    }
}
