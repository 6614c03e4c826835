/*
 * Maps the public.lojarecuperarsenha table and builds or reads its reset token. PreencherToken
 * serializes a RecuperarSenhaTokenViewModel holding MembroPaiId and a date one day past
 * Util.DataHoraBrasilia, encrypts it and Base64-encodes it. PreencherMembroPaiIdPorToken undoes
 * those steps in reverse order to recover MembroPaiId. Both methods read from the instance passed
 * in and write to this one.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    #region LojaRecuperarSenha

    [Table("lojarecuperarsenha", Schema = "public")]
    public class LojaRecuperarSenhaPostgreSql : BasePostgreSql
    {
        public LojaRecuperarSenhaPostgreSql()
        {
            Ativo = true;
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Token")]
        public string Token { get; set; }

        [JsonProperty("ExternalCode")]
        public string CodigoExterno { get; set; }

        public void PreencherMembroPaiIdPorToken(LojaRecuperarSenhaPostgreSql obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Token))
            {
                throw new Exception("Token inválido.");
            }

            var json = JsonConvert.DeserializeObject<RecuperarSenhaTokenViewModel>(Util.DecryptOne(obj.Token.Base64ToString()));

            // The JSON literal "null" deserializes to null, which is rejected as an invalid token.
            if (json == null)
            {
                throw new Exception("Token inválido.");
            }

            this.MembroPaiId = json.MembroPaiId;
        }

        public void PreencherToken(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql)
        {
            // A default MembroPaiId is rejected with a message localized by the passed instance's
            // Language.
            if (lojaRecuperarSenhaPostgreSql.MembroPaiId == default)
            {
                throw new Exception(RManagerLang.InformeLojaId(lojaRecuperarSenhaPostgreSql.Language));
            }

            var token = new RecuperarSenhaTokenViewModel
            {
                Data = Util.DataHoraBrasilia.AddDays(1),
                MembroPaiId = lojaRecuperarSenhaPostgreSql.MembroPaiId,
            };

            // The steps run JSON, then EncryptOne, then Base64; PreencherMembroPaiIdPorToken must
            // undo them as Base64, then DecryptOne, then JSON.
            this.Token = JsonConvert.SerializeObject(token)
                      .EncryptOne()
                      .ToBase64();
        }
    }

    #endregion LojaRecuperarSenha
}
