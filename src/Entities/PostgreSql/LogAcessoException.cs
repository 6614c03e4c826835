/*
 * Holds one exception log entry: the class, method, line, platform, message and project where it
 * arose. It also stores the identifiers of the client and partner group involved. PreencherCampos
 * fills the inherited identity, timestamp and active columns, so it should be called before the
 * entry is saved.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class LogException : BasePostgreSql
    {
        public string Class { get; set; }
        public string Metodo { get; set; }
        public string Linha { get; set; }
        public string Referencia { get; set; }
        public string Plataforma { get; set; }
        public Guid MembroPaiId { get; set; }
        public string ChaveDeSeguranca { get; set; }
        public string ClienteId { get; set; }
        public string Dominio { get; set; }
        public string RazaoSocial { get; set; }
        public string Tipo { get; set; }
        public string Mensagem { get; set; }
        public string Projeto { get; set; }
        public string ResponsavelCadastro { get; set; }
        public Guid GrupoParceiroId { get; set; }

        /// <summary>
        /// Each call creates a fresh Guid, so calling it twice gives the same entry a new Id.
        /// DataCadastro comes from Util.DataHoraBrasilia.
        /// </summary>
        public void PreencherCampos()
        {
            Id = Guid.NewGuid();
            DataCadastro = Util.DataHoraBrasilia;
            Ativo = true;
        } 
    }
}
