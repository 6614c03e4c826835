/*
 * Describes a member's link to a partner group and the settings held for it. These cover partner
 * credentials and domain, catalog options, point-generation status and sales figures such as
 * TicketMedio and TotalCliente. No JSON attributes are set, so each property serializes under its
 * C# name.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class MembroGrupo : BaseSqlServer
    {
        public string LojaId { get; set; }
        public Guid GrupoParceiroId { get; set; }
        public string ApiKeyParceiro { get; set; }
        public string Dominio { get; set; }
        public string SubdominioParceiro { get; set; }
        public bool Producao { get; set; }
        public bool Experiencia { get; set; }
        /// <summary>
        /// DataInicioVenda is nullable, so a group member may have no sales start date.
        /// </summary>
        public DateTime? DataInicioVenda { get; set; }
        public bool CadastrarCatalogo { get; set; }
        public string ProdutoACadastrar { get; set; }
        public string XmlProduto { get; set; }
        /// <summary>
        /// Percentual is a whole-number int, unlike the decimal money fields below.
        /// </summary>
        public int Percentual { get; set; }
        public string StatusGerarPontos { get; set; }
        public string SituacaoGerarPontos { get; set; }
        public bool Completo { get; set; }
        public bool Vendas { get; set; }
        public bool Clientes { get; set; }
        public long TotalCliente { get; set; }
        public decimal TicketMedio { get; set; }
        public decimal ValorProdutoMaisVendido { get; set; }
        public decimal ValorProdutoMenosVendido { get; set; }
        public decimal MediaOuValorACalcularPontos { get; set; }
        public bool CadastrarCuponsDescontoCatalogo { get; set; }
        public bool CadastrarCuponsReaisCatalogo { get; set; }
        public Guid MembroId { get; set; }
        public string Nome { get; set; }
    }
}
