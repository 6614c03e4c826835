/*
 * Supplies the option lists for drop-down controls as ASP.NET MVC SelectListItem collections, each
 * exposed as a property under a JSON name so the whole object can be serialized with
 * Newtonsoft.Json. Most lists are computed again on every read, in one of three ways. Some come
 * from enum values that a To extension writes into a local dictionary, whose pairs are then copied
 * into items. Others come from key/value collections or lookup methods on SettingsEnum, or from
 * literal value/text pairs. Six lists are plain settable properties that callers fill, and the
 * constructor starts five of them empty.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using LordaVio.Shared.Packages.Common.Enums;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    /// <summary>
    /// Only the six settable lists keep state between reads; every computed getter builds its
    /// result from locals and SettingsEnum calls and keeps nothing afterwards.
    /// </summary>
    public class DropDownSqlServer
    {
        /// <summary>
        /// Gives five of the settable lists an empty starting value, so reading them before
        /// assignment yields zero options rather than null.
        /// </summary>
        public DropDownSqlServer()
        {
            // DdSegment is not initialized here, so it stays null until a caller assigns it.
            DdBranch = new List<SelectListItem>();
            DdFoundUs = new List<SelectListItem>();
            DdGroupPartner = new List<SelectListItem>();
            DdTray = new List<SelectListItem>();
            DdTrayCorp = new List<SelectListItem>();
        }

        /// <summary>
        /// 1 - M, 2 - F, 3 - ND
        /// </summary>
        [JsonProperty("DdSex")]
        public IList<SelectListItem> DdSexo
        {
            // Serialized under the name "DdSex". Builds a fresh list on every read from the three
            // Sexo values and marks as Selected the single option whose key matches Sexo.Outros,
            // so that option is preselected when rendered.
            get
            {
                var lSexo = new List<SelectListItem>();
                // Starts empty, and only the To calls below add to it. The options are therefore
                // exactly what those calls write, emitted in the dictionary's enumeration order.
                var dicSexo = new Dictionary<string, string>();

                // The three calls are independent and each hands the same dictionary to the enum
                // value's To extension; adding an option means adding another call here.
                Packages.Common.Enums.SettingsEnum.Sexo.Feminino.To(dicSexo);
                Packages.Common.Enums.SettingsEnum.Sexo.Masculino.To(dicSexo);
                Packages.Common.Enums.SettingsEnum.Sexo.Outros.To(dicSexo);

                // A dictionary holds each key once, so no two options built by this loop can share
                // a Value.
                foreach (var item in dicSexo)
                {
                    // Selected compares the key with Outros cast to int and formatted as text, so
                    // keys must be the decimal form of the enum number. If Outros were 3, only the
                    // item keyed "3" would get true.
                    lSexo.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value,
                        Selected = item.Key == ((int)Packages.Common.Enums.SettingsEnum.Sexo.Outros).ToString() ? true : false
                    });
                }

                // Returns a new list each time, so changes a caller makes to it are gone on the
                // next read.
                return lSexo;
            }
        }

        /// <summary>
        /// Here the enum description is the posted Value and the Text is a fixed Portuguese label.
        /// Code that reads the submitted value must compare against those descriptions, not enum
        /// numbers.
        /// </summary>
        [JsonProperty("DdMoipPayments")]
        public IList<SelectListItem> DdMoipPayments
        {
            get
            {
                return new List<SelectListItem>()
                {
                     new SelectListItem() { Value =  Packages.Common.Enums.SettingsEnum.MoipPayments.BoletoBancario.GetDescription(), Text = "Boleto" },
                     new SelectListItem() { Value =  Packages.Common.Enums.SettingsEnum.MoipPayments.CartaoCredito.GetDescription(), Text = "Cartão de Crédito" },
                     new SelectListItem() { Value =  Packages.Common.Enums.SettingsEnum.MoipPayments.DebitoBancario.GetDescription(), Text = "Débito em Conta" }
                };
            }
        }

        /// <summary>
        /// Values are literal strings written here, not taken from the enum, so they must be kept
        /// in step with the StatusEccosys members by hand. They mix "-1" through "4" with the
        /// letter "D", so not every posted value parses as an integer.
        /// </summary>
        [JsonProperty("DdEccosys")]
        public IList<SelectListItem> DdEccosys
        {
            get
            {
                // Text comes from each member's description, so renaming a description changes the
                // label but never the Value.
                return new List<SelectListItem>()
                {
                     new SelectListItem() { Value = "-1", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.NaoCadastrado.GetDescription() },
                     new SelectListItem() { Value = "0", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.CadastradoComPendencia.GetDescription() },
                     new SelectListItem() { Value = "1", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.CadastradoSemPendencia.GetDescription() },
                     new SelectListItem() { Value = "2", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.Validado.GetDescription() },
                     new SelectListItem() { Value = "3", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.AnaliseCredito.GetDescription()  },
                     new SelectListItem() { Value = "4", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.Reprovado.GetDescription()  },
                     new SelectListItem() { Value = "D", Text = Packages.Common.Enums.SettingsEnum.StatusEccosys.Desativado.GetDescription()  }
                };
            }
        }

        /// <summary>
        /// These settable lists are filled from outside. Apart from DdSegment, each begins as the
        /// empty list the constructor assigns.
        /// </summary>
        [JsonProperty("DdBranch")]
        public IList<SelectListItem> DdBranch { get; set; }
        [JsonProperty("DdFoundUs")]
        public IList<SelectListItem> DdFoundUs { get; set; }
        [JsonProperty("DdGroupPartner")]
        public IList<SelectListItem> DdGroupPartner { get; set; }

        /// <summary>
        /// Left null by the constructor, unlike its neighbours.
        /// </summary>
        [JsonProperty("DdSegment")]
        public IList<SelectListItem> DdSegment { get; set; }

        [JsonProperty("DdTray")]
        public IList<SelectListItem> DdTray { get; set; }

        [JsonProperty("DdTrayCorp")]
        public IList<SelectListItem> DdTrayCorp { get; set; }

        /// <summary>
        /// Same dictionary-and-copy pattern as DdSexo, over five TipoRelatorio values, but with no
        /// preselected option.
        /// </summary>
        [JsonProperty("DdTypeReport")]
        public IList<SelectListItem> DdTypeReport
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();
                var dicTrEnt = new Dictionary<string, string>();

                // The calls do not depend on each other. The resulting options are whatever
                // entries the dictionary holds once all five have run.
                Packages.Common.Enums.SettingsEnum.TipoRelatorio.Clientes.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoRelatorio.Parceiros.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoRelatorio.Pontos.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoRelatorio.Saldo.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoRelatorio.Transacoes.To(dicTrEnt);

                // Keys become Value and texts become Text with no change.
                foreach (var item in dicTrEnt)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Values are integer literals formatted with ToString, giving "1" to "12" and "14" to
        /// "16"; no option carries "13". Text comes from each StatusPedidoWBuy description, so
        /// labels follow the enum while the codes stay fixed here.
        /// </summary>
        [JsonProperty("DdWBuy")]
        public IList<SelectListItem> DdWBuy
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = 1.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.IniciandoPedido.GetDescription() },
                    new SelectListItem() { Value = 2.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.AguardandoProcessamento.GetDescription() },
                    new SelectListItem() { Value = 3.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.AguardandoPagamento.GetDescription() },
                    new SelectListItem() { Value = 4.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PagamentoDevolvido.GetDescription() },
                    new SelectListItem() { Value = 5.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoEntregue.GetDescription() },
                    new SelectListItem() { Value = 6.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PagamentoAprovado.GetDescription() },
                    new SelectListItem() { Value = 7.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.Cancelado.GetDescription() },
                    new SelectListItem() { Value = 8.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.CanceladoPeloCliente.GetDescription() },
                    new SelectListItem() { Value = 9.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoAguardandoSeparacaoPicking.GetDescription() },
                    new SelectListItem() { Value = 10.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoSemSaldo.GetDescription() },
                    new SelectListItem() { Value = 11.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoDespachado.GetDescription() },
                    new SelectListItem() { Value = 12.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoEntreguePostagem.GetDescription() },
                    new SelectListItem() { Value = 14.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoAguardandoRomaneio.GetDescription() },
                    new SelectListItem() { Value = 15.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoImportadoSistemaExpedicao.GetDescription() },
                    new SelectListItem() { Value = 16.ToString(), Text = Packages.Common.Enums.SettingsEnum.StatusPedidoWBuy.PedidoParcialmenteCancelado.GetDescription() }
                };
            }
        }

        /// <summary>
        /// Four TipoEmail values go through the same dictionary-and-copy steps as DdTypeReport,
        /// with no preselection.
        /// </summary>
        [JsonProperty("DdTypeEmail")]
        public IList<SelectListItem> DdTypeEmail
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();
                var dicTrEnt = new Dictionary<string, string>();

                Packages.Common.Enums.SettingsEnum.TipoEmail.AtualizacaoCadastral.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoEmail.AlertasDeEventos.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoEmail.AtualizacaoPontos.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoEmail.InicioCampanha.To(dicTrEnt);

                foreach (var item in dicTrEnt)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Built the same way from four TipoGamificacao values, with a new list on every read.
        /// </summary>
        [JsonProperty("DdGamification")]
        public IList<SelectListItem> DdGamification
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();
                var dicTrEnt = new Dictionary<string, string>();

                Packages.Common.Enums.SettingsEnum.TipoGamificacao.Diario.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoGamificacao.Missao.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoGamificacao.Semanal.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.TipoGamificacao.Simples.To(dicTrEnt);

                foreach (var item in dicTrEnt)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Seventeen App values feed one dictionary. The list gets one option per distinct key
        /// those To calls produce, in the dictionary's enumeration order.
        /// </summary>
        [JsonProperty("DdApps")]
        public IList<SelectListItem> DdApps
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();
                var dicTrEnt = new Dictionary<string, string>();

                // Extending the list means adding one more To call in this block; the copy loop
                // below needs no change.
                Packages.Common.Enums.SettingsEnum.App.Facebook.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.Web.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.VendasWeb.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.MembersArea.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.MembersApp.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.Totem.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.Apuracao.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.Administrador.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.Operacional.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.WebServices.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemV2.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemTray.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemSurpreenda.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemAlcis.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemHeliconia.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemInterstate.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.App.TotemV3.To(dicTrEnt);

                foreach (var item in dicTrEnt)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Copies the ListarStatusWooCommerce collection as it is, keys into Value and values into
        /// Text, in that collection's enumeration order.
        /// </summary>
        [JsonProperty("DdWooCommerceStatus")]
        public IList<SelectListItem> DdWooCommerceStatus
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();

                // Key and Value must be strings here, since they are assigned directly to
                // SelectListItem's string properties.
                foreach (var item in Packages.Common.Enums.SettingsEnum.ListarStatusWooCommerce)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value,
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Copies ListarStatusJetNeo like the other collection-based lists, except for how the
        /// Value is formed.
        /// </summary>
        [JsonProperty("DdJetNeo")]
        public IList<SelectListItem> DdJetNeo
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();

                foreach (var item in Packages.Common.Enums.SettingsEnum.ListarStatusJetNeo)
                {
                    // Each key is lower-cased with the current culture before it becomes the
                    // Value, while Text keeps the collection value unchanged. A key "Paid" would
                    // post as "paid".
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key.ToLower(),
                        Text = item.Value,
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Copies ListarStatusMagento unchanged, key to Value and value to Text.
        /// </summary>
        [JsonProperty("DdMagentoStatus")]
        public IList<SelectListItem> DdMagentoStatus
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();

                foreach (var item in Packages.Common.Enums.SettingsEnum.ListarStatusMagento)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value,
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Copies ListarStatusIrroba unchanged, key to Value and value to Text.
        /// </summary>
        [JsonProperty("DdIrrobaStatus")]
        public IList<SelectListItem> DdIrrobaStatus
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();

                foreach (var item in Packages.Common.Enums.SettingsEnum.ListarStatusIrroba)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value,
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Draws on ListarSituacaoMagento, a separate collection from the Magento status list
        /// above, so the two drop-downs can hold different options.
        /// </summary>
        [JsonProperty("DdMagentoSituation")]
        public IList<SelectListItem> DdMagentoSituation
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();

                foreach (var item in Packages.Common.Enums.SettingsEnum.ListarSituacaoMagento)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value,
                    });
                }

                return lTrEntidade;
            }
        }

        /// <summary>
        /// Value and Text are the same Portuguese phrase, so the posted value is the label itself.
        /// Editing a label changes what a form submits.
        /// </summary>
        [JsonProperty("DdReversalReason")]
        public IList<SelectListItem> DdReversalReason
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "Pontuação Duplicada",Text = "Pontuação Duplicada" },
                    new SelectListItem() { Value = "Pontuação Indevida", Text = "Pontuação Indevida"},
                    new SelectListItem() { Value = "Cliente Inativo", Text = "Cliente Inativo"},
                    new SelectListItem() { Value = "Programa Cancelado", Text = "Programa Cancelado"},
                };
            }
        }

        /// <summary>
        /// Values are lowercase snake_case codes with Portuguese labels, fixed here and not tied to
        /// any enum.
        /// </summary>
        [JsonProperty("DdTiny")]
        public IList<SelectListItem> DdTiny
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "aberto",Text = "Em aberto" },
                    new SelectListItem() { Value = "aprovado", Text = "Aprovado"},
                    new SelectListItem() { Value = "preparando_envio", Text = "Preparando envio"},
                    new SelectListItem() { Value = "faturado", Text = "Faturado (atendido)"},
                    new SelectListItem() { Value = "pronto_envio", Text = "Pronto para envio"},
                    new SelectListItem() { Value = "enviado", Text = "Enviado"},
                    new SelectListItem() { Value = "entregue", Text = "Entregue"},
                    new SelectListItem() { Value = "cancelado", Text = "Cancelado"},
                };
            }
        }
        /// <summary>
        /// Besides order states, the list holds "any" and "unpaid", whose labels describe groups of
        /// states, so not every Value names a single status.
        /// </summary>
        [JsonProperty("DdShopify")]
        public IList<SelectListItem> DdShopify
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "authorized",Text = "Autorizado" },
                    new SelectListItem() { Value = "pending",Text = "Pendente" },
                    new SelectListItem() { Value = "paid",Text = "Pago" },
                    new SelectListItem() { Value = "partially_paid",Text = "Parcialmente Pago" },
                    new SelectListItem() { Value = "refunded",Text = "Reembolsado" },
                    new SelectListItem() { Value = "voided",Text = "Anulado" },
                    new SelectListItem() { Value = "partially_refunded",Text = "Parcialmente Reembolsado" },
                    new SelectListItem() { Value = "any",Text = "Qualquer status" },
                    new SelectListItem() { Value = "unpaid",Text = "Não pagos" },
                };
            }
        }
        /// <summary>
        /// Three fixed pairs; "closed" is shown as "Arquivado".
        /// </summary>
        [JsonProperty("DdNuvem")]
        public IList<SelectListItem> DdNuvem
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "open",Text = "Em aberto" },
                    new SelectListItem() { Value = "closed",Text = "Arquivado" },
                    new SelectListItem() { Value = "cancelled",Text = "Cancelado" },
                };
            }
        }
        /// <summary>
        /// The mapping differs from DdNuvem: here "archived" is labelled "Fechado", and the
        /// cancelled code is spelled "canceled". Values from the two lists are therefore not
        /// interchangeable.
        /// </summary>
        [JsonProperty("DdDooca")]
        public IList<SelectListItem> DdDooca
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "open", Text = "Aberto" },
                    new SelectListItem() { Value = "canceled",Text = "Cancelado" },
                    new SelectListItem() { Value = "archived",Text = "Fechado" },
                };
            }
        }
        /// <summary>
        /// The centro-oeste Value and Text both end in a space, so an exact comparison must include
        /// it: "centro-oeste " matches, "centro-oeste" does not.
        /// </summary>
        [JsonProperty("DdRegion")]
        public IList<SelectListItem> DdRegion
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "norte", Text = "Norte" },
                    new SelectListItem() { Value = "nordeste",Text = "Nordeste" },
                    new SelectListItem() { Value = "centro-oeste ",Text = "Centro-Oeste " },
                    new SelectListItem() { Value = "sudeste",Text = "Sudeste" },
                    new SelectListItem() { Value = "sul",Text = "Sul" },
                };
            }
        }
        /// <summary>
        /// The codes are not consecutive (1, 3, 5, 7, 17), so they cannot be derived from list
        /// position; each must match the code written here exactly.
        /// </summary>
        [JsonProperty("DdRevendedorDigital")]
        public IList<SelectListItem> DdRevendedorDigital
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "1", Text = "Aguardando Pagamento" },
                    new SelectListItem() { Value = "3", Text = "Enviado" },
                    new SelectListItem() { Value = "5", Text = "Entregue"},
                    new SelectListItem() { Value = "7", Text = "Cancelado" },
                    new SelectListItem() { Value = "17", Text = "Pagamento Aprovado" },
                };
            }
        }
        /// <summary>
        /// Serialized as "DdProfile", a different name from the C# property. The two Perfil values
        /// go through the dictionary-and-copy pattern with no preselection.
        /// </summary>
        [JsonProperty("DdProfile")]
        public IList<SelectListItem> DdPerfil
        {
            get
            {
                var lTrEntidade = new List<SelectListItem>();
                var dicTrEnt = new Dictionary<string, string>();

                // As elsewhere, the options are only what these two To calls write into the
                // dictionary.
                Packages.Common.Enums.SettingsEnum.Perfil.Comum.To(dicTrEnt);
                Packages.Common.Enums.SettingsEnum.Perfil.Vip.To(dicTrEnt);

                foreach (var item in dicTrEnt)
                {
                    lTrEntidade.Add(new SelectListItem()
                    {
                        Value = item.Key,
                        Text = item.Value
                    });
                }

                return lTrEntidade;
            }
        }
        /// <summary>
        /// Value is the literal status name, and Text is what ListarStatusXtech returns for that
        /// same name. Adding an entry means writing the new name in both places.
        /// </summary>
        [JsonProperty("DdStatusXtech")]
        public IList<SelectListItem> DdStatusXtech
        {
            get
            {
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = "Pending",  Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("Pending") },
                    new SelectListItem() { Value = "Processing", Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("Processing")},
                    new SelectListItem() { Value = "Delivered" , Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("Delivered")},
                    new SelectListItem() { Value = "SettingForShipping" , Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("SettingForShipping")},
                    new SelectListItem() { Value = "Shipped" , Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("Shipped")},
                    new SelectListItem() { Value = "NotPayed" , Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("NotPayed")},
                    new SelectListItem() { Value = "OnHold", Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("OnHold")},
                    new SelectListItem() { Value = "Cancelled" , Text = Packages.Common.Enums.SettingsEnum.ListarStatusXtech("Cancelled")},
                };
            }
        }

        /// <summary>
        /// AguardandoPagamento
        /// PagamentoDevolvido
        /// PedidoCancelado
        /// PedidoEfetuado
        /// PedidoEmAnalise
        /// PedidoEmDisputa
        /// PedidoEntregue
        /// PedidoEnviado
        /// PedidoPago
        /// PedidoProntoDaRetirada
        /// </summary>

        [JsonProperty("DdStatusLojaIntegrada")]
        public IList<SelectListItem> DdStatusLojaIntegrada
        {
            // The list follows the alphabetical order of the names, while the numeric Values jump
            // around (2, 7, 8, 9, 3, 6, 14, 11, 4, 13). The pairing of each name with its code
            // exists only in these lines.
            get
            {
                // Text comes from ListarStatusLojaIntegrada keyed by name. The Value is an integer
                // formatted with ToString, so PedidoPago posts "4".
                return new List<SelectListItem>()
                {
                    new SelectListItem() { Value = 2.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("AguardandoPagamento") },
                    new SelectListItem() { Value = 7.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PagamentoDevolvido") },
                    new SelectListItem() { Value = 8.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoCancelado") },
                    new SelectListItem() { Value = 9.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoEfetuado") },
                    new SelectListItem() { Value = 3.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoEmAnalise") },
                    new SelectListItem() { Value = 6.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoEmDisputa") },
                    new SelectListItem() { Value = 14.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoEntregue") },
                    new SelectListItem() { Value = 11.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoEnviado") },
                    new SelectListItem() { Value = 4.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoPago") },
                    new SelectListItem() { Value = 13.ToString(),  Text = Packages.Common.Enums.SettingsEnum.ListarStatusLojaIntegrada("PedidoProntoDaRetirada") }
                };
            }
        }
    }
}
