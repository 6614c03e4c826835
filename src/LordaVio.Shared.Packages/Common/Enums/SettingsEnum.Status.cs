/*
 * Declares status and option codes used with partner platforms: payment methods, customer and
 * order statuses of several partners, cashback, affiliate sale and partner transaction statuses,
 * top-up carriers and Betalabs actions. Each enum keeps its own numbering and carries a
 * [Description] read by GetDescription in SettingsEnum.cs. The same word (Pendente, Cancelado,
 * Aprovado) has a different number in each enum, so values must not be cast or compared across
 * enums.
 */
using System.ComponentModel;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Statuses of partners' orders, payments and transactions.</summary>
    public static partial class SettingsEnum
    {
        /// <summary>Moip payment methods; the description is the method's code in Moip's API.</summary>
        public enum MoipPayments
        {
            /// <summary>
            /// GetDescription returns the code text here, so MoipPayments.CartaoCredito gives
            /// "CREDIT_CARD", while To() still uses the number 2 as its key.
            /// </summary>
            [Description("BOLETO")]
            BoletoBancario = 1,

            [Description("CREDIT_CARD")]
            CartaoCredito = 2,

            [Description("ONLINE_BANK_DEBIT")]
            DebitoBancario = 3
        }

        /// <summary>Eccosys customer situation (-1 to 4 as Eccosys numbers them; D = deactivated).</summary>
        public enum StatusEccosys
        {
            /// <summary>
            /// This is the only negative value in these enums. To() turns it into the key "-1"
            /// because Convert.ToInt64 keeps the sign. The default of a field of this type is 0,
            /// CadastradoComPendencia, not NaoCadastrado.
            /// </summary>
            [Description("Não cadastrado")]
            NaoCadastrado = -1,

            [Description("Cadastrado com pendência")]
            CadastradoComPendencia = 0,

            [Description("Cadastrado sem pendência")]
            CadastradoSemPendencia = 1,

            [Description("Validado")]
            Validado = 2,

            [Description("Em análise de crédito")]
            AnaliseCredito = 3,

            [Description("Reprovado")]
            Reprovado = 4,

            [Description("Desativado")]
            Desativado = 5
        }

        /// <summary>WBuy order status, numbered as WBuy does.</summary>
        public enum StatusPedidoWBuy
        {
            [Description("Iniciando pedido")]
            IniciandoPedido = 1,

            [Description("Aguardando processamento")]
            AguardandoProcessamento = 2,

            [Description("Aguardando pagamento")]
            AguardandoPagamento = 3,

            [Description("Pagamento devolvido")]
            PagamentoDevolvido = 4,

            [Description("Pedido entregue")]
            PedidoEntregue = 5,

            [Description("Pagamento aprovado")]
            PagamentoAprovado = 6,

            [Description("Cancelado")]
            Cancelado = 7,

            [Description("Cancelado pelo cliente")]
            CanceladoPeloCliente = 8,

            [Description("Aguardando separação (picking)")]
            PedidoAguardandoSeparacaoPicking = 9,

            [Description("Pedido sem saldo")]
            PedidoSemSaldo = 10,

            [Description("Pedido despachado")]
            PedidoDespachado = 11,

            [Description("Pedido entregue à transportadora")]
            PedidoEntreguePostagem = 12,

            /// <summary>
            /// No member has 13. Casting 13 to StatusPedidoWBuy gives an unnamed value whose
            /// GetDescription() is "13".
            /// </summary>
            [Description("Aguardando romaneio")]
            PedidoAguardandoRomaneio = 14,

            [Description("Importado pelo sistema de expedição")]
            PedidoImportadoSistemaExpedicao = 15,

            [Description("Parcialmente cancelado")]
            PedidoParcialmenteCancelado = 16
        }

        /// <summary>
        /// These numbered statuses are separate from the text codes ("Pending", "Shipped"...) that
        /// ListarStatusXtech in SettingsEnum.cs translates.
        /// </summary>
        public enum StatusPedidoXtechOriginal
        {
            [Description("Aprovado")]
            APROVADO = 1,

            [Description("Entregue")]
            ENTREGUE = 2,

            [Description("Cancelado")]
            CANCELADO = 3,

            [Description("Pendente")]
            PENDENTE = 4,

            [Description("Bloqueado")]
            BLOQUEADO = 5,

            [Description("Produto devolvido")]
            PRODUTO_DEVOLVIDO = 6,

            [Description("Produto reposto")]
            PRODUTO_REPOSTO = 7,

            [Description("Enviado")]
            ENVIADO = 8
        }

        /// <summary>
        /// Pendente is 1 here, 6 in StatusPontuacao and 2 in AfiliadoStatusVenda. Each enum must be
        /// read with its own type.
        /// </summary>
        public enum StatusCashBack
        {
            [Description("Pendente")]
            Pendente = 1,

            [Description("Aprovado")]
            Aprovado = 2,

            [Description("Cancelado")]
            Cancelado = 3,

            [Description("Liberado")]
            Liberado = 4
        }

        public enum AfiliadoStatusVenda
        {
            [Description("Todos")]
            Todos = 0,

            [Description("Cancelada")]
            Cancelada = 1,

            [Description("Pendente")]
            Pendente = 2,

            [Description("Aguardando")]
            Aguardando = 3,

            [Description("Aprovada")]
            Aprovada = 4,

            [Description("Reembolsada")]
            Reembolsada = 5
        }

        public enum ParceiroStatusTransacao
        {
            [Description("Todos")]
            Todos = 0,

            [Description("Cancelada")]
            Cancelada = 1,

            [Description("Cheque presente")]
            ChequePresente = 2,

            [Description("Pendente")]
            Pendente = 3,

            [Description("Postado")]
            Postado = 4,

            [Description("Sucesso")]
            Sucesso = 5,

            [Description("Erro")]
            Erro = 6
        }

        /// <summary>
        /// This enum has a single member. OperadoraRecarga.Oi is also 1 but belongs to a different
        /// type.
        /// </summary>
        public enum ServicoParceiro
        {
            [Description("Oi")]
            OI = 1
        }

        public enum OperadoraRecarga
        {
            [Description("Oi")]
            Oi = 1,

            [Description("TIM Brasil")]
            Timbrasil = 2,

            [Description("TIM")]
            Tim = 3,

            [Description("Vivo")]
            Vivo = 4,

            [Description("Claro")]
            Claro = 5
        }

        public enum FormaDePagamento
        {
            [Description("Boleto")]
            Boleto = 1,

            [Description("Cartão")]
            Cartao = 2
        }

        /// <summary>Betalabs actions and content statuses.</summary>
        public enum Betalabs
        {
            [Description("Enviar e-mail")]
            EnviarEmail = 1,

            [Description("Enviar SMS")]
            EnviarSms = 2,

            [Description("Enviar push")]
            EnviarPush = 3,

            [Description("Atualizar bancos")]
            RefreshBancos = 4,

            /// <summary>
            /// From here to 9 the values are content statuses, numbered after the four actions. One
            /// field of this type can therefore hold either an action or a status.
            /// </summary>
            [Description("Rascunho")]
            Rascunho = 5,

            [Description("Adição")]
            Adicao = 6,

            [Description("Publicadas")]
            Publicadas = 7,

            [Description("Pendentes")]
            Pendentes = 8,

            [Description("Arquivada")]
            Arquivada = 9
        }
    }
}
