// Stand-in for the models of the public CNPJ API (no server here): a company's registration in that API's layout.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Models
{
    public class CnpjPublicaViewModel
    {
        public string Status { get; set; }
        public string RazaoSocial { get; set; }
        public string CapitalSocial { get; set; }
        public DescricaoCnpjPublicaViewModel NaturezaJuridica { get; set; }
        public DescricaoCnpjPublicaViewModel Porte { get; set; }
        public IEnumerable<SocioCnpjPublicaViewModel> Socios { get; set; }
        public EstabelecimentoCnpjPublicaViewModel Estabelecimento { get; set; }
    }

    public class DescricaoCnpjPublicaViewModel
    {
        public string Id { get; set; }
        public string Descricao { get; set; }
    }

    public class SocioCnpjPublicaViewModel
    {
        public string Nome { get; set; }
        public string NomeRepresentante { get; set; }
        public DescricaoCnpjPublicaViewModel QualificacaoSocio { get; set; }
    }

    public class EstabelecimentoCnpjPublicaViewModel
    {
        public string Cnpj { get; set; }
        public string Tipo { get; set; }
        public string NomeFantasia { get; set; }
        public string SituacaoCadastral { get; set; }
        public string DataSituacaoCadastral { get; set; }
        public string MotivoSituacaoCadastral { get; set; }
        public string SituacaoEspecial { get; set; }
        public string DataSituacaoEspecial { get; set; }
        public string DataInicioAtividade { get; set; }
        public DescricaoCnpjPublicaViewModel AtividadePrincipal { get; set; }
        public IEnumerable<DescricaoCnpjPublicaViewModel> AtividadesSecundarias { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public CidadeCnpjPublicaViewModel Cidade { get; set; }
        public EstadoCnpjPublicaViewModel Estado { get; set; }
        public string Ddd1 { get; set; }
        public string Telefone1 { get; set; }
        public string Ddd2 { get; set; }
        public string Telefone2 { get; set; }
        public string Email { get; set; }
        public DateTime AtualizadoEm { get; set; }
    }

    public class CidadeCnpjPublicaViewModel
    {
        public string Nome { get; set; }
    }

    public class EstadoCnpjPublicaViewModel
    {
        public string Sigla { get; set; }
    }
}
