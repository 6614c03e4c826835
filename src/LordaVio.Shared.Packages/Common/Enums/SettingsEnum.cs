/*
 * Holds the shared helpers of SettingsEnum: reading an enum value's [Description] through
 * reflection, adding a value to a key/text dictionary for drop-downs, and translating partner
 * status codes with fixed tables. ToDescription and To both go through GetDescription, so every
 * enum in the partial class gets its text the same way. The partner tables are private. Callers
 * reach them either by single code (ListarStatusXtech and ListarStatusLojaIntegrada, through
 * Texto) or as the full list of code/text pairs (the ListarStatus* properties, through Lista).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>
    /// The product's enumerations (nested, the files import them with <c>using static</c>) and their texts.
    /// Several versions of the code base name the same value differently (TRAY and Tray, Bronze and Resgate...):
    /// those names are aliases of one value, so what one version stores another one reads back. The first
    /// name of a value carries its [Description].
    /// </summary>
    public static partial class SettingsEnum
    {
        /// <summary>The [Description] of the value (the first name of the value that has one), else its name.</summary>
        public static string GetDescription(this Enum valor)
        {
            // BindingFlags.Static keeps only the named members and leaves out the instance field
            // value__ that holds the number. Aliases are fields too, so a value with several names
            // matches several times.
            foreach (var campo in valor.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // Equals compares the boxed field value with the boxed argument by type and
                // number. For TipoMoeda.BRL, both the Real and BRL fields match.
                if (!Equals(campo.GetValue(null), valor))
                    continue;

                var descricao = campo.GetCustomAttribute<DescriptionAttribute>();

                // A matching alias without the attribute is skipped instead of ending the search,
                // so BRL still finds "Real" on the Real field.
                if (descricao != null)
                    return descricao.Description;
            }

            // Reached when no member with this number has a description, for example a cast number
            // with no name: (SettingsEnum.TipoPontucacao)0 returns "0".
            return valor.ToString();
        }

        public static string ToDescription(this Enum valor) => valor.GetDescription();

        /// <summary>Puts the value into a drop-down dictionary: key = the number, text = the description.</summary>
        public static void To(this Enum valor, IDictionary<string, string> itens)
        {
            // Convert.ToInt64 handles any underlying integer type and keeps negatives, so
            // StatusEccosys.NaoCadastrado gives the key "-1". The indexer overwrites, so adding a
            // value and then its alias leaves one entry.
            itens[Convert.ToInt64(valor).ToString()] = valor.GetDescription();
        }

        /// <summary>
        /// Lookups use the default case-sensitive comparer. "Shipped" gives "Enviado", but
        /// "shipped" or an unknown code comes back unchanged, and null returns null.
        /// </summary>
        public static string ListarStatusXtech(string status) => Texto(StatusXtech, status);

        public static string ListarStatusLojaIntegrada(string situacao) => Texto(SituacaoLojaIntegrada, situacao);

        /// <summary>
        /// Each read builds a new list from the table, so a caller can change the list without
        /// touching the shared dictionary.
        /// </summary>
        public static IList<KeyValuePair<string, string>> ListarStatusWooCommerce => Lista(StatusWooCommerce);

        public static IList<KeyValuePair<string, string>> ListarStatusJetNeo => Lista(StatusJetNeo);

        public static IList<KeyValuePair<string, string>> ListarStatusMagento => Lista(StatusMagento);

        public static IList<KeyValuePair<string, string>> ListarSituacaoMagento => Lista(SituacaoMagento);

        public static IList<KeyValuePair<string, string>> ListarStatusIrroba => Lista(StatusIrroba);

        private static readonly IDictionary<string, string> StatusXtech = new Dictionary<string, string>
        {
            { "Pending", "Pendente" },
            { "Processing", "Em processamento" },
            { "Delivered", "Entregue" },
            { "SettingForShipping", "Preparando para envio" },
            { "Shipped", "Enviado" },
            { "NotPayed", "Não pago" },
            { "OnHold", "Em espera" },
            { "Cancelled", "Cancelado" }
        };

        private static readonly IDictionary<string, string> SituacaoLojaIntegrada = new Dictionary<string, string>
        {
            { "AguardandoPagamento", "Aguardando pagamento" },
            { "PagamentoDevolvido", "Pagamento devolvido" },
            { "PedidoCancelado", "Pedido cancelado" },
            { "PedidoEfetuado", "Pedido efetuado" },
            { "PedidoEmAnalise", "Pedido em análise" },
            { "PedidoEmDisputa", "Pedido em disputa" },
            { "PedidoEntregue", "Pedido entregue" },
            { "PedidoEnviado", "Pedido enviado" },
            { "PedidoPago", "Pedido pago" },
            { "PedidoProntoDaRetirada", "Pedido pronto para retirada" }
        };

        private static readonly IDictionary<string, string> StatusWooCommerce = new Dictionary<string, string>
        {
            { "pending", "Pagamento pendente" },
            { "processing", "Processando" },
            { "on-hold", "Aguardando" },
            { "completed", "Concluído" },
            { "cancelled", "Cancelado" },
            { "refunded", "Reembolsado" },
            { "failed", "Malsucedido" }
        };

        private static readonly IDictionary<string, string> StatusJetNeo = new Dictionary<string, string>
        {
            { "Pending", "Pendente" },
            { "Approved", "Pagamento aprovado" },
            { "Invoiced", "Faturado" },
            { "Shipped", "Enviado" },
            { "Delivered", "Entregue" },
            { "Canceled", "Cancelado" }
        };

        private static readonly IDictionary<string, string> StatusMagento = new Dictionary<string, string>
        {
            { "pending", "Pendente" },
            { "pending_payment", "Aguardando pagamento" },
            { "processing", "Processando" },
            { "holded", "Em espera" },
            { "payment_review", "Pagamento em análise" },
            { "fraud", "Suspeita de fraude" },
            { "complete", "Completo" },
            { "closed", "Fechado" },
            { "canceled", "Cancelado" }
        };

        private static readonly IDictionary<string, string> SituacaoMagento = new Dictionary<string, string>
        {
            { "new", "Novo" },
            { "pending_payment", "Aguardando pagamento" },
            { "processing", "Processando" },
            { "holded", "Em espera" },
            { "payment_review", "Pagamento em análise" },
            { "complete", "Completo" },
            { "closed", "Fechado" },
            { "canceled", "Cancelado" }
        };

        private static readonly IDictionary<string, string> StatusIrroba = new Dictionary<string, string>
        {
            { "1", "Pendente" },
            { "2", "Processando" },
            { "3", "Enviado" },
            { "5", "Completo" },
            { "7", "Cancelado" },
            { "8", "Negado" },
            { "9", "Cancelamento revertido" },
            { "10", "Falhou" },
            { "11", "Reembolsado" },
            { "12", "Revertido" },
            { "13", "Estornado" },
            { "14", "Expirado" },
            { "15", "Processado" },
            { "16", "Anulado" }
        };

        /// <summary>The text of a partner's status code; an unknown code is shown as it came.</summary>
        private static string Texto(IDictionary<string, string> textos, string codigo)
            => codigo != null && textos.TryGetValue(codigo, out var texto) ? texto : codigo;

        /// <summary>
        /// Copies the pairs into a new list in the dictionary's enumeration order.
        /// </summary>
        private static IList<KeyValuePair<string, string>> Lista(IDictionary<string, string> textos)
            => new List<KeyValuePair<string, string>>(textos);
    }
}
