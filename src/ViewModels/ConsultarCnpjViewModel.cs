/*
 * Holds the result of a CNPJ company lookup in a snake_case JSON shape set by Newtonsoft
 * attributes, and fills it from one of two source models. PreencherResultado copies a
 * ConsultarCnpjModel almost field for field. PreencherModel maps a CnpjPublicaViewModel instead:
 * it reshapes nested establishment, partner and activity data and sets Status to OK or ERROR.
 * IsValid then checks the Status of a given result. Every collection property set by the fill
 * methods is a deferred LINQ query over the source objects, except the main-activity list that
 * PreencherModel builds.
 */
using LordaVio.Shared.Data.Partners.Outros.ReceitaWs.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ConsultarCnpjViewModel
    {
        /// <summary>
        /// Each JSON key comes from its JsonProperty name, so renaming a C# property leaves the
        /// serialized key unchanged.
        /// </summary>
        [JsonProperty("atividade_principal")]
        public IEnumerable<AtividadePrincipalConsultarCnpjViewModel> AtividadePrincipal { get; set; }

        /// <summary>
        /// Dates such as this one, Abertura and DataSituacaoEspecial are kept as raw strings. Only
        /// UltimaAtualizacao is typed as DateTime.
        /// </summary>
        [JsonProperty("data_situacao")]
        public string DataSituacao { get; set; }

        [JsonProperty("complemento")]
        public string Complemento { get; set; }

        [JsonProperty("tipo")]
        public string Tipo { get; set; }

        [JsonProperty("nome")]
        public string Nome { get; set; }

        [JsonProperty("telefone")]
        public string Telefone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("atividades_secundarias")]
        public IEnumerable<AtividadesSecundariaConsultarCnpjViewModel> AtividadesSecundarias { get; set; }

        [JsonProperty("qsa")]
        public IEnumerable<QsaConsultarCnpjViewModel> Qsa { get; set; }

        [JsonProperty("situacao")]
        public string Situacao { get; set; }

        [JsonProperty("bairro")]
        public string Bairro { get; set; }

        [JsonProperty("logradouro")]
        public string Logradouro { get; set; }

        [JsonProperty("numero")]
        public string Numero { get; set; }

        [JsonProperty("cep")]
        public string Cep { get; set; }

        [JsonProperty("municipio")]
        public string Municipio { get; set; }

        [JsonProperty("uf")]
        public string Uf { get; set; }

        [JsonProperty("porte")]
        public string Porte { get; set; }

        [JsonProperty("abertura")]
        public string Abertura { get; set; }

        [JsonProperty("natureza_juridica")]
        public string NaturezaJuridica { get; set; }

        [JsonProperty("cnpj")]
        public string Cnpj { get; set; }

        /// <summary>
        /// Because this is a non-nullable DateTime, it stays DateTime.MinValue when neither the
        /// JSON nor a fill method supplies a value.
        /// </summary>
        [JsonProperty("ultima_atualizacao")]
        public DateTime UltimaAtualizacao { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("fantasia")]
        public string Fantasia { get; set; }

        [JsonProperty("efr")]
        public string Efr { get; set; }

        [JsonProperty("motivo_situacao")]
        public string MotivoSituacao { get; set; }

        [JsonProperty("situacao_especial")]
        public string SituacaoEspecial { get; set; }

        [JsonProperty("data_situacao_especial")]
        public string DataSituacaoEspecial { get; set; }

        /// <summary>
        /// Capital is a string, so no numeric parsing or formatting happens here.
        /// </summary>
        [JsonProperty("capital_social")]
        public string CapitalSocial { get; set; }

        /// <summary>
        /// Both fill methods set this to a new instance of a class with no members, so it
        /// serializes as an empty JSON object.
        /// </summary>
        [JsonProperty("extra")]
        public ExtraConsultarCnpjViewModel Extra { get; set; }


        [JsonProperty("billing")]
        public BillingConsultarCnpjViewModel Billing { get; set; }


        /// <summary>
        /// Copies a ConsultarCnpjModel onto this instance property by property. All target
        /// properties except Extra take the source's values, including nulls.
        /// </summary>
        public void PreencherResultado(ConsultarCnpjModel consultar)
        {
            // A null argument is replaced by an empty model, so the plain property copies below
            // read from an object instead of a null reference.
            consultar = consultar ?? new ConsultarCnpjModel();
            this.Abertura = consultar.Abertura;
            // Select is deferred: the projection runs each time the sequence is enumerated and
            // reads the source items at that moment. A null source list leaves this property null.
            this.AtividadePrincipal = consultar.AtividadePrincipal?.Select(item => new AtividadePrincipalConsultarCnpjViewModel()
            {
                Code = item.Code,
                Text = item.Text
            });
            this.AtividadesSecundarias = consultar.AtividadesSecundarias?.Select(item => new AtividadesSecundariaConsultarCnpjViewModel()
            {
                Text = item.Text,
                Code = item.Code
            });

            this.Bairro = consultar.Bairro;
            // Billing gets a new object holding copied flags, so later changes to it do not reach
            // the source's billing object.
            this.Billing = new BillingConsultarCnpjViewModel()
            {
                Database = consultar.Billing.Database,
                Free = consultar.Billing.Free
            };

            this.CapitalSocial = consultar.CapitalSocial;
            this.Cep = consultar.Cep;
            this.Cnpj = consultar.Cnpj;
            this.Complemento = consultar.Complemento;
            this.DataSituacao = consultar.DataSituacao;
            this.DataSituacaoEspecial = consultar.DataSituacaoEspecial;
            this.Efr = consultar.Efr;
            this.Email = consultar.Email;
            this.Fantasia = consultar.Fantasia;
            this.Extra = new ExtraConsultarCnpjViewModel();
            this.Logradouro = consultar.Logradouro;
            this.MotivoSituacao = consultar.MotivoSituacao;
            this.Municipio = consultar.Municipio;
            this.NaturezaJuridica = consultar.NaturezaJuridica;
            this.Nome = consultar.Nome;
            this.Numero = consultar.Numero;
            this.Porte = consultar.Porte;
            // Only the four partner fields are carried over. A null partner list leaves Qsa null.
            this.Qsa = consultar.Qsa?.Select(item => new QsaConsultarCnpjViewModel()
            {
                Nome = item.Nome,
                NomeRepLegal = item.NomeRepLegal,
                Qual = item.Qual,
                QualRepLegal = item.QualRepLegal
            });
            this.Situacao = consultar.Situacao;
            this.SituacaoEspecial = consultar.SituacaoEspecial;
            this.Status = consultar.Status;
            this.Telefone = consultar.Telefone;
            this.Tipo = consultar.Tipo;
            this.Uf = consultar.Uf;
            this.UltimaAtualizacao = consultar.UltimaAtualizacao;
        }


        /// <summary>
        /// Maps a CnpjPublicaViewModel into the lookup result shape. Fields are copied only when
        /// the source reports no error.
        /// </summary>
        public void PreencherModel(CnpjPublicaViewModel model)
        {
            // The mapping is inverted: any non-blank source Status means an error, and a blank or
            // null one means OK.
            this.Status = !string.IsNullOrWhiteSpace(model.Status) ? "ERROR" : "OK";
            // On ERROR no other property is touched, so earlier values on this instance stay in
            // place.
            if (Status.Equals("OK"))
            {
                this.Abertura = model?.Estabelecimento?.DataInicioAtividade;
                this.Bairro = model?.Estabelecimento?.Bairro;
                this.CapitalSocial = model?.CapitalSocial;
                this.Cep = model?.Estabelecimento?.Cep;
                this.Cnpj = model?.Estabelecimento?.Cnpj;
                this.Complemento = model?.Estabelecimento?.Complemento;
                this.DataSituacao = model?.Estabelecimento?.DataSituacaoCadastral;
                this.DataSituacaoEspecial = model?.Estabelecimento?.DataSituacaoEspecial;
                this.Email = model?.Estabelecimento?.Email;
                this.Fantasia = model?.Estabelecimento?.NomeFantasia;
                this.Logradouro = model?.Estabelecimento?.Logradouro;
                this.MotivoSituacao = model?.Estabelecimento?.MotivoSituacaoCadastral;
                this.Municipio = model?.Estabelecimento?.Cidade?.Nome;
                // Concatenation treats nulls as empty strings. For example, Id 123 with Descricao
                // "Abc" gives "123 - Abc", and a missing NaturezaJuridica gives " - ".
                this.NaturezaJuridica = model?.NaturezaJuridica?.Id + " - " + model?.NaturezaJuridica?.Descricao;
                this.Nome = model?.RazaoSocial;
                this.Numero = model?.Estabelecimento?.Numero;
                this.Porte = model?.Porte?.Descricao;
                this.Situacao = model?.Estabelecimento?.SituacaoCadastral;
                this.SituacaoEspecial = model?.Estabelecimento?.SituacaoEspecial;
                // Both phone pairs are always written, and null parts become empty. For example,
                // Ddd1 11, Telefone1 5555 and no second phone gives "(11)5555 / ()".
                this.Telefone = $"({model?.Estabelecimento?.Ddd1}){model?.Estabelecimento?.Telefone1} / ({model?.Estabelecimento?.Ddd2}){model?.Estabelecimento?.Telefone2}";
                this.Tipo = model?.Estabelecimento?.Tipo;
                this.Uf = model?.Estabelecimento?.Estado?.Sigla;
                this.UltimaAtualizacao = model.Estabelecimento.AtualizadoEm;
                this.Extra = new ExtraConsultarCnpjViewModel();
                // Both billing flags are fixed to true here, whatever the source says.
                this.Billing = new BillingConsultarCnpjViewModel() { Database = true, Free = true };
                // This is a deferred projection over Socios. QualRepLegal is never set on this
                // path, so it stays null.
                this.Qsa = model?.Socios?.Select(item =>
                {
                    var s = new QsaConsultarCnpjViewModel()
                    {
                        Nome = item?.Nome,
                        NomeRepLegal = item?.NomeRepresentante
                    };
                    // Unlike NaturezaJuridica, this uses a bare hyphen. Id 49 with Descricao "Abc"
                    // gives "49-Abc", and a missing qualification gives "-".
                    s.Qual = $"{item?.QualificacaoSocio?.Id}-{item?.QualificacaoSocio?.Descricao}";
                    return s;
                });
                // The list always has exactly one entry, even when the source has no main
                // activity. In that case Code and Text are null. The capacity of 0 is only the
                // initial size; the initializer still adds the item.
                this.AtividadePrincipal = new List<AtividadePrincipalConsultarCnpjViewModel>(0)
                {
                    new AtividadePrincipalConsultarCnpjViewModel()
                    {
                        Code = model?.Estabelecimento?.AtividadePrincipal?.Id,
                        Text = model?.Estabelecimento?.AtividadePrincipal?.Descricao
                    }
                };

                // This is a deferred projection over the secondary activities. A null source
                // collection leaves the property null.
                this.AtividadesSecundarias = model?.Estabelecimento?.AtividadesSecundarias?.Select(item => new AtividadesSecundariaConsultarCnpjViewModel()
                {
                    Text = item.Descricao,
                    Code = item.Id
                });
            }
        }

        /// <summary>
        /// Checks the Status of the argument, not of this instance. A null or whitespace status, or
        /// "error" in any letter case, means invalid. So "ERROR" from PreencherModel fails, while
        /// "OK" passes.
        /// </summary>
        public bool IsValid(ConsultarCnpjViewModel resultado)
        {
            if (string.IsNullOrWhiteSpace(resultado.Status) || resultado.Status.Equals("error", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

    }
    /// <summary>
    /// Main and secondary activities share the same text/code JSON shape but are separate types.
    /// </summary>
    public class AtividadePrincipalConsultarCnpjViewModel
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class AtividadesSecundariaConsultarCnpjViewModel
    {
        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    /// <summary>
    /// The four members map to partner name, qualification, and the legal representative's name and
    /// qualification keys.
    /// </summary>
    public class QsaConsultarCnpjViewModel
    {
        [JsonProperty("nome")]
        public string Nome { get; set; }

        [JsonProperty("qual")]
        public string Qual { get; set; }

        [JsonProperty("qual_rep_legal")]
        public string QualRepLegal { get; set; }

        [JsonProperty("nome_rep_legal")]
        public string NomeRepLegal { get; set; }
    }

    /// <summary>
    /// Has no members and always serializes as an empty object.
    /// </summary>
    public class ExtraConsultarCnpjViewModel
    {
    }

    /// <summary>
    /// Two flags serialized as free and database. PreencherModel sets both to true.
    /// </summary>
    public class BillingConsultarCnpjViewModel
    {
        [JsonProperty("free")]
        public bool Free { get; set; }

        [JsonProperty("database")]
        public bool Database { get; set; }
    }
}
