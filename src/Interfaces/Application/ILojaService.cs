/*
 * Contract for stores held as LojaPostgreSql. It covers access validation, login by credentials,
 * by user or by Guid, and creation from a LojaRequest, including several platform-specific
 * variants. It also covers updates to password, user, data, responsible person, activity and
 * customer totals, as well as lookups by user, token, id or CPF/CNPJ, paged and period listings,
 * migration, a configuration summary and a daily report.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaService
    {
        /// <summary>
        /// Here storeId is a bool that defaults to false, not an identifier. The other
        /// ValidarAcesso overload takes a LojaPostgreSql instead.
        /// </summary>
        void ValidarAcesso(string token, bool storeId = false);
        void AdicionarOld(LojaPostgreSql loja);
        /// <summary>
        /// This overload adds an ativo flag. The other ListarPorCpfCnpj overload takes only the
        /// cpfCnpj string.
        /// </summary>
        IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj, bool ativo);
        void AtualizarSenhaPorInterno(LojaRequest lojaRequest);
        void AtualizarPrimeiroAcesso(LojaRequest obj);
        IEnumerable<LojaPostgreSql> ListarPorPeriodo(LojaFiltro obj);
        IEnumerable<LojaPostgreSql> ListarLojasPorAtendente(string email);
        IList<KeyValuePair<Guid, string>> Lojas();
        /// <summary>
        /// AdicionarLojaTray returns a string, while the Dooca, Nuvem and BwCenter variants return
        /// a Guid.
        /// </summary>
        string AdicionarLojaTray(LojaRequest lojaRequest);
        Guid AdicionarLojaDooca(LojaRequest lojaRequest);
        Guid AdicionarLojaNuvem(LojaRequest lojaRequest);
        Guid AdicionarLojaBwCenter(LojaRequest lojaRequest);
        string ObterLojaId(string token);
        void AtualizarAtivo(LojaDetalheViewModel obj);
        IEnumerable<LojaPostgreSql> ListarPorCpfCnpj(string cpfCnpj);
        void AtualizarUsuario(LojaRequest lojaRequest);
        void AtualizarSenhaPorToken(RecuperarSenhaViewModel recuperar);
        void AtualizarSenha(LojaRequest lojaRequest);
        void AtualizarDadosDaLoja(LojaRequest lojaRequest);
        void AtualizarDadosDoResponsavel(LojaRequest obj);
        Guid Adicionar(LojaRequest obj);
        void AtualizarTotalCliente(LojaPostgreSql obj);
        /// <summary>
        /// aplicativo defaults to 1 and id defaults to null, so Login(usuario, senha) is a valid
        /// call. The single-argument overload takes only usuario.
        /// </summary>
        Autenticacao Login(string usuario, string senha, int aplicativo = 1, string id = null);
        Autenticacao Login(string usuario);
        LojaPostgreSql ObterPorUsuario(string usuario);
        LojaPostgreSql ObterPorFcmToken(string fcmToken);
        LojaPostgreSql ObterPorId(LojaViewModel viewModel);
        LojaPostgreSql ObterPorId(Guid id);
        /// <summary>
        /// aplicativo defaults to 1 here as well, matching the credential Login overload.
        /// </summary>
        Autenticacao LoginPorId(Guid id, int aplicativo = 1);
        void RecuperarSenha(string usuario);
        void ValidarAcesso(string token, LojaPostgreSql lojaPostgreSql);
        void MigrarCliente();
        Resultado ListarPor(LojaFiltro lojaFiltro);
        ConfiguracaoResumoViewModel ObterResumoConfiguracoes(Guid storeId);
        /// <summary>
        /// Takes only a DateTime, so the report is chosen by date alone, without any store filter.
        /// </summary>
        LojaReportDiarioGestaoLojasViewModel ReportDiarioGestaoLojas(DateTime data);
    }
}
