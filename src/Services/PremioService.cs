/*
 * Serves prize records from two repositories: reads of Premio go to the Sql repository, and reads
 * and writes of PremioPostgreSql go to the PostgreSql repository. MigrarSqlParaPostgre links them
 * by reading the full Sql list once and adding a converted PremioPostgreSql for each prize that
 * has a name. Nothing is shared between the two paths beyond the repository references held by the
 * instance, and the conversion runs one record at a time in the order the Sql repository returns
 * them.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class PremioService : IPremioService
    {
        /// <summary>
        /// Both repository interfaces are named IPremioRepository, so each field spells out its
        /// full namespace to keep the Sql and PostgreSql stores apart.
        /// </summary>
        private LordaVio.Shared.Domain.Interfaces.Repositories.Sql.IPremioRepository _premioSqlRepository;
        private LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.IPremioRepository _premioRepository;

        public PremioService(LordaVio.Shared.Domain.Interfaces.Repositories.Sql.IPremioRepository premioSqlRepository, LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.IPremioRepository premioRepository)
        {
            _premioSqlRepository = premioSqlRepository;
            _premioRepository = premioRepository;
        }

        public IList<Premio> ListarPorId(Guid membroPaiId)
        {
            return _premioSqlRepository.Listar(membroPaiId).ToList();
        }

        /// <summary>
        /// Only obj.Id is used for the lookup; the other properties of the argument are ignored.
        /// </summary>
        public Premio ObterId(Premio obj)
        {
            return _premioSqlRepository.Obter(obj.Id);
        }

        /// <summary>
        /// Unlike the Premio overload, the whole object is handed to the PostgreSql repository,
        /// which decides which properties it matches on.
        /// </summary>
        public PremioPostgreSql ObterId(PremioPostgreSql obj)
        {
            return _premioRepository.ObterId(obj);
        }

        public PremioPostgreSql Obter(PremioPostgreSql obj)
        {
            return _premioRepository.ObterAtivoPor(obj);
        }

        public void Adicionar(PremioPostgreSql obj)
        {
            _premioRepository.Adicionar(obj);
        }

        /// <summary>
        /// Each added record keeps the Sql Id, so the Sql and PostgreSql copies of a prize share
        /// the same key.
        /// </summary>
        public void MigrarSqlParaPostgre()
        {
            var premios = _premioSqlRepository.Listar();

            foreach (var premio in premios)
            {
                // Prizes with a null, empty or whitespace name are skipped, which also means the
                // blank-name branch of the Visivel expression below is never reached.
                if (string.IsNullOrWhiteSpace(premio.Nome)) continue;

                // Imagem joins UrlImagem and Imagem with plain string concatenation, so "img/" and
                // "p1.png" give "img/p1.png", and a null part adds nothing; Visivel is false when
                // the name contains "resgate no checkout" (case-sensitive) and true otherwise.
                _premioRepository.Adicionar(new PremioPostgreSql
                {
                    Ativo = premio.Ativo,
                    CodigoProduto = premio.CodigoProduto,
                    Cupom = premio.Cupom,
                    DataAlteracao = premio.DataAlteracao,
                    DataCadastro = premio.DataCadastro,
                    Descricao = premio.Descricao,
                    EmDestaque = premio.EmDestaque,
                    Id = premio.Id,
                    Imagem = premio.UrlImagem + premio.Imagem,
                    MembroPaiId = premio.MembroPaiId,
                    Nome = premio.Nome,
                    OutroTipo = premio.OutroTipo,
                    Percentual = premio.Percentual,
                    Pontos = premio.Pontos,
                    PremioCategoriaId = premio.PremioCategoriaId,
                    ResponsavelCadastro = premio.ResponsavelCadastro,
                    ResponsavelAlteracao = premio.ResponsavelAlteracao,
                    Sku = premio.Sku,
                    ValorCupom = premio.ValorCupom,
                    Visivel = string.IsNullOrWhiteSpace(premio.Nome) ? false : premio.Nome.Contains("resgate no checkout") ? false : true,
                });

                // Writes each migrated prize name to the console as progress output.
                Console.WriteLine(premio.Nome);
            }
        }
    }
}
