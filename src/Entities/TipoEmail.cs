/*
 * Lists the kinds of email, each with a Description attribute holding its readable label. Values
 * are explicit, from 1 to 11, with no zero member, so default(TipoEmail) matches no named kind.
 * Welcome and birthday emails each come in with-points and without-points variants.
 */
using System.ComponentModel;

namespace LordaVio.Shared.Domain.Entities
{
    public enum TipoEmail
    {
        [Description("Bem-Vindo Com Pontos")]
        BemVindoComPontos = 1,

        [Description("Esqueci Minha Senha")]
        EsqueciSenha = 2,

        [Description("Feliz Aniversário Com Pontos")]
        FelizAniversarioComPontos = 3,

        [Description("Saldo de Pontos")]
        SaldoDePontos = 4,

        [Description("Resgate de Pontos")]
        ResgateDePontos = 5,

        [Description("Bem-Vindo Sem Pontos")]
        BemVindoSemPontos = 6,

        [Description("Feliz Aniversário Sem Pontos")]
        FelizAniversarioSemPontos = 7,

        [Description("Saldo com Prêmios")]
        SaldoComPremios = 8,

        [Description("Mensagem")]
        Mensagem = 9,

        [Description("Suporte")]
        Suporte = 10,

        [Description("Indicar Amigo")]
        IndicarAmigo = 11
    }
}
