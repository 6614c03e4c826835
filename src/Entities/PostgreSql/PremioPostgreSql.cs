/*
 * Models a store's catalog award in the premio table: points cost, coupon settings, SEO tags in
 * two languages and a product grid. The grid is persisted as a JSON string in Grade, which JSON
 * ignores, and exposed as GradeResultado. PreencherGrade serializes it before saving, and
 * PreencherResultado parses it after loading. The required-value setters throw with a
 * Settings.CampoObrigatorioNaoInformado message naming the field. PreencherAtivo, PreencherNome
 * and PreencherImagem normalize catalog data, and NormalizarDados runs all three plus Id
 * generation in one call.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("premio", Schema = "public")]
    public class PremioPostgreSql : BasePostgreSql
    {
        public PremioPostgreSql()
        {
            // Starting with an empty list means a new award serializes Grid as an empty array
            // instead of null.
            this.GradeResultado = new List<GradePremioPostgreSql>(0);
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("NameUsa")]
        public string NomeUsa { get; set; }
        [JsonProperty("Highlighted")]
        public bool EmDestaque { get; set; }
        [JsonProperty("Point")]
        public decimal Pontos { get; set; }
        [JsonProperty("CategoryAwardId")]
        public Guid PremioCategoriaId { get; set; }
        [JsonProperty("Coupon")]
        public bool Cupom { get; set; }
        [JsonProperty("ProductCode")]
        public string CodigoProduto { get; set; }
        [JsonProperty("Gift")]
        public bool Presente { get; set; }        
        [JsonProperty("Sku")]
        public string Sku { get; set; }        
        [JsonProperty("ValueCoupon")]
        public decimal ValorCupom { get; set; }        
        [JsonProperty("Percent")]
        public bool Percentual { get; set; }        
        [JsonProperty("OtherType")]
        public string OutroTipo { get; set; }        
        [JsonProperty("Image")]
        public string Imagem { get; set; }
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("DescriptionUsa")]
        public string DescricaoUsa { get; set; }
        [JsonProperty("ExternalProduct")]
        public bool ProdutoExterno { get; set; }        
        [JsonProperty("MetaTag")]
        public string MetaTag { get; set; }        
        [JsonProperty("MetaTagUsa")]
        public string MetaTagUsa { get; set; }        
        [JsonProperty("TitleTag")]
        public string TituloTag { get; set; }        
        [JsonProperty("TitleTagUsa")]
        public string TituloTagUsa { get; set; }
        [JsonProperty("Visible")]
        public bool Visivel { get; set; }        
        [JsonProperty("DescriptionTag")]
        public string DescricaoTag { get; set; }        
        [JsonProperty("DescriptionTagUsa")]
        public string DescricaoTagUsa { get; set; }        
        [JsonProperty("UpdatingManually")]
        public bool AtualizandoManualmente { get; set; }        
        [JsonProperty("Level")]
        public int? Nivel { get; set; }        
        /// <summary>
        /// Raw grid JSON as stored in the column. API payloads never carry it; they get the parsed
        /// grid under Grid.
        /// </summary>
        [JsonIgnore]
        public string Grade { get; set; }
        [JsonProperty("Grid")]
        public IEnumerable<GradePremioPostgreSql> GradeResultado { get; set; }

        /// <summary>
        /// Serializes obj's grid into this.Grade. A null grid is first replaced on obj with an
        /// empty list, so Grade becomes "[]" and not "null".
        /// </summary>
        public void PreencherGrade(PremioPostgreSql obj)
        {
            if (obj == null)
                throw new Exception("Informe o prêmio que deseja cadastrar.");

            if (obj.GradeResultado == null)
                obj.GradeResultado = new List<GradePremioPostgreSql>(0);

            this.Grade = JsonConvert.SerializeObject(obj.GradeResultado);
        }

        /// <summary>
        /// Reads obj.Grade and, when it is blank, first writes "[]" back onto obj. It then parses
        /// the text as a list of grid rows into this.GradeResultado. A null obj returns without
        /// changing anything.
        /// </summary>
        public void PreencherResultado(PremioPostgreSql obj)
        {
            if (obj == null)
                return;

            if (string.IsNullOrWhiteSpace(obj.Grade))
                obj.Grade = JsonConvert.SerializeObject(new List<GradePremioPostgreSql>(0));

            this.GradeResultado = JsonConvert.DeserializeObject<IList<GradePremioPostgreSql>>(obj.Grade);
        }

        /// <summary>
        /// Guid.Empty is rejected before assignment, so on failure Id keeps its previous value. The
        /// next two setters follow the same rule for the store and category ids.
        /// </summary>
        public void PreencherListarPorId(Guid id)
        {
            if (id == default(Guid))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Id"));

            this.Id = id;
        }

        public void PreencherListarPorMembroPaiId(Guid membroPaiId)
        {
            if (membroPaiId == default(Guid))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Id da loja"));

            this.MembroPaiId = membroPaiId;
        }

        public void PreencherPremioCategoriaId(Guid premioCategoriaId)
        {
            if (premioCategoriaId == default(Guid))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Categoria"));

            this.PremioCategoriaId = premioCategoriaId;
        }

        /// <summary>
        /// Whitespace-only values count as missing, just like null or empty, here and in
        /// PreencherSku.
        /// </summary>
        public void PreencherCodigo(string codigo)
        {
            if (string.IsNullOrWhiteSpace(codigo))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Código"));

            this.CodigoProduto = codigo;
        }

        public void PreencherSku(string sku)
        {
            if (string.IsNullOrWhiteSpace(sku))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Sku"));

            this.Sku = sku;
        }

        /// <summary>
        /// Only ever sets Ativo to false. When the name passes, the current value stands. The tests
        /// are substring matches on the upper-cased name, so null, anything containing NONE or NOME
        /// (for example "Nome teste" becomes "NOME TESTE"), or Pontos of 0 or less deactivates the
        /// award. Nome == null is checked first, so ToUpper is never called on null.
        /// </summary>
        public void PreencherAtivo(PremioPostgreSql obj)
        {           
            if (obj.Nome == null || obj.Nome.ToUpper().Contains("SEM NOME")
                || obj.Nome.ToUpper().Contains("NONE")
                || obj.Nome.ToUpper().Contains("NOME")
                || obj.Pontos <= 0)
            {
                this.Ativo = false;
            }
        }

        /// <summary>
        /// Sets Settings.SemImagem only when obj has no image. Otherwise this.Imagem is left as is,
        /// not copied from obj.
        /// </summary>
        public void PreencherImagem(PremioPostgreSql obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Imagem))
            {
                this.Imagem = Settings.SemImagem;
            }
        }

        /// <summary>
        /// Lower-cases each non-blank name, so "Caneca Azul" is stored as "caneca azul". A blank
        /// source name leaves the matching property on this untouched.
        /// </summary>
        public void PreencherNome(PremioPostgreSql obj)
        {
            if(!string.IsNullOrWhiteSpace(obj.Nome))
            {
                this.Nome = obj.Nome.ToLower();
            }

            if(!string.IsNullOrWhiteSpace(obj.NomeUsa))
            {
                this.NomeUsa = obj.NomeUsa.ToLower();
            }
        }

        /// <summary>
        /// Unlike PreencherListarPorMembroPaiId, an empty Guid is ignored silently and the current
        /// MembroPaiId is kept.
        /// </summary>
        public void PreencherMembroPaiId(Guid membroPaiId)
        {
            if (membroPaiId != default(Guid))
                this.MembroPaiId = membroPaiId;
        }

        /// <summary>
        /// Reads premio but writes Ativo, Nome, NomeUsa and Imagem to this, while a missing Id is
        /// generated on premio itself. Calling it on the same instance, as in x.NormalizarDados(x),
        /// keeps every change in one object. The steps repeat PreencherAtivo, PreencherNome and
        /// PreencherImagem, so a change to those rules must be made in both places.
        /// </summary>
        public void NormalizarDados(PremioPostgreSql premio)
        {
            if (premio.Id == default(Guid))
                premio.Id = Guid.NewGuid();

            if (premio.Nome == null || premio.Nome.ToUpper().Contains("SEM NOME")
                || premio.Nome.ToUpper().Contains("NONE")
                || premio.Nome.ToUpper().Contains("NOME") 
                || premio.Pontos <= 0)
            {
                this.Ativo = false;
            }

            if (!string.IsNullOrWhiteSpace(premio.Nome))
            {
                this.Nome = premio.Nome.ToLower();
            }

            if (!string.IsNullOrWhiteSpace(premio.NomeUsa))
            {
                this.NomeUsa = premio.NomeUsa.ToLower();
            }

            if (string.IsNullOrWhiteSpace(premio.Imagem))
            {
                this.Imagem = Settings.SemImagem;
            }
        }
    }

    /// <summary>
    /// One row of an award's grid, serialized inside Grade. Variavel starts as an empty list, so a
    /// row built in code serializes Variable as [] and not null.
    /// </summary>
    public class GradePremioPostgreSql
    {
        public GradePremioPostgreSql()
        {
            this.Variavel = new List<VariavelGradePremioPostgreSql>(0);
        }

        [JsonProperty("Type")]
        public string Tipo { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Value")]
        public string Valor { get; set; }
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("Active")]
        public bool Ativo { get; set; }
        [JsonProperty("Variable")]
        public IEnumerable<VariavelGradePremioPostgreSql> Variavel { get; set; }
    }

    public class VariavelGradePremioPostgreSql
    {
        [JsonProperty("Type")]
        public string Tipo { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Value")]
        public string Valor { get; set; }        
        [JsonProperty("Active")]
        public bool Ativo { get; set; }
    }
}
