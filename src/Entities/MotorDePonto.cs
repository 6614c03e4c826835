/*
 * Models one points ledger entry for a member of a store: English JSON names are mapped onto the
 * Portuguese properties, and the Preencher methods fill this instance from another instance passed
 * as obj. The listing fillers reject a missing document, registrar or negative enum, and the other
 * fillers supply default texts and point amounts. Each PreencherChave method normalizes the
 * document, collects identifying fields in a string dictionary, and stores the serialized JSON as
 * Base64 in Chave. The same identifying data always yields the same key. For purchases,
 * PreencherChaveCompra first works out points from Configuracao on obj. It then parses
 * DetalheVenda with the model of the partner in Parceiro, adds that order's client and sale ids to
 * the key, and appends a localized order summary to DescricaoLonga.
 */
using Newtonsoft.Json;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Magento.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities
{
    /// <summary>
    /// Ativo, Language and ResponsavelCadastro are not declared here and come from BaseSqlServer;
    /// the fillers below read and write them like the local properties.
    /// </summary>
    public class MotorDePonto : BaseSqlServer
    {
        #region Properties

        [JsonProperty("PointMotorId")]
        public Guid MotorDePontoId { get; set; }

        /// <summary>
        /// Serialized as StoreId, and copied into every key as "storeId", so the same document
        /// under two stores gives two different keys.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("AwardId")]
        public Guid? PremioId { get; set; }

        /// <summary>
        /// For purchases this comes from the Configuracao rules, and for sign-up and birthday it
        /// falls back to ValorReais when not positive; in every case it is a decimal, so fractional
        /// points are possible unless a method floors them.
        /// </summary>
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        /// <summary>
        /// Input amount in reais; purchase point calculations divide it by the configured real
        /// amounts and never change it.
        /// </summary>
        [JsonProperty("RealValue")]
        public decimal ValorReais { get; set; }

        /// <summary>
        /// Base64 text of a JSON object built by the PreencherChave methods; the LordaVio partner
        /// case sets it to null instead.
        /// </summary>
        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("Status")]
        public SettingsEnum.StatusPontuacao Status { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }

        [JsonProperty("Partner")]
        public SettingsEnum.Parceiros Parceiro { get; set; }

        /// <summary>
        /// Defaults to Real here and again in the constructor; PreencherListarTipoMoeda rejects
        /// only negative values, so an undefined positive enum value is accepted.
        /// </summary>
        [JsonProperty("CurrencyType")]
        public SettingsEnum.TipoMoeda TipoMoeda { get; set; } = SettingsEnum.TipoMoeda.Real;

        [JsonProperty("ShopForSale")]
        public SettingsEnum.LocalVenda LocalVenda { get; set; }

        [JsonProperty("ShortDescription")]
        public string DescricaoCurta { get; set; }

        [JsonProperty("LongDescription")]
        public string DescricaoLonga { get; set; }

        /// <summary>
        /// Raw JSON of the partner order; PreencherChaveCompra deserializes it into a different
        /// model per partner, so its shape must match the Parceiro value. A null string makes
        /// JsonConvert throw ArgumentNullException.
        /// </summary>
        [JsonProperty("DetailSale")]
        public string DetalheVenda { get; set; }

        /// <summary>
        /// Read with .Value by PreencherDescricaoLongaAniversario, which throws on null;
        /// PreencherChaveAniversario replaces null or MinValue with the current Brasília time
        /// first.
        /// </summary>
        [JsonProperty("Birthday")]
        public DateTime? DataAniversario { get; set; }

        /// <summary>
        /// These three flags start true both from their initializers and from the constructor.
        /// </summary>
        [JsonProperty("Approved")]
        public bool Aprovado { get; set; } = true;

        [JsonProperty("ValidMember")]
        public bool ValidarMembro { get; set; } = true;

        [JsonProperty("WithReturn")]
        public bool ComRetorno { get; set; } = true;

        [JsonProperty("PointsName")]
        public string NomePontos { get; set; }

        /// <summary>
        /// Besides coupon keys, PreencherChaveDepoimento and PreencherChaveFoto put this value into
        /// the key as "id" and into the description.
        /// </summary>
        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

        [JsonProperty("GivenIndication")]
        public string DadoIndicacao { get; set; }

        /// <summary>
        /// PreencherChavePesquisa calls ToString on it without a null check, so a null value throws
        /// NullReferenceException there.
        /// </summary>
        [JsonProperty("AnswerId")]
        public string RespostaId { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty in Newtonsoft.Json, so Total is neither
        /// written nor read from JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("Total")]
        public string Total { get; set; }

        /// <summary>
        /// Purchase rules; PreencherPontosPorCompra dereferences it without a null check, so a
        /// purchase with no settings throws NullReferenceException.
        /// </summary>
        [JsonProperty("Setings")]
        public ConfiguracoesParaPontuarPorCompra Configuracao { get; set; }

        /// <summary>
        /// Properties without JsonProperty keep their C# names in JSON, for example "Nome" and
        /// "PremiosJaDisponiveis".
        /// </summary>
        public string Nome { get; set; }

        public bool Cupons { get; set; }

        public int PremiosJaDisponiveis { get; set; }

        public int Premios { get; set; }

        public string Logo { get; set; }

        [JsonProperty("AwardPoints")]
        public decimal PontosPremio { get; set; }

        [JsonProperty("AwardName")]
        public string NomePremio { get; set; }

        [JsonProperty("Code")]
        public string CodigoCupom { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Sets the inherited Ativo and Language (pt-br), and repeats the defaults of the
        /// initializers so a parameterless instance starts approved, member-validated and with
        /// return.
        /// </summary>
        public MotorDePonto()
        {
            TipoMoeda = SettingsEnum.TipoMoeda.Real;
            Ativo = true;
            Aprovado = true;
            ValidarMembro = true;
            ComRetorno = true;
            Language = "pt-br";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Validates, then stores the document normalized by Util.ToReplaceCpfCnpj; whitespace-only
        /// input is rejected with the required-field message.
        /// </summary>
        public void PreencherListarPorDocumento(MotorDePonto obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Documento"));
            }

            Documento = Util.ToReplaceCpfCnpj(obj.Documento);
        }

        /// <summary>
        /// Copies the registrar from obj only when it is non-blank, otherwise throws with the
        /// required-field message.
        /// </summary>
        public void PreencherListarResponsavel(MotorDePonto obj)
        {
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Responsável cadastro"));
            }

            ResponsavelCadastro = obj.ResponsavelCadastro;
        }

        /// <summary>
        /// The check compares the enum with zero, so only negative values throw; zero and any
        /// positive value are copied as is.
        /// </summary>
        public void PreencherListarParceiro(MotorDePonto obj)
        {
            if (obj.Parceiro < 0)
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Parceiro"));
            }

            Parceiro = obj.Parceiro;
        }

        public void PreencherListarTipoMoeda(MotorDePonto obj)
        {
            if (obj.TipoMoeda < 0)
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Tipo moeda"));
            }

            TipoMoeda = obj.TipoMoeda;
        }

        public void PreencherListarLocalVenda(MotorDePonto obj)
        {
            if (obj.LocalVenda < 0)
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Local venda"));
            }

            LocalVenda = obj.LocalVenda;
        }

        /// <summary>
        /// Keeps a non-blank DescricaoLonga from obj; otherwise builds the localized sign-up text
        /// from obj.Language, the current Brasília time and the sale location name.
        /// </summary>
        public void PreencherDescricaoLongaCadastro(MotorDePonto obj)
        {
            DescricaoLonga = string.IsNullOrWhiteSpace(obj.DescricaoLonga) ? RManagerLang.Cadastro(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString()) : obj.DescricaoLonga;
        }

        /// <summary>
        /// Needs obj.DataAniversario set, since .Value throws InvalidOperationException on null;
        /// running PreencherChaveAniversario on the same obj first guarantees a value.
        /// </summary>
        public void PreencherDescricaoLongaAniversario(MotorDePonto obj)
        {
            DescricaoLonga = string.IsNullOrWhiteSpace(obj.DescricaoLonga) ? RManagerLang.Aniversario(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.DataAniversario.Value.ToString("dd/MM/yyyy")) : obj.DescricaoLonga;
        }

        /// <summary>
        /// Falls back to the fixed text "Bem-vindo" only when obj has no non-blank short
        /// description.
        /// </summary>
        public void PreencherDescricaoCurtaBemVindo(MotorDePonto obj)
        {
            DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Bem-vindo" : obj.DescricaoCurta;
        }

        /// <summary>
        /// The second line sees the Pontos just written, so both end equal. With Pontos 0 and
        /// obj.ValorReais 50, both become 50; with Pontos 20 both become 20, and this instance's
        /// ValorReais is overwritten.
        /// </summary>
        public void PreencherPontosPorCadastro(MotorDePonto obj)
        {
            Pontos = Pontos <= 0 ? obj.ValorReais : Pontos;
            ValorReais = Pontos <= 0 ? obj.ValorReais : Pontos;
        }

        /// <summary>
        /// Same rule as PreencherPontosPorCadastro: a positive Pontos is kept and mirrored into
        /// ValorReais, otherwise both take obj.ValorReais.
        /// </summary>
        public void PreencherPontosFelizAniversario(MotorDePonto obj)
        {
            Pontos = Pontos <= 0 ? obj.ValorReais : Pontos;
            ValorReais = Pontos <= 0 ? obj.ValorReais : Pontos;
        }

        public void PreencherDescricaoCurtaFelizAniversario(MotorDePonto obj)
        {
            DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Feliz aniversário" : obj.DescricaoCurta;
        }

        /// <summary>
        /// Mutates obj.Documento to its normalized form before use, so the caller's instance also
        /// changes. The key holds only type, store and document, so one member gets one sign-up key
        /// per store.
        /// </summary>
        public void PreencherChaveCadastro(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Cadastro.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Writes the fallback date back into obj, so later description calls on obj see it. The
        /// key mixes the birthday month/year with the current year, so calls in the same year for
        /// the same store, document and birthday produce the same key.
        /// </summary>
        public void PreencherChaveAniversario(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            // A null or DateTime.MinValue birthday becomes the current Brasília date and time.
            obj.DataAniversario = obj.DataAniversario == null || obj.DataAniversario == DateTime.MinValue ? Util.DataHoraBrasilia : obj.DataAniversario.Value;

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Aniversario.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("monthAndYear", obj.DataAniversario.Value.ToString("MM/yyyy"));
            chave.Add("year", Util.DataHoraBrasilia.ToString("yyyy"));

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Besides the key, copies obj's short description as is, even when blank, and always
        /// replaces DescricaoLonga with the localized coupon text, ignoring any text already on
        /// obj.
        /// </summary>
        public void PreencherChaveCupom(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Cupom.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("coupon", obj.Cupom);

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoLonga = RManagerLang.Cupom(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Testimony keys take their "id" from obj.Cupom, so the same testimony id for a member and
        /// store always maps to the same key.
        /// </summary>
        public void PreencherChaveDepoimento(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Depoimento.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("id", obj.Cupom);

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoLonga = RManagerLang.Depoimento(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Same layout as the testimony key, with type Foto; the photo id also comes from
        /// obj.Cupom.
        /// </summary>
        public void PreencherChaveFoto(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Foto.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("id", obj.Cupom);

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoLonga = RManagerLang.Foto(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Unlike the other key builders, this one uses obj.Documento as given, without
        /// ToReplaceCpfCnpj, so formatted and unformatted documents give different keys.
        /// </summary>
        public void PreencherChavePesquisa(MotorDePonto obj)
        {
            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Pesquisa.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            // The date has day precision, so repeated survey calls for the same store and document
            // on one Brasília day produce the same key.
            chave.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy"));

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoLonga = RManagerLang.Pesquisa(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.RespostaId.ToString());

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// The key includes the indication data, so each distinct DadoIndicacao for a member gives
        /// its own key, and repeating the same one repeats the key.
        /// </summary>
        public void PreencherChaveIndicacao(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Indicacao.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("givenIndication", obj.DadoIndicacao);

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoLonga = RManagerLang.Indicacao(obj.Language, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.DadoIndicacao);

            Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));
        }

        /// <summary>
        /// Writes Pontos on the instance it runs on. PreencherChaveCompra invokes it on obj, so
        /// this instance's Pontos changes only when obj is the same object.
        /// </summary>
        private void PreencherPontosPorCompra(MotorDePonto obj)
        {
            // DinheiroPonto true selects the flat rate; false selects the tiered rule with a
            // threshold.
            var pontos = obj.Configuracao.DinheiroPonto
                ? CalcularPontosNormais(obj)
                : CalcularPontosEmDobro(obj);

            Pontos = pontos;
        }

        /// <summary>
        /// Floor of ValorReais / ValorReal * ValorPonto; with 157.90, 10 and 1 this is 15.79,
        /// giving 15. A ValorReal of zero throws DivideByZeroException.
        /// </summary>
        private decimal CalcularPontosNormais(MotorDePonto obj)
        {
            return Math.Floor(obj.ValorReais / obj.Configuracao.ValorReal * obj.Configuracao.ValorPonto);
        }

        /// <summary>
        /// Tiered rule: the amount up to ValorRealAcimaComDobro earns at the ComDobro rate, and any
        /// excess earns ValorPontoAcimaComDobro per real. Each part is floored separately.
        /// </summary>
        private decimal CalcularPontosEmDobro(MotorDePonto obj)
        {
            // At or below the threshold the whole amount uses the ComDobro rate: with 80,
            // ValorRealComDobro 1 and ValorPontoComDobro 2, the result is 160.
            if (obj.ValorReais <= obj.Configuracao.ValorRealAcimaComDobro)
            {
                return Math.Floor(obj.ValorReais / obj.Configuracao.ValorRealComDobro * obj.Configuracao.ValorPontoComDobro);
            }

            // Example with threshold 100, ValorRealComDobro 1, ValorPontoComDobro 2,
            // ValorPontoAcimaComDobro 1 and 150 reais: excess 50 gives 50 points.
            var calculoPontosAcimaValorReal = obj.ValorReais - obj.Configuracao.ValorRealAcimaComDobro;

            var pontosAcimaValorReal = Math.Floor(calculoPontosAcimaValorReal * obj.Configuracao.ValorPontoAcimaComDobro);

            // ValorReais minus the excess equals the threshold, here 100, giving 100 / 1 * 2 =
            // 200, for a total of 250.
            var pontosComDobro = Math.Floor((obj.ValorReais - calculoPontosAcimaValorReal) / obj.Configuracao.ValorRealComDobro * obj.Configuracao.ValorPontoComDobro);

            return pontosAcimaValorReal + pontosComDobro;
        }

        /// <summary>
        /// Builds the BWCenter order summary in Portuguese, with &amp;#10; entities as line breaks,
        /// from the values the purchase case passes in order.
        /// </summary>
        private static string BwCenter(string pedido, string status, decimal desconto, decimal valorPedido, decimal frete, string local, string regra)
        {
            var texto = string.Format("&#10;Acumulo de pontos referente ao pedido :{0}&#10;Status do pedido: {1}&#10;&#10;Desconto: {2}&#10;Valor do pedido: {3}&#10;Valor do frete: {4}&#10;O cálculo para gerar a pontuação é feito da seguinte forma: (Frete - VlrTotalPedido), nesta subtração também já está sendo descontado o valor de frete.&#10;Realizado pelo local: {5}&#10;Regra: {6}", pedido, status, desconto, valorPedido, frete, local, regra);

            return texto;
        }

        /// <summary>
        /// Every branch adds "shopForSale" and differs in the identifiers it takes from the partner
        /// order. Each branch except LordaVio overwrites Chave and DescricaoCurta, defaulting the
        /// short text to "Compra", and appends its summary after the current DescricaoLonga. Any
        /// earlier text therefore stays as a prefix, and a null prefix contributes nothing.
        /// </summary>
        public void PreencherChaveCompra(MotorDePonto obj)
        {
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);

            var chave = new Dictionary<string, string>(0);

            chave.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            chave.Add("storeId", obj.MembroPaiId.ToString());
            chave.Add("document", obj.Documento);
            chave.Add("partner", obj.Parceiro.ToString());

            // Runs before the switch, so points exist even for the LordaVio case, which builds no
            // key.
            obj.PreencherPontosPorCompra(obj);

            switch (obj.Parceiro)
            {
                // Ids come from the BWCenter model; a null Status gives a null status text through
                // ?. instead of throwing.
                case SettingsEnum.Parceiros.BWCenter:
                    var bwCenterPedido = JsonConvert.DeserializeObject<RegistroPedidoBWCenterModels>(obj.DetalheVenda);

                    chave.Add("clientId", bwCenterPedido.IdCliente.ToString());
                    chave.Add("saleId", bwCenterPedido.Id.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{BwCenter(bwCenterPedido.Id.ToString(), bwCenterPedido.Status?.Descricao, bwCenterPedido.VlrTotalDescontos, bwCenterPedido.VlrTotalPedido, bwCenterPedido.Frete, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.Tray:
                    var trayPedido = JsonConvert.DeserializeObject<DataOrderTrayModels>(obj.DetalheVenda);

                    chave.Add("clientId", trayPedido.CustomerId);
                    chave.Add("saleId", trayPedido.Id);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Tray(obj.Language, trayPedido.Id, trayPedido.Status, trayPedido.Discount, trayPedido.ShipmentValue, trayPedido.PartialTotal, trayPedido.Total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.TrayCorp:
                    var trayCorpPedido = JsonConvert.DeserializeObject<OrdersModels>(obj.DetalheVenda);

                    chave.Add("clientId", trayCorpPedido.Usuario.UsuarioId.ToString());
                    chave.Add("saleId", trayCorpPedido.PedidoId.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.TrayCorp(obj.Language, trayCorpPedido.PedidoId.ToString(), trayCorpPedido.SituacaoPedidoId.ToString(), trayCorpPedido.ValorDesconto, trayCorpPedido.ValorFrete, trayCorpPedido.ValorTotalPedido, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.LojaIntegrada:
                    var liPedido = JsonConvert.DeserializeObject<ObjectPedidoModels>(obj.DetalheVenda);

                    // Loja Integrada sends the customer as a resource path; stripping the prefix
                    // turns "/api/v1/cliente/123" into "123".
                    chave.Add("clientId", liPedido.Cliente.Replace("/api/v1/cliente/", ""));
                    chave.Add("saleId", liPedido.Numero.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.LI(obj.Language, liPedido.Numero.ToString(), liPedido.Situacao.Nome, liPedido.ValorDesconto, liPedido.ValorEnvio, liPedido.ValorSubtotal, liPedido.ValorTotal, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Legacy Xtech payload: the key carries the customer, order id and order number,
                // and the summary labels the sale as "Número: x - Id: y".
                case SettingsEnum.Parceiros.Xtech:
                    var xtech = JsonConvert.DeserializeObject<OrderUpdateModels>(obj.DetalheVenda);

                    chave.Add("clientId", xtech.OrderCustomerId);
                    chave.Add("saleId", xtech.OrderId);
                    chave.Add("orderNumber", xtech.OrderOrderNumber.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Xtech(obj.Language, $"Número: {xtech.OrderOrderNumber} - Id: {xtech.OrderId}", xtech.OrderStatus, xtech.OrderCouponDiscount, xtech.OrderShipping, xtech.OrderSubtotal, xtech.OrderTotal, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Newer Xtech payload with snake_case fields; it fills the same key fields and
                // uses the same RManagerLang.Xtech text as the legacy case.
                case SettingsEnum.Parceiros.NewXTech:
                    var newXtech = JsonConvert.DeserializeObject<Data.Partners.Ecommerce.Xtech.Models.order>(obj.DetalheVenda);

                    chave.Add("clientId", newXtech.customer_id);
                    chave.Add("saleId", newXtech.id);
                    chave.Add("orderNumber", newXtech.order_number);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Xtech(obj.Language, $"Número: {newXtech.order_number} - Id: {newXtech.id}", newXtech.status, newXtech.coupon_discount, newXtech.shipping, newXtech.subtotal, newXtech.total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // WBuy keys use both the sale id and its identification code; Cliente, Status,
                // ValorTotal and Frete are dereferenced without null checks.
                case SettingsEnum.Parceiros.WBuy:
                    var wBuy = JsonConvert.DeserializeObject<DatumPedidoModels>(obj.DetalheVenda);

                    chave.Add("clientId", wBuy.Cliente.Id);
                    chave.Add("saleId", wBuy.Id);
                    chave.Add("saleIdentification", wBuy.Identificacao);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.wBuy(obj.Language, $"Id: {wBuy.Id} Identificação: {wBuy.Identificacao}", wBuy.Status.Nome, wBuy.ValorTotal.Desconto, wBuy.Frete.Valor, wBuy.ValorTotal.Subtotal, wBuy.ValorTotal.Total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.NuvemShop:
                    var nuvemPedido = JsonConvert.DeserializeObject<Data.Partners.Ecommerce.NuvemShop.Models.OrderModels>(obj.DetalheVenda);

                    chave.Add("clientId", nuvemPedido.Customer.Identification);
                    chave.Add("saleId", nuvemPedido.Id.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Nuvem(obj.Language, nuvemPedido.Id.ToString(), nuvemPedido.Status, nuvemPedido.Discount, nuvemPedido.ShippingCostOwner, nuvemPedido.Subtotal, nuvemPedido.Total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // WooCommerce adds the order key and the display number next to the numeric id, so
                // a key differs if any of the three changes.
                case SettingsEnum.Parceiros.WooCommerce:
                    var wooPedido = JsonConvert.DeserializeObject<Data.Partners.Ecommerce.WooCommerce.Models.OrderModels>(obj.DetalheVenda);

                    chave.Add("clientId", wooPedido.CustomerId.ToString());
                    chave.Add("saleId", wooPedido.Id.ToString());
                    chave.Add("orderId", wooPedido.OrderKey.ToString());
                    chave.Add("saleNumber", wooPedido.Number.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Woo(obj.Language, wooPedido.Id.ToString(), wooPedido.Status, wooPedido.DiscountTotal, wooPedido.ShippingTotal, wooPedido.Total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Bling and Tiny identify the client by the normalized CPF/CNPJ of the order, not
                // by a partner customer id.
                case SettingsEnum.Parceiros.Bling:
                    var blingPedido = JsonConvert.DeserializeObject<DetalhePedido>(obj.DetalheVenda);

                    chave.Add("clientId", Util.ToReplaceCpfCnpj(blingPedido.Pedido.Cliente.Cnpj));
                    chave.Add("saleId", blingPedido.Pedido.Numero);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Bling(obj.Language, blingPedido.Pedido.Numero, blingPedido.Pedido.Situacao, blingPedido.Pedido.Desconto, blingPedido.Pedido.Valorfrete, blingPedido.Pedido.Totalprodutos, blingPedido.Pedido.Totalvenda, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.Magento:
                    var magento = JsonConvert.DeserializeObject<Data.Partners.Ecommerce.Magento.Models.OrderModels>(obj.DetalheVenda);

                    chave.Add("clientId", magento.CustomerId);
                    chave.Add("saleId", magento.OrderId);
                    chave.Add("incrementId", magento.IncrementId);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Magento(obj.Language, magento.OrderId, magento.IncrementId, magento.Status, magento.State, magento.DiscountAmount, magento.ShippingAmount, magento.Subtotal, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Vhsys passes the literal "0" as shipping to the summary; the client id is
                // normalized with ToReplaceCpfCnpj after ToString.
                case SettingsEnum.Parceiros.Vhsys:
                    var vhsysPedido = JsonConvert.DeserializeObject<DataVendaBalcaoModels>(obj.DetalheVenda);

                    chave.Add("clientId", Util.ToReplaceCpfCnpj(vhsysPedido.IdCliente.ToString()));
                    chave.Add("saleId", vhsysPedido.IdPedido.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Vhsys(obj.Language, vhsysPedido.IdPedido.ToString(), vhsysPedido.StatusPedido, vhsysPedido.DescontoPedido, "0", vhsysPedido.ValorTotalProdutos, vhsysPedido.ValorTotalNota, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.Tiny:
                    var tinyPedido = JsonConvert.DeserializeObject<TinyPedidoDetalheViewModels>(obj.DetalheVenda);

                    chave.Add("clientId", Util.ToReplaceCpfCnpj(tinyPedido.Retorno.Pedido.Cliente.CpfCnpj));
                    chave.Add("saleId", tinyPedido.Retorno.Pedido.Id);
                    chave.Add("saleNumber", tinyPedido.Retorno.Pedido.Numero);
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Tiny(obj.Language, $"Número: {tinyPedido.Retorno.Pedido.Numero} - Id: {tinyPedido.Retorno.Pedido.Id}", tinyPedido.Retorno.Pedido.Situacao, tinyPedido.Retorno.Pedido.ValorDesconto, tinyPedido.Retorno.Pedido.ValorFrete, tinyPedido.Retorno.Pedido.TotalProdutos, tinyPedido.Retorno.Pedido.TotalPedido, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // No key is built for this partner: Chave becomes null and both descriptions are
                // left unchanged.
                case SettingsEnum.Parceiros.LordaVio:
                    Chave = null;
                    break;

                case SettingsEnum.Parceiros.VtexJet:
                    var orderJet = JsonConvert.DeserializeObject<OrderDetailsModels>(obj.DetalheVenda);

                    chave.Add("clientId", orderJet.IdCustomer.ToString());
                    chave.Add("saleId", orderJet.IdOrder.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Jet(obj.Language, $"Id: {orderJet.IdOrder}", orderJet.NameStatus, orderJet.TotalDiscount.ToString(), orderJet.TotalShipping.ToString(), orderJet.Total.ToString(), obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Shipping is read through ?., so an order without shipping passes null as the
                // price instead of throwing.
                case SettingsEnum.Parceiros.Dooca:
                    var orderDooca = JsonConvert.DeserializeObject<DatumDoocaOrderViewModels>(obj.DetalheVenda);

                    chave.Add("clientId", orderDooca.Customer.Id.ToString());
                    chave.Add("saleId", orderDooca.Id.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Dooca(obj.Language, $"Id: {orderDooca.Id}", orderDooca.PaymentStatus, orderDooca.Discount, orderDooca?.Shipping?.Price, orderDooca.Total, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                case SettingsEnum.Parceiros.Eccosys:
                    var eccosysOrder = JsonConvert.DeserializeObject<OrderEccosysViewModels>(obj.DetalheVenda);

                    chave.Add("clientId", eccosysOrder.IdContato);
                    chave.Add("saleId", eccosysOrder.Id.ToString());
                    chave.Add("shopForSale", obj.LocalVenda.ToString());

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Eccosys(obj.Language, $"Id: {eccosysOrder.Id}", eccosysOrder.SituacaoDescricao, eccosysOrder.Desconto, eccosysOrder.Frete, eccosysOrder.TotalVenda, obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;

                // Partners without a case get a key with the current Brasília time in place of
                // order ids, so calls made in different seconds get different keys. The summary
                // names the inherited ResponsavelCadastro instead of order data.
                default:
                    chave.Add("shopForSale", obj.LocalVenda.ToString());
                    chave.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

                    Chave = Util.ToBase64(JsonConvert.SerializeObject(chave));

                    DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Compra" : obj.DescricaoCurta;
                    DescricaoLonga = $"{DescricaoLonga}{RManagerLang.Outros(obj.Language, obj.ResponsavelCadastro, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"), obj.LocalVenda.ToString(), MotorDePontoValidation.Regra(obj.Configuracao))}";
                    break;
            }
        }

        #endregion Methods
    }
}
