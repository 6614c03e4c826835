/*
 * Groups the inputs used to compose emails: PreparaEmailViewModel holds one optional payload per
 * email kind. Each payload class bundles the persistence entities it needs, such as store,
 * template, integration, rules, member, award or referral coupon, with strings for recipient,
 * subject, name, token or HTML. No constructors exist here, so every payload and entity reference
 * starts null until assigned.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.ViewModels
{
    /// <summary>
    /// Nothing ties the properties together; an instance may carry any number of payloads, and
    /// reading an unassigned one yields null.
    /// </summary>
    public class PreparaEmailViewModel
    {
        public ReportDiarioPreparaEmailViewModel ReportDiario { get; set; }
        
        public AcoesDiariasPreparaEmailViewModel AcoesDiarias { get; set; }
        
        public EsqueciSenhaPreparaEmailViewModel EsqueciSenha { get; set; }
        
        public BemVindoPreparaEmailViewModel BemVindo { get; set; }
        
        public IndicacaoPreparaEmailViewModel Indicacao { get; set; }
        
        public AniversarioPreparaEmailViewModel Aniversario { get; set; }
        
        public SaldoPreparaEmailViewModel Saldo { get; set; }
        
        public ResgatePreparaEmailViewModel Resgate { get; set; }
        
        public ComunidadePreparaEmailViewModel Comunidade { get; set; }
        
        public BemVindoLojaPreparaEmailViewModel BemVindoLoja { get; set; }
    }
    
    public class ComunidadePreparaEmailViewModel
    {   
        public string Nome { get; set; }
        
        public string Email { get; set; }
        
        public string Assunto { get; set; }

        public string Mensagem { get; set; }
    }
    
    public class EsqueciSenhaPreparaEmailViewModel
    {
        public AtendentePostgreSql Atendente { get; set; }
        
        public LojaPostgreSql Loja { get; set; }
        
        /// <summary>
        /// Token travels as plain text with the attendant and store entities; the class neither
        /// builds nor checks it.
        /// </summary>
        public string Token { get; set; }
                
        public  string Assunto { get; set; }
    }
    
    public class BemVindoLojaPreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }
                
        public  string Assunto { get; set; }
        
        /// <summary>
        /// BemVindoLoja carries ready HTML alongside the store rather than a template entity.
        /// </summary>
        public string Html { get; set; }
    }

    public class AcoesDiariasPreparaEmailViewModel
    {
        public string Nome { get; set; }
        
        public string Email { get; set; }

        /// <summary>
        /// Unlike its siblings, this property is lowercase html, so default JSON output uses that
        /// key.
        /// </summary>
        public string html { get; set; }
        
        public  string Assunto { get; set; }
    }
    
    public class ReportDiarioPreparaEmailViewModel
    {
        public string Email { get; set; }
                
        public  string Assunto { get; set; }
    }
    
    public class BemVindoPreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }
        
        public TemplateEmailPostgreSql Template { get; set; }

        public IntegracaoPostgreSql Integracao { get; set; }

        public RegrasPostgreSql Regra { get; set; }

        public MembroClientePostgreSql Membro { get; set; }
    }
    
    public class ResgatePreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }
        
        public TemplateEmailPostgreSql Template { get; set; }

        public RegrasPostgreSql Regra { get; set; }

        public PremioPostgreSql Premio { get; set; }

        /// <summary>
        /// Here the coupon is a plain string, as is ResponsavelCadastro, whereas
        /// IndicacaoPreparaEmailViewModel carries a full coupon entity.
        /// </summary>
        public string Cupom { get; set; }

        public string ResponsavelCadastro { get; set; }

        public IntegracaoPostgreSql Integracao { get; set; }

        public MembroClientePostgreSql Membro { get; set; }
    }
    
    public class IndicacaoPreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }

        public IntegracaoPostgreSql Integracao { get; set; }

        public RegrasPostgreSql Regra { get; set; }

        public MembroIndicacaoCupomPostgreSql Cupom { get; set; }
        
        public LojaIndicacaoPostgreSql RegraIndicacao { get; set; }
        
        public string To { get; set; }
        
        /// <summary>
        /// Template is a string here, while the other payloads carry a TemplateEmailPostgreSql
        /// entity.
        /// </summary>
        public string Template { get; set; }
    }
    
    public class AniversarioPreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }
        
        public TemplateEmailPostgreSql Template { get; set; }

        public IntegracaoPostgreSql Integracao { get; set; }

        public RegrasPostgreSql Regra { get; set; }
        
        public string To { get; set; }
        
        public string Document { get; set; }
        
        public string Name { get; set; }
    }
    
    public class SaldoPreparaEmailViewModel
    {
        public LojaPostgreSql Loja { get; set; }
        
        public TemplateEmailPostgreSql Template { get; set; }

        public IntegracaoPostgreSql Integracao { get; set; }

        public RegrasPostgreSql Regra { get; set; }
        
        public string To { get; set; }
        
        public string Document { get; set; }
        
        public string Name { get; set; }
        
        /// <summary>
        /// Points is a decimal while Cashback is kept as text, so any formatting of the cashback
        /// value happens before it is stored here.
        /// </summary>
        public decimal Points { get; set; }
        
        public string Cashback { get; set; }     
    }
}
