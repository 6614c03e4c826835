/*
 * Logs a coupon issued for an award in premiocupomlog, including whether its email was sent and
 * whether it was used. ConverterViewParaEntidade copies a PremioCupomLogViewModel field by field,
 * including the audit fields inherited from BasePostgreSql, so the entity can be persisted
 * straight from an API payload.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("premiocupomlog", Schema = "public")]
    public class PremioCupomLogPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("PartnerGroupId")]
        public Guid? GrupoParceiroId { get; set; }
        [JsonProperty("EmailSent")]
        public bool EmailEnviado { get; set; }
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("ValueCoupon")]
        public decimal ValorCupom { get; set; }
        [JsonProperty("Code")]
        public string Codigo { get; set; }
        [JsonProperty("Document")]
        public string Documento { get; set; }
        [JsonProperty("AwardId")]
        public Guid? PremioId { get; set; }
        [JsonProperty("Type")]
        public int Tipo { get; set; }
        [JsonProperty("DescriptionType")]
        public string TipoDescricao { get; set; }
        [JsonProperty("Used")]
        public bool Usado { get; set; }
        [JsonProperty("PartnerCouponId")]
        public string CupomNoParceiroId { get; set; }

        /// <summary>
        /// Copies every value unconditionally, so view model defaults (empty Guid, false, null)
        /// overwrite what this instance held. A null viewModel throws NullReferenceException on the
        /// first assignment.
        /// </summary>
        public void ConverterViewParaEntidade(PremioCupomLogViewModel viewModel)
        {
            this.MembroPaiId = viewModel.StoreId;
            this.GrupoParceiroId = viewModel.PartnerGroupId;
            this.EmailEnviado = viewModel.EmailSent;
            this.Nome = viewModel.Name;
            this.Descricao = viewModel.Description;
            this.ValorCupom = viewModel.ValueCoupon;
            this.Codigo = viewModel.Code;
            // Only the document goes through a transform (ToReplaceCpfCnpj) before storage; all
            // other strings are copied as given.
            this.Documento = viewModel.Document.ToReplaceCpfCnpj();
            this.PremioId = viewModel.AwardId;
            this.Tipo = viewModel.Type;
            // Id and the audit dates and responsibles also come from the view model. Nothing here
            // generates an Id or timestamp, so the caller must supply them for a new record.
            this.Id = viewModel.Id;
            this.TipoDescricao = viewModel.DescriptionType;
            this.ResponsavelCadastro = viewModel.AccountManager;
            this.DataCadastro = viewModel.DateRegister;
            this.Ativo = viewModel.Active;
            this.ResponsavelAlteracao = viewModel.ResponsibleForChange;
            this.DataAlteracao = viewModel.DataChange;
            this.Usado = viewModel.Used;
            this.CupomNoParceiroId = viewModel.PartnerCouponId;
        }
    }
}
