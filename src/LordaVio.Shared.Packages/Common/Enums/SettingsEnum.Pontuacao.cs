/*
 * Declares the numbered codes of the points engine: the kind of a points entry, its status, its
 * currency, where a sale was made, the integration partner and the payment or extra-point kind.
 * Each value's first name carries a [Description] with its display text, which GetDescription in
 * SettingsEnum.cs reads back. Many values also have extra names assigned from the first one. These
 * are the same number and not separate codes, so comparing, switching, casting or passing them to
 * To() treats them as one value. The numbering is separate in each enum, so the same word can
 * stand for different numbers in two enums.
 */
using System.ComponentModel;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Enumerations of the points engine (kind, status, currency, place of sale, partner, payment kind).</summary>
    public static partial class SettingsEnum
    {
        /// <summary>
        /// The kind of a points entry, numbered 1 to 65 with no 0 member. A field never set holds
        /// default(TipoPontucacao), an unnamed 0, and GetDescription falls back to ToString for it,
        /// giving "0". A new kind needs a number of its own, because assigning an existing number
        /// turns the new name into an alias of that kind.
        /// </summary>
        public enum TipoPontucacao
        {
            /// <summary>
            /// Only this first name carries the attribute. Its aliases get the same text because
            /// GetDescription matches fields by value, so
            /// TipoPontucacao.CadastrarNoClube.GetDescription() also returns "Cadastro".
            /// </summary>
            [Description("Cadastro")]
            Cadastro = 1,
            CadastrarNoClube = Cadastro,

            [Description("Aniversário")]
            Aniversario = 2,

            [Description("Indicação")]
            Indicacao = 3,

            [Description("Compra")]
            Compra = 4,
            /// <summary>
            /// These four extra names all equal 4. A switch can't have case labels for both Compra
            /// and Venda, since the compiler reports a duplicate case. Enum.ToString on the value
            /// may print any one of the five names, so display text should come from GetDescription
            /// and not from ToString.
            /// </summary>
            VENDA = Compra,
            Venda = Compra,
            PorCompra = Compra,
            Gold = Compra,

            [Description("Pesquisa NPS")]
            Pesquisa = 5,
            Questionario = Pesquisa,
            Nps = Pesquisa,

            [Description("Foto")]
            Foto = 6,
            MinhaFoto = Foto,
            FotoPerfilAtualizarPerfil = Foto,

            [Description("Vídeo")]
            Video = 7,

            [Description("Depoimento")]
            Depoimento = 8,
            DepoimentoPublicarDepoimento = Depoimento,

            [Description("Cupom")]
            Cupom = 9,
            EnvioDeCupom = Cupom,
            CUPOM = Cupom,
            CupomDesconto = Cupom,

            [Description("Facebook")]
            Facebook = 10,
            VerificarStatusFacebook = Facebook,

            [Description("Instagram")]
            Instagram = 11,
            VerificarStatusInstagram = Instagram,

            [Description("Newsletter")]
            Newsletter = 12,

            [Description("Tipo de pagamento")]
            TipoPagamento = 13,
            TipoDePagamento = TipoPagamento,

            [Description("Produto específico")]
            ProdutoEspecifico = 14,

            [Description("Nível")]
            Nivel = 15,

            [Description("Carrinho abandonado")]
            Carrinho = 16,
            CarrinhoAbandonado = Carrinho,

            [Description("Aniversário de cadastro")]
            AniversarioCadastro = 17,

            [Description("Resgate")]
            Resgate = 18,
            /// <summary>
            /// Bronze is an alias, so Bronze == Resgate and both describe as "Resgate".
            /// </summary>
            Bronze = Resgate,

            [Description("Estorno")]
            Estorno = 19,

            [Description("Visita")]
            Visita = 20,

            [Description("Aniversário anual")]
            EmailAniversarioAnual = 21,
            AniversarioAnual = EmailAniversarioAnual,

            [Description("WhatsApp")]
            WhatsApp = 22,

            [Description("Carnaval")]
            EmailCarnaval = 23,
            Carnaval = EmailCarnaval,

            [Description("Dia do Consumidor")]
            EmailDiaDoConsumidor = 24,
            DiaDoConsumidor = EmailDiaDoConsumidor,

            [Description("Dia Internacional da Mulher")]
            EmailDiaMulher = 25,
            DiaInternacionalDaMulher = EmailDiaMulher,

            [Description("Dia do Orgulho Nerd")]
            EmailDiaOrgulhoNerd = 26,
            DiaDoOrgulhoNerd = EmailDiaOrgulhoNerd,

            [Description("Páscoa")]
            EmailPascoa = 27,
            Pascoa = EmailPascoa,

            [Description("Dia do Frete Grátis")]
            EmailDiaDoFreteGratis = 28,
            DiaDoFreteGratis = EmailDiaDoFreteGratis,

            [Description("Dia das Mães")]
            EmailDiaDasMaes = 29,
            DiaDasMaes = EmailDiaDasMaes,

            [Description("Dia dos Namorados")]
            EmailDiaDosNamorados = 30,
            DiaDosNamorados = EmailDiaDosNamorados,

            [Description("Dia dos Pais")]
            EmailDiaDosPais = 31,
            DiaDoPais = EmailDiaDosPais,

            [Description("Dia do Cliente")]
            EmailDiaDoCliente = 32,
            DiaDoCliente = EmailDiaDoCliente,

            [Description("Dia das Crianças")]
            EmailDiaDasCriancas = 33,
            DiaDasCriancas = EmailDiaDasCriancas,

            [Description("Dia dos Solteiros")]
            EmailDiaDosSolteiros = 34,
            DiaDoSolteiro = EmailDiaDosSolteiros,

            [Description("Black Friday")]
            EmailBlackFriday = 35,
            BlackFriday = EmailBlackFriday,

            [Description("Cyber Monday")]
            EmailCyberMonday = 36,
            CyberMonday = EmailCyberMonday,

            /// <summary>
            /// The text comes from the description and not from the member name. This value and its
            /// alias MerryChristmas both display as "Feliz Natal".
            /// </summary>
            [Description("Feliz Natal")]
            EmailFelizAniversario = 37,
            MerryChristmas = EmailFelizAniversario,

            [Description("Feliz Ano Novo")]
            EmailFelizAnoNovo = 38,
            HappyNewYear = EmailFelizAnoNovo,

            [Description("Setembro Amarelo")]
            EmailSetembroAmarelo = 39,
            SetembroAmarelo = EmailSetembroAmarelo,

            [Description("Outubro Rosa")]
            EmailOutubroRosa = 40,
            OutubroRosa = EmailOutubroRosa,

            [Description("Novembro Azul")]
            EmailNovembroAzul = 41,
            NovembroAzul = EmailNovembroAzul,

            [Description("Consciência Negra")]
            EmailConscienciaNegra = 42,
            ConscienciaNegra = EmailConscienciaNegra,

            [Description("Dia do Soldado")]
            EmailDiaDosSoltados = 43,
            DiaDoSoldado = EmailDiaDosSoltados,

            [Description("Quem indicou")]
            QuemIndicou = 44,
            IndicacaoQuemIndicou = QuemIndicou,

            [Description("Cashback")]
            CashBack = 45,

            [Description("Compartilhamento")]
            Compartilhamento = 46,
            CompartilharFacebook = Compartilhamento,

            [Description("Conversão de indicação de amigo")]
            ConversaoIndicacaoAmigo = 47,

            [Description("Indicação aceita")]
            IndicacaoAceito = 48,

            [Description("Conteúdo")]
            Conteudo = 49,

            [Description("Resposta da pesquisa de satisfação")]
            RespostaPesquisaSatisfacao = 50,

            [Description("Resposta da enquete")]
            RespostaEnquete = 51,

            [Description("Missão perfil social")]
            MissaoPerfilSocial = 52,

            [Description("Missão perfil")]
            MissaoPerfil = 53,

            [Description("Conversão de indicação de amigo (extra)")]
            ConversaoIndicacaoAmigoExtra = 54,

            [Description("Visualizar perfil social")]
            VisualizarPerfilSocial = 55,

            [Description("Visualizar conteúdo exclusivo")]
            VisualizarConteudoExclusivo = 56,

            [Description("Convite de indicação de amigo")]
            IndicacaoAmigoConvite = 57,

            [Description("Inscrição")]
            Inscricao = 58,

            [Description("Niver")]
            Niver = 59,

            [Description("Desafio")]
            Desafio = 60,

            [Description("Extrato")]
            Extrato = 61,

            [Description("Resgate com pontos + dinheiro")]
            ResgateComCompraPontosMaisDinheiro = 62,

            [Description("Devolução de valor")]
            DevolverValor = 63,

            [Description("Prêmio")]
            Premio = 64,

            /// <summary>
            /// Every number from 1 through 65 is named, so any int in that range cast to
            /// TipoPontucacao has a description.
            /// </summary>
            [Description("Sistema")]
            Sistema = 65
        }

        /// <summary>
        /// The status of a points entry, 1 to 13. Estorno, Percentual and Confirmado are aliases of
        /// Estornado, Porcentagem and Aprovado, so a check written with either name matches the
        /// same entries.
        /// </summary>
        public enum StatusPontuacao
        {
            [Description("Débito")]
            Debito = 1,

            [Description("Crédito")]
            Credito = 2,

            [Description("Estornado")]
            Estornado = 3,
            /// <summary>
            /// StatusPontuacao.Estorno is 3, while TipoPontucacao.Estorno is 19. They are different
            /// enum types, so the compiler won't compare them without a cast, and casting the
            /// number across the two types gives a different member.
            /// </summary>
            Estorno = Estornado,

            [Description("Unificado")]
            Unificado = 4,

            [Description("Porcentagem")]
            Porcentagem = 5,
            Percentual = Porcentagem,

            [Description("Pendente")]
            Pendente = 6,

            [Description("Aprovado")]
            Aprovado = 7,
            Confirmado = Aprovado,

            [Description("Cancelado")]
            Cancelado = 8,

            [Description("Ativo")]
            Ativo = 9,

            [Description("Cheque presente")]
            ChequePresente = 10,

            [Description("Postado")]
            Postado = 11,

            [Description("Disponível")]
            Disponivel = 12,

            [Description("Validada")]
            Validada = 13
        }

        /// <summary>
        /// The currency of an amount, points (1) or reais (2). PONTO and BRL are aliases, so
        /// TipoMoeda.BRL.GetDescription() returns "Real".
        /// </summary>
        public enum TipoMoeda
        {
            [Description("Ponto")]
            Ponto = 1,
            PONTO = Ponto,

            [Description("Real")]
            Real = 2,
            BRL = Real
        }

        /// <summary>
        /// Where a sale was recorded, 1 to 19. Several members display a text that differs from
        /// their name (Manual shows "Outros", AppsVue shows "PDV", AppsAdmZenreRixCelular shows
        /// "Celular"). A text seen on screen therefore maps back to its member through the
        /// description, not the name.
        /// </summary>
        public enum LocalVenda
        {
            [Description("Outros")]
            Manual = 1,
            Outros = Manual,

            [Description("Administrador")]
            AppsAdmZenreRix = 2,
            Admin = AppsAdmZenreRix,

            [Description("Tablet")]
            AppsAdmZenreRixTablet = 3,
            Tablet = AppsAdmZenreRixTablet,

            [Description("Celular")]
            AppsAdmZenreRixCelular = 4,
            Telefone = AppsAdmZenreRixCelular,

            [Description("E-commerce / API")]
            AppsServices = 5,
            ECommerce = AppsServices,
            Ecommerce = AppsServices,

            [Description("ERP")]
            AppsServicesERP = 6,
            ERP = AppsServicesERP,

            [Description("PDV")]
            AppsVue = 7,
            PDV = AppsVue,

            [Description("Carrinho")]
            Carrinho = 8,

            [Description("Plugin")]
            Plugin = 9,

            [Description("Plataforma")]
            Plataforma = 10,
            PLATAFORMA = Plataforma,

            [Description("Prêmio cupom")]
            PremioCupom = 11,

            [Description("Resgate do cliente")]
            RESGATE_CLIENTE = 12,

            /// <summary>
            /// LocalVenda.Magento (13) and Parceiros.Magento (15) share a name but not a number.
            /// WooCommerce (14 and 12) and Shopify (19 and 28) differ in the same way. So casting a
            /// LocalVenda to Parceiros by its int changes the member: LocalVenda.Magento cast
            /// becomes Parceiros.Betalabs.
            /// </summary>
            [Description("Magento")]
            Magento = 13,

            [Description("WooCommerce")]
            WooCommerce = 14,

            [Description("Sistema de filiais")]
            SistemaFiliais = 15,

            [Description("Sistema híbrido")]
            SistemaHibrido = 16,

            [Description("Lojaxxi")]
            Lojaxxi = 17,

            [Description("Offline")]
            Offline = 18,

            [Description("Shopify")]
            Shopify = 19
        }

        /// <summary>
        /// The integration partner. Nenhum is 0, so a field never set reads as "Nenhum" and not as
        /// an unnamed number.
        /// </summary>
        public enum Parceiros
        {
            [Description("Nenhum")]
            Nenhum = 0,

            /// <summary>
            /// Interno displays as "LordaVio". LojaMista and LordaVio are the same value 1.
            /// </summary>
            [Description("LordaVio")]
            Interno = 1,
            LojaMista = Interno,
            LordaVio = Interno,

            [Description("Tray")]
            Tray = 2,
            TRAY = Tray,

            [Description("Tray Corp")]
            TrayCorp = 3,

            [Description("Vtex")]
            Vtex = 4,

            /// <summary>
            /// JetNeo displays as "Jet", and VtexJet is its alias. It is a different value from
            /// Vtex (4).
            /// </summary>
            [Description("Jet")]
            JetNeo = 5,
            VtexJet = JetNeo,

            [Description("WBuy")]
            WBuy = 6,
            Wbuy = WBuy,

            [Description("Xtech")]
            Xtech = 7,

            [Description("Xtech (nova)")]
            NewXTech = 8,

            [Description("BW Center")]
            BWCenter = 9,
            BwCenter = BWCenter,

            [Description("Loja Integrada")]
            LojaIntegrada = 10,

            [Description("Nuvemshop")]
            NuvemShop = 11,
            /// <summary>
            /// The lowercase alias lets a case-sensitive Enum.Parse of "nuvemshop" succeed. Both
            /// names give 11.
            /// </summary>
            nuvemshop = NuvemShop,

            [Description("WooCommerce")]
            WooCommerce = 12,
            Woo = WooCommerce,

            [Description("Betalabs")]
            Betalabs = 13,

            [Description("Bling")]
            Bling = 14,

            [Description("Magento")]
            Magento = 15,

            [Description("Vhsys")]
            Vhsys = 16,

            [Description("Tiny")]
            Tiny = 17,

            [Description("Dooca")]
            Dooca = 18,

            [Description("Eccosys")]
            Eccosys = 19,

            [Description("Vnda")]
            Vnda = 20,

            [Description("E-Com Plus")]
            EcomPlus = 21,

            [Description("Yampi")]
            Yampi = 22,

            [Description("Simplo7")]
            Simplo7 = 23,

            [Description("CartPanda")]
            CartPanda = 24,

            [Description("Omie")]
            Omie = 25,

            [Description("Kruzer")]
            Kruzer = 26,

            [Description("Irroba")]
            Irroba = 27,

            [Description("Shopify")]
            Shopify = 28,

            [Description("Loja física")]
            PontoAutenticacao = 29
        }

        /// <summary>Payment kinds that can earn extra points, and the other extra-point kinds.</summary>
        public enum TipoPontuacaoExtra
        {
            /// <summary>
            /// Normal is 0, the default of a field of this type, so an unset field reads as
            /// "Normal".
            /// </summary>
            [Description("Normal")]
            Normal = 0,

            [Description("Boleto")]
            Boleto = 1,
            /// <summary>
            /// Billet, CartaoCredito and Dinheiro are aliases of 1, 2 and 4. Their descriptions
            /// come from Boleto, Cartao and Cash, the names declared first.
            /// </summary>
            Billet = Boleto,

            [Description("Cartão de crédito")]
            Cartao = 2,
            CartaoCredito = Cartao,

            [Description("Cartão de débito")]
            CartaoDebito = 3,

            [Description("Dinheiro")]
            Cash = 4,
            Dinheiro = Cash,

            [Description("Pix")]
            Pix = 5,

            [Description("PayPal")]
            Paypal = 6,

            [Description("Depósito")]
            Deposito = 7,

            [Description("Cheque")]
            Cheque = 8,

            [Description("Auxílio carência")]
            AuxilioCarencia = 9,

            [Description("Transferência")]
            Transferencia = 10,

            [Description("À vista")]
            A_Vista = 11,

            [Description("Perfil social")]
            PerfilSocial = 12,

            [Description("Desafio")]
            Desafio = 13,

            [Description("Niver do amigo")]
            NiverAmigo = 14,

            [Description("Ponto como cash")]
            PontoComoCash = 15,

            [Description("Cashback")]
            CashBack = 16,

            /// <summary>
            /// Values run from 0 to 17 without gaps, so putting every member through To() yields
            /// the keys "0" to "17", each once, since aliases overwrite their own key with the same
            /// text.
            /// </summary>
            [Description("Pontuação expirada")]
            PontuacaoExpirada = 17
        }
    }
}
