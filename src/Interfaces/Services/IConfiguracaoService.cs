using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IConfiguracaoService
    {
        Configuracao ObterPorMembroPaiId(Guid membroPaiId);
        void Atualizar(Configuracao obj);
        void Adicionar(Configuracao obj);
        /// <summary>
        /// Both overloads named ListarConfiguracoesParaImportacao take tipo; this one also takes
        /// grupoParceiroId and returns a list.
        /// </summary>
        IList<ConfiguracoesParaImportacao> ListarConfiguracoesParaImportacao(Guid grupoParceiroId, int tipo);
        IList<ConfiguracoesParaImportacao> ListarConfiguracoesParaImportacaoPor(int tipo);

        /// <summary>
        /// Modelo do VALUE KeyValuePair<0,0>
        /// onde a propriedade KEY é o grupo pai
        /// e o VALUE é a quantidade de membros que participam do grupo de configuração
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        IQueryable<KeyValuePair<Guid, long>> ListarConfiguracoesParaImportacao(int tipo);
    }
}
