/*
 * Synchronizes the "my apps" records of every store from its existing settings. It first loads all
 * rule rows page by page. Then, for each row, it builds one MeusAplicativosPostgreSql and upserts
 * it once per app type whose source configuration exists: customization, the redeem quiz,
 * referral, points in the catalog, and points plus money. Each record's Ativo flag copies the flag
 * of its source. A failure for one store is caught, so the remaining stores are still processed.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Outros
{
    public class MeusAplicativosWorkerService : IOutrosWorkerService
    {
        private readonly IRegrasService _regrasService;
        private readonly ILojaQuizService _lojaQuizService;
        private readonly ILojaIndicacaoService _lojaIndicacaoService;
        private readonly IMeusAplicativosService _meusAplicativosService;
        public MeusAplicativosWorkerService(IRegrasService regrasService,
            IMeusAplicativosService meusAplicativosService,
            ILojaQuizService lojaQuizService,
            ILojaIndicacaoService lojaIndicacaoService)
        {
            _regrasService = regrasService;
            _meusAplicativosService = meusAplicativosService;
            _lojaQuizService = lojaQuizService;
            _lojaIndicacaoService = lojaIndicacaoService;
        }

        /// <summary>
        /// This is the key this worker reports through IOutrosWorkerService.
        /// </summary>
        public string Tipo => "meus-aplicativos";

        public void Executar(string responsavelCadastro)
        {
            var lstRegras = new List<RegrasPostgreSql>(0);
            long startRow = 0;

            // Offset advances by Limit until a page comes back empty. With 2500 rules, the offsets
            // read are 0, 1000 and 2000, then 3000, which returns nothing and ends the loop. Every
            // row is held in lstRegras before any record is written.
            while (true)
            {
                var regraViewModel = new RegraViewModel
                {
                    Fields = "",
                    Offset = startRow,
                    Limit = 1000
                };
                var listarRegra = _regrasService.Listar(regraViewModel);
                if (!listarRegra.Any())
                    break;

                lstRegras.AddRange(listarRegra);
                startRow += regraViewModel.Limit;
            }

            foreach (var item in lstRegras)
            {
                try
                {
                    // One object is reused for every app type of the store. Only Id, Ativo and
                    // Tipo change between upserts, while the store, the responsible user and the
                    // change time stay the same.
                    var meusAplicativos = new MeusAplicativosPostgreSql
                    {
                        MembroPaiId = item.MembroPaiId,
                        ResponsavelCadastro = responsavelCadastro,
                        ResponsavelAlteracao = responsavelCadastro,
                        DataAlteracao = Util.DataHoraBrasilia
                    };



                    // Customization needs both Regras and Customizacao to be present, and it is
                    // the one upsert made without assigning a new Id first.
                    if (Util.IsNotNull(item.Regras) && Util.IsNotNull(item.Regras.Customizacao))
                    {
                        meusAplicativos.Ativo = item.Regras.Customizacao.Ativo;
                        meusAplicativos.Tipo = SettingsEnum.App.PersonalizarApp;
                        _meusAplicativosService.AdicionarOuAtualizarSimples(meusAplicativos);
                    }

                    var response = _lojaQuizService.Obter(new LojaQuizViewModel
                    {
                        StoreId = item.MembroPaiId,
                        Type = (int)SettingsEnum.TipoQuiz.Resgatar
                    });

                    if (Util.IsNotNull(response))
                    {
                        // Each later upsert assigns a new Guid first, so the reused object does
                        // not carry the previous call's Id into the next record.
                        meusAplicativos.Id = Guid.NewGuid();
                        meusAplicativos.Ativo = response.Ativo;
                        meusAplicativos.Tipo = SettingsEnum.App.Eleve360Resgatar;
                        _meusAplicativosService.AdicionarOuAtualizarSimples(meusAplicativos);
                    }

                    var lojaIndicacao = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel() { StoreId = item.MembroPaiId });

                    if (Util.IsNotNull(lojaIndicacao))
                    {
                        meusAplicativos.Id = Guid.NewGuid();
                        meusAplicativos.Ativo = lojaIndicacao.Ativo;
                        meusAplicativos.Tipo = SettingsEnum.App.AdicionarCartaoFidelidade;
                        _meusAplicativosService.AdicionarOuAtualizarSimples(meusAplicativos);
                    }

                    // Null-conditional access yields null when Regras is missing, which skips this
                    // block instead of throwing.
                    var regrasPontosNoCatalogoFidelidadePostgreSql = item?.Regras?.PontosNoCatalogo;

                    if (Util.IsNotNull(regrasPontosNoCatalogoFidelidadePostgreSql))
                    {
                        meusAplicativos.Id = Guid.NewGuid();
                        meusAplicativos.Ativo = regrasPontosNoCatalogoFidelidadePostgreSql.Ativo;
                        meusAplicativos.Tipo = SettingsEnum.App.Resgatar;
                        _meusAplicativosService.AdicionarOuAtualizarSimples(meusAplicativos);
                    }

                    var regrasPontosMaisDinheiroFidelidadePostgreSql = item?.Regras?.PontosMaisDinheiro;

                    if (Util.IsNotNull(regrasPontosMaisDinheiroFidelidadePostgreSql))
                    {
                        meusAplicativos.Id = Guid.NewGuid();
                        meusAplicativos.Ativo = regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo;
                        meusAplicativos.Tipo = SettingsEnum.App.ResgatarComSaldoEmConta;
                        _meusAplicativosService.AdicionarOuAtualizarSimples(meusAplicativos);
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
