/*
 * Builds import configurations and handles create, read and update of a configuration, all through
 * one injected repository. Both import listings convert the repository result by a JSON round
 * trip, keep only items whose Producao flag is set, and rebuild each one through Map, which fills
 * in default images, turns a bare Dominio into a URL and strips spaces from some text fields. Map
 * clears the four credential fields, so each caller sets them again after mapping. Adicionar
 * checks the entity before inserting it, and Atualizar copies chosen fields onto the stored
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using LordaVio.Shared.Domain.Validations;

namespace LordaVio.Shared.Domain.Services
{

    public class ConfiguracaoService : IConfiguracaoService
    {
        /// <summary>
        /// The only dependency; it is set once by the constructor, and every method reads or writes
        /// through it.
        /// </summary>
        private readonly IConfiguracaoRepository _configuracaoRepository;

        public ConfiguracaoService(
            IConfiguracaoRepository configuracaoRepository)
        {
            _configuracaoRepository = configuracaoRepository;
        }

        public IList<ConfiguracoesParaImportacao> ListarConfiguracoesParaImportacao(Guid grupoParceiroId, int tipo)
        {
            // Serializing the repository result and reading it back as the service's own list type
            // matches properties by name. Any property without a matching name keeps its default
            // value.
            var objs = JsonConvert
                        .DeserializeObject<IList<ConfiguracoesParaImportacao>>(JsonConvert
                        .SerializeObject(_configuracaoRepository.ListarConfiguracoesParaImportacao(grupoParceiroId, tipo)));

            var retorno = new List<ConfiguracoesParaImportacao>();

            // Items that fail while mapping are written to the console and skipped, so one bad row
            // does not stop the rest of the list.
            foreach (var item in objs.Where(x => x.Producao))
            {
                try
                {
                    // By default Usuario takes ChaveDeSeguranca and Senha takes ClienteId, while
                    // ClienteId and ChaveDeSeguranca keep their own values.
                    var usuario = item.ChaveDeSeguranca;
                    var senha = item.ClienteId;

                    var clienteId = item.ClienteId;
                    var chaveDeSeguranca = item.ChaveDeSeguranca;

                    // For this one partner group, each field holds two values joined by a colon.
                    // For example, ClienteId "abc:xyz" gives clienteId "abc" and chaveDeSeguranca
                    // "xyz". With no colon, the whole value goes to both. With more than one
                    // colon, as in "a:b:c", only the first two parts are used.
                    if (grupoParceiroId == Settings.GrupoParceiroJetNeoId)
                    {
                        clienteId = !string.IsNullOrWhiteSpace(item.ClienteId) && item.ClienteId.Split(':').Length > 1 ? item.ClienteId.Split(':')[0] : item.ClienteId;
                        chaveDeSeguranca = !string.IsNullOrWhiteSpace(item.ClienteId) && item.ClienteId.Split(':').Length > 1 ? item.ClienteId.Split(':')[1] : item.ClienteId;

                        usuario = !string.IsNullOrWhiteSpace(item.ChaveDeSeguranca) && item.ChaveDeSeguranca.Split(':').Length > 1 ? item.ChaveDeSeguranca.Split(':')[0] : item.ChaveDeSeguranca;
                        senha = !string.IsNullOrWhiteSpace(item.ChaveDeSeguranca) && item.ChaveDeSeguranca.Split(':').Length > 1 ? item.ChaveDeSeguranca.Split(':')[1] : item.ChaveDeSeguranca;
                    }

                    // Map returns the credentials as null, so they must be set from the values
                    // worked out above.
                    var novoItem = Map(item);
                    novoItem.Usuario = usuario;
                    novoItem.Senha = senha;
                    novoItem.ChaveDeSeguranca = chaveDeSeguranca;
                    novoItem.ClienteId = clienteId;

                    retorno.Add(novoItem);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            return retorno.ToList();
        }

        public IList<ConfiguracoesParaImportacao> ListarConfiguracoesParaImportacaoPor(int tipo)
        {
            var objs = JsonConvert
                        .DeserializeObject<IList<ConfiguracoesParaImportacao>>(JsonConvert
                        .SerializeObject(_configuracaoRepository.ListarConfiguracoesParaImportacaoPor(tipo)));

            var retorno = new List<ConfiguracoesParaImportacao>();

            foreach (var item in objs.Where(x => x.Producao))
            {
                try
                {
                    // Same mapping as the grouped listing, but with no colon splitting. Usuario
                    // and Senha come straight from ChaveDeSeguranca and ClienteId.
                    var novoItem = Map(item);
                    novoItem.Usuario = item.ChaveDeSeguranca;
                    novoItem.Senha = item.ClienteId;
                    novoItem.ChaveDeSeguranca = item.ChaveDeSeguranca;
                    novoItem.ClienteId = item.ClienteId;

                    retorno.Add(novoItem);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            return retorno.ToList();
        }

        /// <summary>
        /// Passes the repository's query straight through with no Producao filter or mapping.
        /// Filtering or running the query is left to the caller.
        /// </summary>
        public IQueryable<KeyValuePair<Guid, long>> ListarConfiguracoesParaImportacao(int tipo) =>
                       _configuracaoRepository.ListarConfiguracoesParaImportacao(tipo);

        /// <summary>
        /// Builds a fresh copy and does not change the input. Empty Logo, Banner and
        /// IconeBotaoPlugin get placeholder values from Settings, and IconeBotaoPlugin shares the
        /// banner placeholder.
        /// </summary>
        private ConfiguracoesParaImportacao Map(ConfiguracoesParaImportacao item)
        {
            // A null Dominio throws here. The try block in each listing catches it and drops that
            // item.
            var novoItem = new ConfiguracoesParaImportacao
            {
                Logo = string.IsNullOrWhiteSpace(item.Logo) ? Settings.SemLogo : item.Logo,
                MembroPaiId = item.MembroPaiId,
                Background = item.Background,
                BackgroundBotaoPontos = item.BackgroundBotaoPontos,
                CadastrarCatalogo = item.CadastrarCatalogo,
                Banner = string.IsNullOrWhiteSpace(item.Banner) ? Settings.SemBannerProgramaFidelidade : item.Banner,
                IconeBotaoPlugin = string.IsNullOrWhiteSpace(item.IconeBotaoPlugin) ? Settings.SemBannerProgramaFidelidade : item.IconeBotaoPlugin,
                DataCadastroOuAlteracao = item.DataCadastroOuAlteracao,
                ChaveDeSeguranca = null,
                ClienteId = null,
                Senha = null,
                Usuario = null,
                Clientes = item.Clientes,
                Cnpj = item.Cnpj,
                Color = item.Color,
                ColorBotaoPontos = item.ColorBotaoPontos,
                DataCadastro = item.DataCadastro,
                DataInicioVenda = item.DataInicioVenda,
                DescricaoBotaoPlugin = item.DescricaoBotaoPlugin,
                Dominio = (item.Dominio.Contains("http")
                                        || item.Dominio.Contains("https")
                                        || item.Dominio.Contains("http://")
                                        || item.Dominio.Contains("https://")
                                        ) ? item.Dominio : Settings.UrlSiteQuery(item.Dominio),
                EnviarEmailDaMarca = item.EnviarEmailDaMarca,
                EmailContato = item.EmailContato,
                GrupoParceiroId = item.GrupoParceiroId,
                NomeBotaoPontos = item.NomeBotaoPontos,
                NomePontos = item.NomePontos,
                Percentual = item.Percentual,
                PontosParaIndicado = item.PontosParaIndicado,
                PontosPorAniversario = item.PontosPorAniversario,
                PontosPorAniversarioDeCadastro = item.PontosPorAniversarioDeCadastro,
                PontosPorCadastro = item.PontosPorCadastro,
                Posicao = item.Posicao,
                DinheiroPonto = item.DinheiroPonto,
                ValorPontoComDobro = item.ValorPontoComDobro,
                ValorRealComDobro = item.ValorRealComDobro,
                DinheiroPontoComDobro = item.DinheiroPontoComDobro,
                ValorPonto = item.ValorPonto,
                ValorPontoAcimaComDobro = item.ValorPontoAcimaComDobro,
                ValorReal = item.ValorReal,
                ValorRealAcimaComDobro = item.ValorRealAcimaComDobro,
                TempoClienteInativo = item.TempoClienteInativo,
                XmlProduto = item.XmlProduto,
                Producao = item.Producao,
                ProdutoACadastrar = !string.IsNullOrWhiteSpace(item.ProdutoACadastrar) ? item.ProdutoACadastrar.Replace(" ", "").Replace("\n", "").Trim().TrimEnd().TrimStart() : item.ProdutoACadastrar,
                RazaoSocial = item.RazaoSocial,
                Regulamento = item.Regulamento,
                Responsavel = item.Responsavel,
                SituacaoGerarPontos = item.SituacaoGerarPontos,
                Subdominio = item.Subdominio,
                StatusGerarPontos = !string.IsNullOrWhiteSpace(item.StatusGerarPontos) ? item.StatusGerarPontos.Trim().TrimEnd().TrimStart().Replace(" ", "") : item.StatusGerarPontos,
                PontosPorIndicacao = item.PontosPorIndicacao,
                TempoDeCadastro = item.TempoDeCadastro,
                TotalCliente = item.TotalCliente,
                TotalClienteAtuais = item.TotalClienteAtuais,
                Vendas = item.Vendas,
                WhatsContato = item.WhatsContato
            };
            // A Dominio that contains "http" anywhere is kept as it is; any other value goes
            // through Settings.UrlSiteQuery. ProdutoACadastrar loses every space and newline, so "
            // 12, 34\n" becomes "12,34". StatusGerarPontos is trimmed and its spaces are removed.
            return novoItem;
        }

        /// <summary>
        /// Returns whatever the repository finds for the key, with no extra handling when nothing
        /// is found.
        /// </summary>
        public Configuracao ObterPorMembroPaiId(Guid membroPaiId)
            => _configuracaoRepository.ObterPorMembroPaiId(membroPaiId);

        public void Adicionar(Configuracao obj)
        {
            // If ConfiguracaoValidation rejects the entity, a plain Exception is thrown that names
            // Membro Pai Id and Responsável as required, and nothing is stored.
            if (!ConfiguracaoValidation.Validar(obj))
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Membro Pai Id e Responsável cadastro"));
            }
            _configuracaoRepository.Adicionar(obj);
        }

        public void Atualizar(Configuracao obj)
        {
            // The stored record is found by the incoming MembroPaiId. Only the fields assigned
            // below change, and every other column keeps its saved value.
            var loja = _configuracaoRepository.ObterPorMembroPaiId(obj.MembroPaiId);
            if (loja == null)
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }
            loja.SubTitulo = obj.SubTitulo;
            loja.Email = obj.Email;
            loja.TempoClienteInativo = obj.TempoClienteInativo;
            loja.Background = obj.Background;
            loja.BackgroundClient = obj.BackgroundClient;
            loja.Color = obj.Color;

            loja.CodigoValidacao = obj.CodigoValidacao;
            // The change time comes from Util.DataHoraBrasilia, not from the incoming object.
            loja.DataAlteracao = Util.DataHoraBrasilia;
            loja.MinhaLoja = obj.MinhaLoja;
            loja.ResponsavelAlteracao = obj.ResponsavelAlteracao;
            loja.PoliticaPrivacidade = obj.PoliticaPrivacidade;
            // This writes back the same key that was used for the lookup, so the record's owner
            // does not change.
            loja.MembroPaiId = obj.MembroPaiId;
            // The loaded record, not the incoming object, is what gets saved, so only the chosen
            // fields are written.
            _configuracaoRepository.Atualizar(loja);
        }

    }
}
