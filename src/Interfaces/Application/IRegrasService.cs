/*
 * Declares the rules service. Twelve void update or add operations each take a RegraViewModel,
 * while Obter and Listar return one or many RegrasPostgreSql for the same input type.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IRegrasService
    {
        void AtualizarPaginaExtra(RegraViewModel obj);
        void AtualizarMenu(RegraViewModel obj);
        void AtualizarPlano(RegraViewModel obj);
        void AtualizarPontosNoCatalogo(RegraViewModel obj);
        void AtualizarContatos(RegraViewModel obj);
        void AtualizarMetodoDePagamento(RegraViewModel obj);
        /// <summary>
        /// This is the only void writer among them not named Atualizar.
        /// </summary>
        void AdicionarConfiguracaoBase(RegraViewModel obj);
        void AtualizarGame(RegraViewModel obj);
        void AtualizarNiveis(RegraViewModel obj);
        void AtualizarPontosMaisDinheiro(RegraViewModel obj);
        void AtualizarCustomizar(RegraViewModel obj);
        void AtualizarCampanha(RegraViewModel obj);
        RegrasPostgreSql Obter(RegraViewModel obj);
        IEnumerable<RegrasPostgreSql> Listar(RegraViewModel obj);
    }
}
