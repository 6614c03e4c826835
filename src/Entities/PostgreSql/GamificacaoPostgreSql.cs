/*
 * Stores one gamification action by a customer document for a store, mapped to public.gamificacao.
 * It is filled from a GamificacaoViewModel in separate steps. PreencherPontos looks up the points
 * for the action type in the store's rules. PreencherImagem uploads a profile photo to the CDN and
 * keeps its HTTPS address. PreencherChave hashes type, store, document and the type-specific value
 * into Chave. For profile photos the key includes Imagem, so it reflects the CDN address only if
 * PreencherImagem ran first.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("gamificacao", Schema = "public")]
    public class GamificacaoPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("PartnerGroupId")]
        public Guid? GrupoParceiroId { get; set; }

        /// <summary>
        /// Nullable because PreencherPontos sets null when no matching rule exists.
        /// </summary>
        [JsonProperty("Points")]
        public decimal? Pontos { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

        [JsonProperty("Testimonial")]
        public string Depoimento { get; set; }

        [JsonProperty("Image")]
        public string Imagem { get; set; }

        [JsonProperty("Type")]
        public TipoGamificacao Tipo { get; set; }

        [JsonProperty("Punctuated")]
        public bool? Pontuado { get; set; }

        [JsonProperty("Approved")]
        public bool Aprovado { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        /// <summary>
        /// Excluded from JSON by JsonIgnore, so it is filled only in memory.
        /// </summary>
        [JsonIgnore]
        public string NomeCliente { get; set; }

        /// <summary>
        /// Rewrites obj.Documento in place through Util.ToReplaceCpfCnpj, then writes the hash to
        /// this instance's Chave, not obj's. The dictionary starts with type (the enum name),
        /// storeId and document.
        /// </summary>
        public void PreencherChave(GamificacaoPostgreSql obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var objChave = new Dictionary<string, string>(0);
            objChave.Add("type", obj.Tipo.ToString());
            objChave.Add("storeId", obj.MembroPaiId.ToString());
            objChave.Add("document", obj.Documento);

            // Each type matches at most one of these branches, so "value" is added once at most
            // and Add cannot throw for a duplicate key. Other types hash without a value, which
            // gives one key per type, store and document.
            if (obj.Tipo == TipoGamificacao.CupomDesconto)
            {
                objChave.Add("value", obj.Cupom);
            }

            if (obj.Tipo == TipoGamificacao.Depoimento)
            {
                objChave.Add("value", obj.Depoimento);
            }

            if (obj.Tipo == TipoGamificacao.FotoPerfil)
            {
                objChave.Add("value", obj.Imagem);
            }

            // Serializes the pairs to JSON and hashes them with Util.GetMd5Hash.
            Chave = Util.GetMd5Hash(JsonConvert.SerializeObject(objChave));
        }

        /// <summary>
        /// Maps the view model's action type to a scoring rule type and copies that rule's Pontos.
        /// FirstOrDefault with ?. leaves Pontos null when the store has no such rule.
        /// </summary>
        public void PreencherPontos(GamificacaoViewModel obj, RegrasPostgreSql regrasPostgreSql)
        {
            switch (obj.Type)
            {
                case TipoGamificacao.FotoPerfil:
                    Pontos = regrasPostgreSql.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == TipoPontucacao.FotoPerfilAtualizarPerfil)?.Pontos;
                    break;

                case TipoGamificacao.Depoimento:
                    Pontos = regrasPostgreSql.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == TipoPontucacao.DepoimentoPublicarDepoimento)?.Pontos;
                    break;

                // A shared coupon is scored with the CompartilharFacebook rule.
                case TipoGamificacao.CompartilhamentoCupom:
                    Pontos = regrasPostgreSql.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == TipoPontucacao.CompartilharFacebook)?.Pontos;
                    break;

                case TipoGamificacao.CupomDesconto:
                    Pontos = regrasPostgreSql.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == TipoPontucacao.CupomDesconto)?.Pontos;
                    break;

                // Other types leave Pontos unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only on profile photos and returns at once for any other type.
        /// </summary>
        public void PreencherImagem(GamificacaoViewModel obj, Packages.Common.Cdns.Services.CdnsClient cdnsClient)
        {
            if (obj.Type != TipoGamificacao.FotoPerfil) return;
            try
            {
                // The object name is a fresh Guid without dashes, 32 lowercase hex characters,
                // under the store's gamification/image path. The content and extension come from
                // the view model.
                var result = cdnsClient.Post(new CdnsModels
                {
                    Name = Guid.NewGuid().ToString().Replace("-", "")?.ToLower(),
                    Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "gamification/image"),
                    Extension = obj.Extension,
                    Content = obj.Image
                });

                // Stores the HTTPS address that the CDN client returns.
                Imagem = result.Https;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
