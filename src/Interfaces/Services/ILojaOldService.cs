/*
 * Declares store account operations on Loja, LojaRequest and Autenticacao. It covers listing and
 * lookup by document, user, FCM token or Guid, account and responsible-person updates,
 * registration that returns the new Guid, logins, password recovery and access validation.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILojaOldService
    {
        IEnumerable<Loja> ListarGiraLeadOld();

        void CadastrarLojasLIRecomendadoParaFidelidade();

        IEnumerable<Loja> Listar();

        string ObterLojaId(string token);

        IEnumerable<Loja> ListarPorCpfCnpj(string cpfCnpj);

        void AtualizarUsuario(LojaRequest lojaRequest);

        void AtualizarSenha(LojaRequest lojaRequest);

        void AtualizarDadosDaLoja(LojaRequest lojaRequest);

        void AtualizarDadosDoResponsavel(LojaRequest obj);

        Guid Adicionar(LojaRequest obj);

        void AtualizarTotalCliente(Loja obj);

        /// <summary>
        /// Three entry points return Autenticacao: by user and password, by user alone, and by Guid
        /// in LoginPorId. The two that take an aplicativo int default it to 1.
        /// </summary>
        Autenticacao Login(string usuario, string senha, int aplicativo = 1);

        Autenticacao Login(string usuario);

        Loja ObterPorUsuario(string usuario);

        Loja ObterPorFcmToken(string fcmToken);

        Loja ObterPorId(Guid id);

        Autenticacao LoginPorId(Guid id, int aplicativo = 1);

        void RecuperarSenha(string usuario);

        /// <summary>
        /// Returns void, and the storeId flag defaults to false.
        /// </summary>
        void ValidarAcesso(string id, bool storeId = false);

        Loja ObterAgendorPorId(Guid id);

        void AtualizarIdAgendor(string idAgendor, Guid lojaId);

        void Atualizar(Guid membroPaiId, string responsavelAlteracao, bool ativo);
    }
}
