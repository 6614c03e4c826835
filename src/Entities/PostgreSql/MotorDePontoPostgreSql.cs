/*
 * Models a points-ledger row that maps to a PostgreSQL table and to JSON, and carries the rules
 * for filling that row for each kind of points event. ConverterViewModelParaEntidade copies an
 * incoming view model into a new entity and gives it a fresh Id. The Preencher* methods then fill
 * filters, signs, descriptions and the Chave field from a second entity passed as obj, and most of
 * them also write back into obj. The balance checks compare the amount to debit with the balances
 * held in result or view-model objects. Each Chave is the GetMd5Hash of a JSON dictionary, so its
 * value depends on exactly which fields and timestamp go into that dictionary.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    /// <summary>
    /// Data annotations map the entity to the "motordeponto" table in the "public" schema, while
    /// the JsonProperty names give it an English JSON shape.
    /// </summary>
    [Table("motordeponto", Schema = "public")]
    public class MotorDePontoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Presets a new row as a points-currency entry that is active and approved, with member
        /// validation and return both off; ConverterViewModelParaEntidade overwrites all of these.
        /// </summary>
        public MotorDePontoPostgreSql()
        {
            TipoMoeda = SettingsEnum.TipoMoeda.Ponto;
            Ativo = true;
            Aprovado = true;
            ValidarMembro = false;
            ComRetorno = false;
        }

        /// <summary>
        /// Serialized as "StoreId", and every key builder hashes it under "storeId", so changing it
        /// changes every Chave.
        /// </summary>
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        /// <summary>
        /// With JsonIgnore present, Newtonsoft skips this property both when writing and when
        /// reading, so the JsonProperty name goes unused; the same holds for every other property
        /// here that carries both attributes.
        /// </summary>
        [JsonProperty("Email")]
        [JsonIgnore]
        public string Email { get; set; }

        [JsonProperty("AwardId")]
        public Guid? PremioId { get; set; }

        [JsonProperty("OtherId")]
        public Guid? OutroId { get; set; }

        /// <summary>
        /// The sign carries meaning: PreencherPontosResgateEstornoOuResgate stores the negated
        /// amount of another entry here.
        /// </summary>
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("CurrencyType")]
        public SettingsEnum.TipoMoeda TipoMoeda { get; set; } = SettingsEnum.TipoMoeda.Ponto;

        [JsonProperty("AmountConvertedIntoReais")]
        public decimal ValorConvertidoEmReais { get; set; }

        [JsonProperty("RealValue")]
        public decimal ValorReais { get; set; }

        [JsonProperty("Approved")]
        public bool Aprovado { get; set; } = true;

        /// <summary>
        /// Filled by the PreencherChave* methods with a hash of a JSON dictionary of the event's
        /// identifying fields, or copied straight from the view model on conversion.
        /// </summary>
        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("Status")]
        public SettingsEnum.StatusPontuacao Status { get; set; }

        [JsonProperty("StatusDescriptionUsa")]
        public string StatusDescriptionUsa { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }

        [JsonProperty("TypeDescriptionUsa")]
        public string TypeDescriptionUsa { get; set; }

        [JsonProperty("Partner")]
        public SettingsEnum.Parceiros Parceiro { get; set; }

        [JsonProperty("ShopForSale")]
        public SettingsEnum.LocalVenda LocalVenda { get; set; }

        [JsonProperty("ShopForSaleDescriptionUsa")]
        public string ShopForSaleDescriptionUsa { get; set; }

        [JsonProperty("ShortDescription")]
        public string DescricaoCurta { get; set; }

        [JsonProperty("ShortDescriptionUsa")]
        public string DescricaoCurtaUsa { get; set; }

        [JsonProperty("LongDescription")]
        public string DescricaoLonga { get; set; }

        [JsonProperty("LongDescriptionUsa")]
        public string DescricaoLongaUsa { get; set; }

        [JsonProperty("DetailSale")]
        public string DetalheVenda { get; set; }

        /// <summary>
        /// Read with .Value in PreencherDescricaoLongaAniversario, which throws
        /// InvalidOperationException when it is null; PreencherChaveAniversario fills it on obj
        /// when it is null or default.
        /// </summary>
        [JsonProperty("Birthday")]
        [JsonIgnore]
        public DateTime? DataAniversario { get; set; }

        [JsonProperty("ValidMember")]
        [JsonIgnore]
        public bool ValidarMembro { get; set; }

        [JsonProperty("WithReturn")]
        [JsonIgnore]
        public bool ComRetorno { get; set; }

        [JsonProperty("PointsName")]
        [JsonIgnore]
        public string NomePontos { get; set; }

        [JsonProperty("Coupon")]
        [JsonIgnore]
        public string Cupom { get; set; }

        [JsonProperty("GivenIndication")]
        [JsonIgnore]
        public string DadoIndicacao { get; set; }

        [JsonProperty("AnswerId")]
        [JsonIgnore]
        public string RespostaId { get; set; }

        [JsonProperty("OrderId")]
        [JsonIgnore]
        public string PedidoId { get; set; }

        [JsonProperty("OrderDate")]
        public DateTime? DataPedido { get; set; }

        /// <summary>
        /// Built only when ConverterViewModelParaEntidade sees a purchase-type entry; it stays null
        /// for every other type unless something else sets it.
        /// </summary>
        [JsonProperty("Settings")]
        [JsonIgnore]
        public ConfiguracoesParaPontuarPorCompraPostgreSql Configuracao { get; set; }

        [JsonProperty("AwardApproveId")]
        [JsonIgnore]
        public Guid? PremioAprovarId { get; set; }

        [JsonProperty("Integrations")]
        [JsonIgnore]
        public IntegracaoPostgreSql Integracao { get; set; }


        /// <summary>
        /// Used as the prize name in PreencherDescricaoLongaResgate.
        /// </summary>
        [JsonIgnore]
        public string Nome { get; set; }

        [JsonIgnore]
        public bool Cupons { get; set; }

        /// <summary>
        /// Gets the same obj.Awards value as Premios during conversion.
        /// </summary>
        [JsonIgnore]
        public int PremiosJaDisponiveis { get; set; }

        [JsonIgnore]
        public int Premios { get; set; }

        [JsonIgnore]
        public string Logo { get; set; }

        [JsonIgnore]
        public decimal SaldoAtual { get; set; }

        /// <summary>
        /// Hashed as "awardPoints" by PreencherChavePontoMaisDinheiro, which reads this field and
        /// not the prize entity's points.
        /// </summary>
        [JsonProperty("AwardPoints")]
        [JsonIgnore]
        public decimal PontosPremio { get; set; }

        [JsonProperty("AwardName")]
        [JsonIgnore]
        public string NomePremio { get; set; }

        /// <summary>
        /// Goes into the "coupon" entry of the redemption keys and into the redemption long
        /// descriptions.
        /// </summary>
        [JsonProperty("Code")]
        [JsonIgnore]
        public string CodigoCupom { get; set; }

        /// <summary>
        /// The balance counts as available when the debit is no larger than pre-approved plus
        /// approved plus plain balance. For example, 100 + 50 + 0 = 150 against a debit of 120
        /// returns true, and a debit of exactly 150 also passes.
        /// </summary>
        public bool SaldoDisponivelParaAprovarResgate(MotorDePontoSaldoViewModel viewModel)
        {
            var saldoPendente = viewModel.SaldoPreAprovado + viewModel.SaldoAprovado + viewModel.Saldo;
            return viewModel.SaldoADebitar <= saldoPendente;
        }

        /// <summary>
        /// Compares only against the current point balance of the result object; equality counts as
        /// sufficient.
        /// </summary>
        public bool SaldoDisponivelParaResgate(MotorDePontoResultPostgreSql viewModel) =>
            viewModel.SaldoADebitar <= viewModel.SaldoDePontoAtual;

        /// <summary>
        /// Maps the view model's partner group id to a Parceiros value by testing it against each
        /// configured group id in Settings.
        /// </summary>
        public void PreencherParceiro(MotorDePontoViewModel obj)
        {
            // A default id is rejected before any matching, so a missing id never silently leaves
            // Parceiro as it was.
            if (Util.IsDefault(obj.PartnerGroupId)) throw new Exception("Informe o id do parceiro.");

            // These are independent ifs, not else-ifs: when two Settings ids hold the same value
            // the later assignment wins, and when no id matches Parceiro keeps its previous value.
            if (obj.PartnerGroupId == Settings.GrupoParceiroLojaIntegradaId) Parceiro = SettingsEnum.Parceiros.LojaIntegrada;
            if (obj.PartnerGroupId == Settings.GrupoParceiroNuvemId) Parceiro = SettingsEnum.Parceiros.NuvemShop;
            if (obj.PartnerGroupId == Settings.GrupoParceiroTrayCorpId) Parceiro = SettingsEnum.Parceiros.TrayCorp;
            if (obj.PartnerGroupId == Settings.GrupoParceiroTrayId) Parceiro = SettingsEnum.Parceiros.Tray;
            if (obj.PartnerGroupId == Settings.GrupoParceiroWBuyId) Parceiro = SettingsEnum.Parceiros.WBuy;
            if (obj.PartnerGroupId == Settings.GrupoParceiroVtexId) Parceiro = SettingsEnum.Parceiros.Vtex;
            if (obj.PartnerGroupId == Settings.GrupoParceiroBwCenterId) Parceiro = SettingsEnum.Parceiros.BwCenter;
            if (obj.PartnerGroupId == Settings.GrupoParceiroBetalabsId) Parceiro = SettingsEnum.Parceiros.Betalabs;
            if (obj.PartnerGroupId == Settings.GrupoParceiroJetNeoId) Parceiro = SettingsEnum.Parceiros.JetNeo;
            if (obj.PartnerGroupId == Settings.GrupoParceiroMagentoId) Parceiro = SettingsEnum.Parceiros.Magento;
            if (obj.PartnerGroupId == Settings.GrupoParceiroWooCommerceId) Parceiro = SettingsEnum.Parceiros.WooCommerce;
            if (obj.PartnerGroupId == Settings.GrupoParceiroLojaFisicaId) Parceiro = SettingsEnum.Parceiros.PontoAutenticacao;
            if (obj.PartnerGroupId == Settings.GrupoParceiroBlingId) Parceiro = SettingsEnum.Parceiros.Bling;
            if (obj.PartnerGroupId == Settings.GrupoParceiroXtechId) Parceiro = SettingsEnum.Parceiros.Xtech;
            if (obj.PartnerGroupId == Settings.GrupoParceiroDoocaId) Parceiro = SettingsEnum.Parceiros.Dooca;
            if (obj.PartnerGroupId == Settings.GrupoParceiroVhsysId) Parceiro = SettingsEnum.Parceiros.Vhsys;
            if (obj.PartnerGroupId == Settings.GrupoParceiroTinyId) Parceiro = SettingsEnum.Parceiros.Tiny;
            if (obj.PartnerGroupId == Settings.GrupoParceiroOmieId) Parceiro = SettingsEnum.Parceiros.Omie;
        }

        /// <summary>
        /// Copies the view model onto this entity field by field. For purchase-type entries it also
        /// builds the points-per-money rules, and it assigns a new Id on every call, so converting
        /// the same view model twice gives two different identities.
        /// </summary>
        public void ConverterViewModelParaEntidade(MotorDePontoViewModel obj)
        {
            Aprovado = obj.Approved;
            Ativo = obj.Active;
            Chave = obj.Key;
            ComRetorno = obj.WithReturn;

            // Only purchase entries get Configuracao; for this branch obj.Rules.Regras and
            // obj.Settings must both be non-null or the reads and writes below throw
            // NullReferenceException.
            if (obj.Type == SettingsEnum.TipoPontucacao.Compra)
            {
                Configuracao = new ConfiguracoesParaPontuarPorCompraPostgreSql()
                {
                    DinheiroPonto = obj.Rules.Regras.PontuarBaseadoEmValor,
                    ValorPonto = obj.Rules.Regras.PontuarBaseadoEmValorValorPonto,
                    ValorReal = obj.Rules.Regras.PontuarBaseadoEmValorValorReal,
                    DinheiroPontoComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobro,
                    ValorPontoAcimaComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobroValorPonto,
                    ValorRealAcimaComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobroValorReal,
                };

                // Writes the same rule values back into the view model's Settings, so the caller's
                // object mirrors the entity's Configuracao after the call.
                obj.Settings.DinheiroPonto = obj.Rules.Regras.PontuarBaseadoEmValor;
                obj.Settings.ValorPonto = obj.Rules.Regras.PontuarBaseadoEmValorValorPonto;
                obj.Settings.ValorReal = obj.Rules.Regras.PontuarBaseadoEmValorValorReal;
                obj.Settings.DinheiroPontoComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobro;
                obj.Settings.ValorPontoAcimaComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobroValorPonto;
                obj.Settings.ValorRealAcimaComDobro = obj.Rules.Regras.PontuarBaseadoEmValorComDobroValorReal;
            }

            Integracao = obj.Intragration;
            PremioAprovarId = obj.AwardApproveId;
            DataPedido = obj.OrderDate;
            Language = obj.Language;
            Cupons = obj.Coupons;
            DadoIndicacao = obj.GivenIndication;
            DataAlteracaoDescricao = obj.DataChangeDescription;
            DataAlteracao = obj.DataChange;
            DataAniversario = obj.Birthday;
            DataCadastro = obj.DateRegister;
            DataCadastroDescricao = obj.DateRegisterDescription;
            DescricaoCurta = obj.ShortDescription;
            DescricaoCurtaUsa = obj.ShortDescriptionUsa;
            DescricaoLonga = obj.LongDescription;
            DescricaoLongaUsa = obj.LongDescriptionUsa;
            DetalheVenda = obj.DetailSale;
            // A new Guid is assigned here whatever Id the view model carried.
            Id = Guid.NewGuid();
            Limit = obj.Limit;
            LocalVenda = obj.ShopForSale;
            Logo = obj.Logo;
            MembroPaiId = obj.StoreId;
            Nome = obj.Name;
            NomePontos = obj.PointsName;
            NomePremio = obj.AwardName;
            Offset = obj.Offset;
            Parceiro = obj.Partner;
            Pontos = obj.Points;
            PontosPremio = obj.AwardPoints;
            PremioId = obj.AwardId;
            // Premios and PremiosJaDisponiveis both take obj.Awards, so the two are equal right
            // after conversion.
            Premios = obj.Awards;
            PremiosJaDisponiveis = obj.Awards;
            ResponsavelAlteracao = obj.ResponsibleForChange;
            ResponsavelCadastro = obj.AccountManager;
            RespostaId = obj.AnswerId;
            Tipo = obj.Type;
            Status = obj.Status;
            TipoMoeda = obj.CurrencyType;
            ValidarMembro = obj.ValidMember;
            ValorReais = obj.RealValue;
            Documento = obj.Document;
            Cupom = obj.Coupon;
            PedidoId = obj.OrderId;

            // OutroId is overwritten only when the view model has a value, so an OutroId already
            // on this entity survives a null OtherId.
            if (obj.OtherId.HasValue) OutroId = obj.OtherId.Value;
        }

        /// <summary>
        /// Sets the document filter from obj and throws when it is null, empty or whitespace.
        /// </summary>
        public void PreencherListarPorDocumento(MotorDePontoPostgreSql obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Documento))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Documento"));

            // Stores the ToReplaceCpfCnpj form of the document, the same form the key builders
            // hash.
            Documento = obj.Documento.ToReplaceCpfCnpj();
        }

        public void PreencherListarResponsavel(MotorDePontoPostgreSql obj)
        {
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Responsável cadastro"));

            ResponsavelCadastro = obj.ResponsavelCadastro;
        }

        /// <summary>
        /// Enum filter: only a negative cast value is rejected, so 0 and any non-negative value,
        /// named or not, are accepted.
        /// </summary>
        public void PreencherListarParceiro(MotorDePontoPostgreSql obj)
        {
            if ((int) obj.Parceiro < 0)
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Parceiro"));

            Parceiro = obj.Parceiro;
        }

        /// <summary>
        /// Same rule as the partner filter: only negative currency-type values throw.
        /// </summary>
        public void PreencherListarTipoMoeda(MotorDePontoPostgreSql obj)
        {
            if ((int) obj.TipoMoeda < 0)
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Tipo moeda"));

            TipoMoeda = obj.TipoMoeda;
        }

        /// <summary>
        /// Same rule: only negative sale-location values throw.
        /// </summary>
        public void PreencherListarLocalVenda(MotorDePontoPostgreSql obj)
        {
            if ((int) obj.LocalVenda < 0)
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Local venda"));

            LocalVenda = obj.LocalVenda;
        }

        /// <summary>
        /// Requires a non-blank coupon on obj and copies it unchanged.
        /// </summary>
        public void PreencherCupom(MotorDePontoPostgreSql obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Cupom))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Cupom"));

            Cupom = obj.Cupom;
        }

        /// <summary>
        /// Stores the negated points of the source entry, so 50 becomes -50 and -50 becomes 50; any
        /// sign check has to happen before the call.
        /// </summary>
        public void PreencherPontosResgateEstornoOuResgate(MotorDePontoPostgreSql obj)
        {
            Pontos = -obj.Pontos;
        }

        /// <summary>
        /// Builds both reversal long descriptions from obj's fields, its registering user, its sale
        /// location and the current time from Util.DataHoraBrasilia.
        /// </summary>
        public void PreencherDescricaoLongaEstorno(MotorDePontoPostgreSql obj)
        {
            // The first text uses a day/month/year timestamp and obj.DescricaoCurta; the second
            // uses obj.Language, a year-month-day timestamp and obj.DescricaoLongaUsa.
            DescricaoLonga = RManagerLang.Estorno("", obj.DescricaoCurta, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
            DescricaoLongaUsa = RManagerLang.Estorno(obj.Language, obj.DescricaoLongaUsa, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
        }

        /// <summary>
        /// The redemption texts take the entry's Nome and coupon code, in the same two timestamp
        /// formats as the other descriptions.
        /// </summary>
        public void PreencherDescricaoLongaResgate(MotorDePontoPostgreSql obj)
        {
            DescricaoLonga = RManagerLang.Resgate("", obj.Nome, obj.CodigoCupom, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
            DescricaoLongaUsa = RManagerLang.Resgate(obj.Language, obj.Nome, obj.CodigoCupom, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
        }

        /// <summary>
        /// Same as PreencherDescricaoLongaResgate, except that it takes the prize name from
        /// NomePremio.
        /// </summary>
        public void PreencherDescricaoLongaResgatePontosMaisDinheiro(MotorDePontoPostgreSql obj)
        {
            DescricaoLonga = RManagerLang.Resgate("", obj.NomePremio, obj.CodigoCupom, Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
            DescricaoLongaUsa = RManagerLang.Resgate(obj.Language, obj.NomePremio, obj.CodigoCupom, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.ResponsavelCadastro, obj.LocalVenda.ToString());
        }

        /// <summary>
        /// Keeps a long description obj already has; only a blank one is replaced with the
        /// generated registration text. Each language version is checked on its own, so one can be
        /// kept while the other is generated.
        /// </summary>
        public void PreencherDescricaoLongaCadastro(MotorDePontoPostgreSql obj)
        {
            DescricaoLonga = string.IsNullOrWhiteSpace(obj.DescricaoLonga)
                ? RManagerLang.Cadastro("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString())
                : obj.DescricaoLonga;

            DescricaoLongaUsa = string.IsNullOrWhiteSpace(obj.DescricaoLongaUsa)
                ? RManagerLang.Cadastro(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString())
                : obj.DescricaoLongaUsa;
        }

        /// <summary>
        /// Keeps non-blank texts, otherwise generates birthday texts that include the birth date;
        /// obj.DataAniversario must have a value whenever a text has to be generated.
        /// </summary>
        public void PreencherDescricaoLongaAniversario(MotorDePontoPostgreSql obj)
        {
            // The birth date uses dd/MM/yyyy in both the generated text and its other-language
            // version; only the event timestamp format differs between them.
            DescricaoLonga = string.IsNullOrWhiteSpace(obj.DescricaoLonga)
                ? RManagerLang.Aniversario("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.DataAniversario.Value.ToString("dd/MM/yyyy"))
                : obj.DescricaoLonga;

            DescricaoLongaUsa = string.IsNullOrWhiteSpace(obj.DescricaoLongaUsa)
                ? RManagerLang.Aniversario(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.DataAniversario.Value.ToString("dd/MM/yyyy"))
                : obj.DescricaoLongaUsa;
        }

        /// <summary>
        /// Each short description falls back to a fixed welcome text on its own when obj's version
        /// is blank.
        /// </summary>
        public void PreencherDescricaoCurtaBemVindo(MotorDePontoPostgreSql obj)
        {
            DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Bem-vindo" : obj.DescricaoCurta;
            DescricaoCurtaUsa = string.IsNullOrWhiteSpace(obj.DescricaoCurtaUsa) ? "Welcome" : obj.DescricaoCurtaUsa;
        }

        /// <summary>
        /// Takes the short descriptions from the prize's two names, falling back to fixed
        /// redemption texts when a name is blank.
        /// </summary>
        public void PreencherDescricaoCurtaPremio(PremioPostgreSql obj)
        {
            DescricaoCurta = string.IsNullOrWhiteSpace(obj.Nome) ? "Resgate de prêmio" : obj.Nome;
            DescricaoCurtaUsa = string.IsNullOrWhiteSpace(obj.NomeUsa) ? "Prize redemption" : obj.NomeUsa;
        }
        /// <summary>
        /// The condition is written as not-blank-keep-it, but it behaves like the other defaults:
        /// obj's text wins and a fixed coupon text fills any blank one.
        /// </summary>
        public void PreencherDescricaoCurtaPremioPontoMaisDinheiro(MotorDePontoPostgreSql obj)
        {
            DescricaoCurta = !string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? obj.DescricaoCurta : "Cupom de desconto LordaVio (resgate no checkout)";
            DescricaoCurtaUsa = !string.IsNullOrWhiteSpace(obj.DescricaoCurtaUsa) ? obj.DescricaoCurtaUsa: "Discount coupon (redeem at checkout) - (LordaVio)";
        }

        /// <summary>
        /// Fills the birthday short descriptions, keeping obj's text and falling back to fixed
        /// texts.
        /// </summary>
        public void PreencherDescricaoCurtaFelizAniversario(MotorDePontoPostgreSql obj)
        {
            DescricaoCurta = string.IsNullOrWhiteSpace(obj.DescricaoCurta) ? "Feliz aniversário" : obj.DescricaoCurta;
            DescricaoCurtaUsa = string.IsNullOrWhiteSpace(obj.DescricaoCurtaUsa) ? "Happy birthday" : obj.DescricaoCurtaUsa;
        }

        /// <summary>
        /// Builds the Chave for a points-plus-money redemption. Besides this entity, it writes the
        /// normalized document back into obj.
        /// </summary>
        public void PreencherChavePontoMaisDinheiro(MotorDePontoPostgreSql obj, PremioPostgreSql premio, MotorDePontoResultPostgreSql saldo)
        {
            // Normalizes obj's own Documento in place, so the caller sees the changed value after
            // the call; most key builders below do the same.
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            // The capacity argument is only an initial size; the dictionary grows as entries are
            // added.
            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.ResgateComCompraPontosMaisDinheiro.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("awardId", premio.Id.ToString());
            // Decimal ToString uses the current culture, so the same points or balance can produce
            // different text, and so a different Chave, under another culture.
            dadosHmac.Add("awardPoints", obj.PontosPremio.ToString());
            dadosHmac.Add("awardName", obj.NomePremio);
            dadosHmac.Add("currentBalance", saldo.SaldoDePontoAtual.ToString());
            dadosHmac.Add("partner", obj.Parceiro.ToString());
            dadosHmac.Add("coupon", obj.CodigoCupom);
            // The current time from Util.DataHoraBrasilia goes into the key down to the second, so
            // calls made in different seconds give different keys even when every other input
            // matches.
            dadosHmac.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

            // Serializes the dictionary to JSON and stores its GetMd5Hash; changing any key name,
            // value or the timestamp format changes every key this method produces from then on.
            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The reversal key hashes the store, the normalized document, the points amount and the
        /// current time to the second.
        /// </summary>
        public void PreencherChaveEstorno(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Estorno.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("points", obj.Pontos.ToString());
            dadosHmac.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// No timestamp goes in: the same store, document and coupon always give identical JSON,
        /// and so the same Chave.
        /// </summary>
        public void PreencherChaveDevolucao(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.DevolverValor.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("coupon", obj.Cupom);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The type entry is ResgateComCompraPontosMaisDinheiro; the award id comes from obj while
        /// the points and name come from the prize, and the balance is the decimal passed in.
        /// </summary>
        public void PreencherChaveResgate(MotorDePontoPostgreSql obj, PremioPostgreSql premio, decimal saldo)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.ResgateComCompraPontosMaisDinheiro.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            // obj.PremioId must have a value, or .Value throws InvalidOperationException.
            dadosHmac.Add("awardId", obj.PremioId.Value.ToString());
            dadosHmac.Add("awardPoints", premio.Pontos.ToString());
            dadosHmac.Add("awardName", premio.Nome);
            dadosHmac.Add("currentBalance", saldo.ToString());
            dadosHmac.Add("coupon", obj.CodigoCupom);
            dadosHmac.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// Builds the same entries as PreencherChaveResgate from the same inputs, so for equal
        /// inputs within the same second both methods give the same Chave.
        /// </summary>
        public void PreencherChaveResgateParceiro(MotorDePontoPostgreSql obj, PremioPostgreSql premio, decimal saldo)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.ResgateComCompraPontosMaisDinheiro.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("awardId", obj.PremioId.Value.ToString());
            dadosHmac.Add("awardPoints", premio.Pontos.ToString());
            dadosHmac.Add("awardName", premio.Nome);
            dadosHmac.Add("currentBalance", saldo.ToString());
            dadosHmac.Add("coupon", obj.CodigoCupom);
            dadosHmac.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss:sss"));

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The registration key hashes only type, store and normalized document, so for a given
        /// store and document it never varies.
        /// </summary>
        public void PreencherChaveCadastro(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Cadastro.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The birthday key combines the birth month and year with the current year, so the same
        /// person gets the same key again within a calendar year and a new one in the next.
        /// </summary>
        public void PreencherChaveAniversario(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();
            // A null or default birth date on obj is replaced in place with the current time, so
            // monthAndYear then reflects the current month, and PreencherDescricaoLongaAniversario
            // can read it afterwards.
            obj.DataAniversario = obj.DataAniversario.HasValue && obj.DataAniversario.Value != default(DateTime)
                ? obj.DataAniversario.Value
                : Util.DataHoraBrasilia;

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Aniversario.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            // Only month and year of the birth date are hashed, so two birth dates in the same
            // month and year give the same key.
            dadosHmac.Add("monthAndYear", obj.DataAniversario.Value.ToString("MM/yyyy"));
            dadosHmac.Add("year", Util.DataHoraBrasilia.ToString("yyyy"));

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The coupon key hashes type, store, document and coupon, with no time, and the same call
        /// also fills this entity's descriptions.
        /// </summary>
        public void PreencherChaveCupom(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Cupom.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("coupon", obj.Cupom);
           
            // The short descriptions are copied from obj as they are, with no fallback, so blank
            // or null values stay that way.
            DescricaoCurta = obj.DescricaoCurta;
            DescricaoCurtaUsa = obj.DescricaoCurtaUsa;
            DescricaoLonga = RManagerLang.Cupom("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);
            DescricaoLongaUsa = RManagerLang.Cupom(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The testimonial key is tied to obj.OutroId rather than a timestamp, so each referenced
        /// id yields one stable key per store and document.
        /// </summary>
        public void PreencherChaveDepoimento(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Depoimento.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            // OutroId must have a value or .Value throws InvalidOperationException; the photo key
            // has the same requirement.
            dadosHmac.Add("id", obj.OutroId.Value.ToString());

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoCurtaUsa = obj.DescricaoCurtaUsa;
            DescricaoLonga = RManagerLang.Depoimento("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);
            DescricaoLongaUsa = RManagerLang.Depoimento(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// Same pattern as the testimonial key, with the photo type: it hashes the id from OutroId
        /// and fills the descriptions, whose long text includes obj.Cupom.
        /// </summary>
        public void PreencherChaveFoto(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Foto.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("id", obj.OutroId.Value.ToString());

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoCurtaUsa = obj.DescricaoCurtaUsa;
            DescricaoLonga = RManagerLang.Foto("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);
            DescricaoLongaUsa = RManagerLang.Foto(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.Cupom);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The survey key uses obj.Documento without calling ToReplaceCpfCnpj and does not modify
        /// obj. It hashes only the current date with no time, so the key repeats for the same store
        /// and document within a day.
        /// </summary>
        public void PreencherChavePesquisa(MotorDePontoPostgreSql obj)
        {
            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.Pesquisa.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("date", Util.DataHoraBrasilia.ToString("dd/MM/yyyy"));

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoCurtaUsa = obj.DescricaoCurtaUsa;
            // obj.RespostaId is a string and is called with ToString, so a null RespostaId throws
            // NullReferenceException here.
            DescricaoLonga = RManagerLang.Pesquisa("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.RespostaId.ToString());
            DescricaoLongaUsa = RManagerLang.Pesquisa(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.RespostaId.ToString());

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }

        /// <summary>
        /// The referral key hashes the referral data string along with store and document, and the
        /// same value appears in both long descriptions.
        /// </summary>
        public void PreencherChaveQuemIndicou(MotorDePontoPostgreSql obj)
        {
            obj.Documento = obj.Documento.ToReplaceCpfCnpj();

            var dadosHmac = new System.Collections.Generic.Dictionary<string, string>(0);
            dadosHmac.Add("type", SettingsEnum.TipoPontucacao.QuemIndicou.ToString());
            dadosHmac.Add("storeId", obj.MembroPaiId.ToString());
            dadosHmac.Add("document", obj.Documento);
            dadosHmac.Add("givenIndication", obj.DadoIndicacao);

            DescricaoCurta = obj.DescricaoCurta;
            DescricaoCurtaUsa = obj.DescricaoCurtaUsa;
            DescricaoLonga = RManagerLang.Indicacao("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"), obj.LocalVenda.ToString(), obj.DadoIndicacao);
            DescricaoLongaUsa = RManagerLang.Indicacao(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"), obj.LocalVenda.ToString(), obj.DadoIndicacao);

            Chave = JsonConvert.SerializeObject(dadosHmac).GetMd5Hash();
        }
    }
}
