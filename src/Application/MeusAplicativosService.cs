/*
 * Manages partner app records stored through a PostgreSQL repository. Each write method first
 * looks up an existing record with Obter, then hands either that record or the caller's object to
 * the same repository Adicionar call. The write methods differ in which fields they copy onto a
 * found record and in whether they update it at all. Migrar copies every record listed by the
 * other IMeusAplicativosService into the repository, one at a time.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Helpers;
namespace LordaVio.Shared.Domain.Application
{
    public class MeusAplicativosService : BaseService, IMeusAplicativosService
    {
        private readonly IMeusAplicativosRepository _meusAplicativosRepository;
        /// <summary>
        /// Source of the records read by Migrar. It returns the MeusAplicativos entity type from
        /// the SqlServer entity namespace, not the PostgreSQL one.
        /// </summary>
        private readonly Interfaces.Services.IMeusAplicativosService _meusAplicativosService;
        public MeusAplicativosService(
            IMeusAplicativosRepository meusAplicativosRepository,
            Interfaces.Services.IMeusAplicativosService meusAplicativosService
        )
        {
            _meusAplicativosRepository = meusAplicativosRepository;
            _meusAplicativosService = meusAplicativosService;
        }
        public void AdicionarOld(MeusAplicativosPostgreSql obj)
        {
            _meusAplicativosRepository.AdicionarOld(obj);
        }
        public void Adicionar(MeusAplicativosPostgreSql obj)
        {
            MeusAplicativosValidation.Validar(obj);
            // The lookup uses the incoming object as its criteria. On a match, only the active
            // flag and the two partner HTML fields are copied over, and the caller's
            // ResponsavelCadastro is recorded as the editor. Every other field of the stored
            // record stays as it was.
            MeusAplicativosPostgreSql oAplicativo = Obter(obj);
            if (oAplicativo != null)
            {
                oAplicativo.Ativo = obj.Ativo;
                oAplicativo.CodigoHtmlParceiro = obj.CodigoHtmlParceiro;
                oAplicativo.CodigoHtmlParceiroExtra = obj.CodigoHtmlParceiroExtra;
                oAplicativo.ResponsavelAlteracao = obj.ResponsavelCadastro;
                oAplicativo.DataAlteracao = Util.DataHoraBrasilia;
            }
            if (oAplicativo == null)
            { 
                oAplicativo = obj;
            }

            _meusAplicativosRepository.Adicionar(oAplicativo);
        }
        public void AdicionarAppExtra(MeusAplicativosPostgreSql obj)
        {
            // Insert only: when a matching record exists, nothing is written and the stored record
            // is left unchanged.
            if (Obter(obj) == null)
            {
                _meusAplicativosRepository.Adicionar(obj);
            }
        }
        public void AdicionarOuAtualizarSimples(MeusAplicativosPostgreSql obj)
        {
            // Unlike Adicionar, no validation runs here. Only Ativo and the caller's
            // ResponsavelAlteracao are copied onto a found record.
            MeusAplicativosPostgreSql oAplicativo = Obter(obj);
            if (oAplicativo == null)
            {
                _meusAplicativosRepository.Adicionar(obj);
                return;
            }

            oAplicativo.Ativo = obj.Ativo;
            oAplicativo.ResponsavelAlteracao = obj.ResponsavelAlteracao;
            oAplicativo.DataAlteracao = Util.DataHoraBrasilia;
            _meusAplicativosRepository.Adicionar(oAplicativo);
        }
        public bool AppAtivo(MeusAplicativosPostgreSql obj)
        {
            MeusAplicativosPostgreSql oAplicativo = Obter(obj);
            // A missing record counts as inactive.
            return oAplicativo != null && oAplicativo.Ativo;
        }
        public IEnumerable<MeusAplicativosPostgreSql> Listar(MeusAplicativosPostgreSql obj)
        {
           return  _meusAplicativosRepository.Listar(obj);
        }
        public MeusAplicativosPostgreSql Obter(MeusAplicativosPostgreSql obj)
        {
            return _meusAplicativosRepository.Obter(obj);
        }
        public void Migrar()
        {
            IList<MeusAplicativos> listaSqlServer = _meusAplicativosService.Listar();
            int i = 0;
            foreach (var item in listaSqlServer)
            {
                try
                {
                    // Id is carried over from the source item rather than left for the repository
                    // to assign.
                    _meusAplicativosRepository.Adicionar(new MeusAplicativosPostgreSql()
                    {
                        Id = item.Id,
                        CodigoHtmlParceiro = item.CodigoHtmlParceiro,
                        Ativo = item.Ativo,
                        CodigoHtmlParceiroExtra = item.CodigoHtmlParceiroExtra,
                        DataAlteracao = item.DataAlteracao,
                        DataCadastro = item.DataCadastro,
                        ResponsavelAlteracao = item.ResponsavelAlteracao,
                        MembroPaiId = item.MembroPaiId,
                        Tipo = item.Tipo,
                        ResponsavelCadastro = item.ResponsavelCadastro
                    });
                    // The counter rises only after a successful Adicionar. If the second of three
                    // items fails, the output is "1 <id>", then the error message, then "2 <id>".
                    i++;
                    Console.WriteLine(i + " " + item.Id);
                }
                catch (Exception ex)
                {
                    // A failing item is logged and skipped, so one bad record does not stop the
                    // rest of the migration.
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
