/*
 * Flat settings record that extends BaseSqlServer and carries, per MembroPaiId, texts, colours,
 * contact and address fields, point and cashback amounts, SMS counts and plugin display switches.
 * It holds no logic: every member is an auto-property. Unset strings therefore read as null,
 * numbers as zero and bools as false, and PlanoEquipamento reads as the
 * SettingsEnum.PlanoEscolhido value with underlying 0. Nothing here validates or fills them, so a
 * new instance carries only those defaults until a caller sets values.
 */
using System;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Entities
{
    public class Configuracao : BaseSqlServer
    {
        /// <summary>
        /// Guid, not nullable: an instance created without it holds Guid.Empty rather than null, so
        /// a missing owner can't be found by a null check.
        /// </summary>
        public Guid MembroPaiId { get; set; }
        public string Titulo { get; set; }
        public string NomePontos { get; set; }
        public string NomeBotaoPontos { get; set; }
        public string DistribuidoPor { get; set; }
        public string ColorBotaoPontos { get; set; }
        public string BackgroundBotaoPontos { get; set; }
        public string SubTitulo { get; set; }
        public string Url { get; set; }
        public string Logo { get; set; }
        public string PoliticaPrivacidade { get; set; }
        public string Regulamento { get; set; }
        public string ConteudoAjuda { get; set; }
        public string Responsavel { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Cidade { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string Uf { get; set; }
        public string CodigoValidacao { get; set; }
        /// <summary>
        /// PontosPorVisita is decimal, unlike the int point fields further down (PontosPorCadastro
        /// and the rest), so only it can hold a fractional amount such as 0.5.
        /// </summary>
        public decimal PontosPorVisita { get; set; }
        public bool InformarValor { get; set; }
        public int QuantidadeVisita { get; set; }
        public int TempoParaPontuar { get; set; }
        public bool PontuarBaseadoEmValor { get; set; }
        public SettingsEnum.PlanoEscolhido PlanoEquipamento { get; set; }
        public bool CompletarCadastroParaResgatar { get; set; }
        public bool EnviarEmailFelizAniversarioPago { get; set; }
        public string MinhaLoja { get; set; }
        public bool SolicitarResgateOnline { get; set; }
        public string Background { get; set; }
        public string BackgroundClient { get; set; }
        public string Color { get; set; }
        public int TempoClienteInativo { get; set; }
        public bool CashBack { get; set; }
        /// <summary>
        /// The three cashback amounts here are int while ValorMinimoCashBack is decimal. Int
        /// converts to decimal implicitly, but going back needs an explicit cast that drops the
        /// fraction, e.g. (int)12.9m is 12.
        /// </summary>
        public int ValorCompraCashBack { get; set; }
        public int ValorIndicacaoCashBack { get; set; }
        public int ValorCadastroCashBack { get; set; }
        public decimal ValorMinimoCashBack { get; set; }
        public bool PontosExpirado { get; set; }
        public int PontosExpiradoPeriodo { get; set; }
        public bool DinheiroPonto { get; set; }
        /// <summary>
        /// ValorReal, ValorPonto and the ComDobro decimals below have no check that they are
        /// non-zero, so any code dividing by one of them must itself guard against the default 0.
        /// </summary>
        public decimal ValorReal { get; set; }
        public decimal ValorPonto { get; set; }
        public bool DinheiroPontoComDobro { get; set; }
        public decimal ValorRealComDobro { get; set; }
        public decimal ValorPontoComDobro { get; set; }
        public decimal ValorRealAcimaComDobro { get; set; }
        public decimal ValorPontoAcimaComDobro { get; set; }
        public decimal PontosCampanhaPeriodica { get; set; }
        public bool CampanhaPeriodica { get; set; }
        public bool NotificarPorSms { get; set; }
        public int PontosPorCadastro { get; set; }
        public int PontosPorIndicacao { get; set; }
        public int PontosParaIndicado { get; set; }
        public int PontosPorAniversario { get; set; }
        public int PontosPorAniversarioDeCadastro { get; set; }
        public int EnvioAniversarioDeCadastroCom { get; set; }
        public int PontosPorNps { get; set; }
        public int SmsPorAniversario { get; set; }
        public int SmsPorCadastro { get; set; }
        public int SmsPorAusencia { get; set; }
        public int SmsPorAniversarioCadastro { get; set; }
        public int SmsPorPromocao { get; set; }
        public int SmsPorCampanhaPeriodica { get; set; }
        public int SmsPorDataComemorativa { get; set; }
        public string ScriptParaMeuSite { get; set; }
        public string ScriptParaMeuSiteLojaIntegrada { get; set; }
        public string IconeBotaoPlugin { get; set; }
        public string DescricaoBotaoPlugin { get; set; }
        public bool EnviarEmailDaMarca { get; set; }
        public string Posicao { get; set; }
        public string Banner { get; set; }
        public string ClassAnimado { get; set; }
        public bool OcultarMobile { get; set; }
        public bool OcultarDesktop { get; set; }
        public bool OcultarTexto { get; set; }
        public bool OcultarIcone { get; set; }
        public bool OcultarProduto { get; set; }
        public bool OcultarCupom { get; set; }
        public bool AtivarScript { get; set; }
    }
}
