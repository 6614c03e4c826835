/*
 * Maps a referral sent by a store member to public.membroindicacao and builds the hashes that
 * identify it. PreencherChave sets Chave and an initial ChavePontuacao from the type, store,
 * document, contacts and coupon. PreencherChavePontuacao then replaces ChavePontuacao with a hash
 * that also includes PedidoId, so its result only survives if it runs after PreencherChave.
 * PreencherEnviarComunicado uses the store's settings to decide whether a message is still pending
 * for the referral's channel.
 */
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("membroindicacao", Schema = "public")]
    public class MembroIndicacaoPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Cellphone")]
        public string Celular { get; set; }

        [JsonProperty("Facebook")]
        public string Facebook { get; set; }

        [JsonProperty("Message")]
        public string Mensagem { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("KeyScore")]
        public string ChavePontuacao { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

        [JsonProperty("Punctuated")]
        public bool Pontuado { get; set; }

        [JsonProperty("CommunicationSent")]
        public bool ComunicadoEnviado { get; set; }

        [JsonProperty("OrderId"), JsonIgnore]
        public string PedidoId { get; set; }

        public void PreencherChave(MembroIndicacaoPostgreSql obj)
        {
            // When obj is null, obj?.Language passes null to the message lookup.
            if (obj == null) throw new Exception(RManagerLang.InformeParaIndicacao(obj?.Language));

            Dictionary<string, string> dicionarioChave = new Dictionary<string, string>(0);
            // Only the type goes through ToLowerCase for this key.
            dicionarioChave.Add("type", obj.Tipo.ToLowerCase());
            dicionarioChave.Add("storeId", obj.MembroPaiId.ToString());
            dicionarioChave.Add("document", obj.Documento);
            dicionarioChave.Add("email", obj.Email);
            dicionarioChave.Add("cellphone", obj.Celular);
            dicionarioChave.Add("givenIndication", obj.Cupom);

            // Util.GetMd5Hash runs on the serialized dictionary, so the hash changes if any value,
            // key name or key order changes. Referrals with the same type, store, document, email,
            // cellphone and coupon get the same Chave. Both fields receive the same hash here.
            Chave = Util.GetMd5Hash(JsonConvert.SerializeObject(dicionarioChave));
            ChavePontuacao = Util.GetMd5Hash(JsonConvert.SerializeObject(dicionarioChave));
        }

        public void PreencherEnviarComunicado(MembroIndicacaoPostgreSql obj, LojaIndicacaoPostgreSql lojaIndicacaoPostgreSql)
        {
            if (obj == null) throw new Exception(RManagerLang.InformeParaIndicacao(obj?.Language));

            // ComunicadoEnviado false marks a message still to send. For email and sms it is false
            // when the store's Resultado enables that channel and true when it is disabled.
            // Whatsapp and facebook are always marked true, and any other type leaves the field
            // unchanged. Type matching is exact and case-sensitive.
            if (obj.Tipo == "email" && lojaIndicacaoPostgreSql.Resultado.EnviarEmail)
                ComunicadoEnviado = false;
            else if (obj.Tipo == "email" && lojaIndicacaoPostgreSql.Resultado.EnviarEmail == false)
                ComunicadoEnviado = true;

            if (obj.Tipo == "sms" && lojaIndicacaoPostgreSql.Resultado.EnviarSms)
                ComunicadoEnviado = false;
            else if (obj.Tipo == "sms" && lojaIndicacaoPostgreSql.Resultado.EnviarSms == false)
                ComunicadoEnviado = true;

            if (obj.Tipo == "whatsapp" || obj.Tipo == "facebook")
                ComunicadoEnviado = true;
        }

        public void PreencherChavePontuacao(MembroIndicacaoPostgreSql obj)
        {
            if (obj == null) throw new Exception(RManagerLang.InformeParaIndicacao(obj?.Language));

            Dictionary<string, string> dicionarioChavePontuacao = new Dictionary<string, string>(0);
            // Here Tipo is used as given, not lower-cased as in PreencherChave, and orderId is
            // added, so the hash differs from the one PreencherChave writes.
            dicionarioChavePontuacao.Add("type", obj.Tipo);
            dicionarioChavePontuacao.Add("storeId", obj.MembroPaiId.ToString());
            dicionarioChavePontuacao.Add("document", obj.Documento);
            dicionarioChavePontuacao.Add("email", obj.Email);
            dicionarioChavePontuacao.Add("cellphone", obj.Celular);
            dicionarioChavePontuacao.Add("orderId", obj.PedidoId);
            dicionarioChavePontuacao.Add("givenIndication", obj.Cupom);

            ChavePontuacao = Util.GetMd5Hash(JsonConvert.SerializeObject(dicionarioChavePontuacao));
        }
    }
}
