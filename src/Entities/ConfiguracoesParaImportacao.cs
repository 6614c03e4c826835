/*
 * Property bag that extends ConfiguracoesParaPontuarPorCompra with credentials, owner and partner
 * ids, domain and date settings, product-import switches, sale-scoring values, company data and
 * white-label styling, all as auto-properties with no behaviour of their own.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class ConfiguracoesParaImportacao : ConfiguracoesParaPontuarPorCompra
    {

        /// <summary>
        /// ClienteId is a string while the owner and partner ids below are Guid, so code matching
        /// them has to parse or format between the two forms.
        /// </summary>
        public string ClienteId { get; set; }//id da tabela Cliente
        public string ChaveDeSeguranca { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }

        //novos campos
        public Guid GrupoParceiroId { get; set; }
        public Guid MembroPaiId { get; set; }
        public string Subdominio { get; set; }
        public string Dominio { get; set; }
        public bool Producao { get; set; }
        /// <summary>
        /// Only these two dates are nullable; DataCadastro further down is a plain DateTime and
        /// reads as DateTime.MinValue when never set.
        /// </summary>
        public DateTime? DataInicioVenda { get; set; }
        public DateTime? DataCadastroOuAlteracao { get; set; }


        //campos para importar produtos
        public bool CadastrarCatalogo { get; set; }
        public string ProdutoACadastrar { get; set; }

        //campos usados na venda
        public decimal Percentual { get; set; }
        public string StatusGerarPontos { get; set; }
        public string SituacaoGerarPontos { get; set; }
        public bool Vendas { get; set; }
        public bool Clientes { get; set; }
        public long TotalCliente { get; set; }
        public long TotalClienteAtuais { get; set; }


        public string RazaoSocial { get; set; }
        public string Responsavel { get; set; }
        public string Cnpj { get; set; }
        public DateTime DataCadastro { get; set; }
        public long TempoDeCadastro { get; set; }

        //form white Label
        public string Logo { get; set; }
        public string WhatsContato { get; set; }
        public string EmailContato { get; set; }
        public string Regulamento { get; set; }
        public string Background { get; set; }
        public string Color { get; set; }
        public string BackgroundBotaoPontos { get; set; }
        public string ColorBotaoPontos { get; set; }

        public string NomePontos { get; set; }
        public string NomeBotaoPontos { get; set; }

        /// <summary>
        /// The point amounts are decimal here but int in Configuracao. Copying from Configuracao is
        /// therefore implicit, while copying back needs an explicit cast that truncates, e.g. 7.8m
        /// becomes 7.
        /// </summary>
        public decimal PontosPorCadastro { get; set; }
        public decimal PontosPorIndicacao { get; set; }
        public decimal PontosPorAniversario { get; set; }
        public decimal PontosPorAniversarioDeCadastro { get; set; }
        public decimal PontosParaIndicado { get; set; }
        public string Posicao { get; set; }
        public string Banner { get; set; }
        public string IconeBotaoPlugin { get; set; }
        public string DescricaoBotaoPlugin { get; set; }
        public bool EnviarEmailDaMarca { get; set; }
        public String XmlProduto { get; set; }
        public int TempoClienteInativo { get; set; }

    }
}
