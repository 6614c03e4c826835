/*
 * Declares the shop, user, gamification, e-mail and report enumerations of the partial
 * SettingsEnum class. Each named member carries a System.ComponentModel Description with its
 * Portuguese display text. Several enums give many names to one number, and only the first name of
 * such a group carries the attribute, so reading the Description through an alias's own field
 * finds none. Because aliased values are equal, ToString may return any of their names, and a
 * switch cannot hold case labels for two names of one value. TipoPesquisa and
 * DisparoTemporarioTipoEnum take their numbers from members here, so renumbering a member changes
 * them too.
 */
using System.ComponentModel;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Enumerations of shops, users, apps, gamification and e-mails.</summary>
    public static partial class SettingsEnum
    {
        /// <summary>The apps a shop has (rules, "my apps", plugins, subscriptions). 0 = not informed.</summary>
        public enum App
        {
            /// <summary>
            /// Undefined is 0, which is also default(App), so an App field that is never set reads
            /// as "Não informado".
            /// </summary>
            [Description("Não informado")]
            Undefined = 0,

            [Description("Programa de fidelidade")]
            ProgramaFidelidade = 1,
            /// <summary>
            /// Every name from Fidelidade down to Inicial equals 1. Parsing "Admin", "Web" or
            /// "Ponto" therefore yields ProgramaFidelidade, and after conversion the code cannot
            /// tell which name was used.
            /// </summary>
            Fidelidade = ProgramaFidelidade,
            FidelizaAi = ProgramaFidelidade,
            LordaVio = ProgramaFidelidade,
            PainelLojista = ProgramaFidelidade,
            Web = ProgramaFidelidade,
            Site = ProgramaFidelidade,
            Mobile = ProgramaFidelidade,
            Dashboard = ProgramaFidelidade,
            Admin = ProgramaFidelidade,
            ADM = ProgramaFidelidade,
            Ponto = ProgramaFidelidade,
            Inicial = ProgramaFidelidade,

            [Description("Bufunfa Extra")]
            Extra = 2,
            /// <summary>
            /// Bufunfa is only a second name for Extra (2) and has no Description of its own.
            /// </summary>
            Bufunfa = Extra,

            [Description("NPS")]
            NPS = 3,

            [Description("Personalizar app")]
            PersonalizarApp = 4,

            [Description("Eleve360 Resgatar")]
            Eleve360Resgatar = 5,

            [Description("Adicionar cartão fidelidade")]
            AdicionarCartaoFidelidade = 6,

            [Description("Resgatar")]
            Resgatar = 7,

            [Description("Resgatar com saldo em conta")]
            ResgatarComSaldoEmConta = 8,

            [Description("Autoatendimento")]
            Autoatendimento = 9,

            [Description("Gira Captação")]
            GiraCaptacao = 10,

            [Description("Facebook")]
            Facebook = 11,

            [Description("Vendas web")]
            VendasWeb = 12,

            [Description("Área de membros")]
            MembersArea = 13,

            [Description("App de membros")]
            MembersApp = 14,

            [Description("Totem")]
            Totem = 15,

            [Description("Apuração")]
            Apuracao = 16,

            [Description("Administrador")]
            Administrador = 17,

            [Description("Operacional")]
            Operacional = 18,

            [Description("Web services")]
            WebServices = 19,

            /// <summary>
            /// The Totem variants run from 15 to 26 without gaps, each one a separate app with its
            /// own number.
            /// </summary>
            [Description("Totem V2")]
            TotemV2 = 20,

            [Description("Totem Tray")]
            TotemTray = 21,

            [Description("Totem Surpreenda")]
            TotemSurpreenda = 22,

            [Description("Totem Alcis")]
            TotemAlcis = 23,

            [Description("Totem Heliconia")]
            TotemHeliconia = 24,

            [Description("Totem Interstate")]
            TotemInterstate = 25,

            /// <summary>
            /// TotemV3 = 26 is the highest App value.
            /// </summary>
            [Description("Totem V3")]
            TotemV3 = 26
        }

        /// <summary>Login app of the shop services (ILojaAplicativoService.Aplicativo; 1 is the default login).</summary>
        public enum Aplicativo
        {
            [Description("Clientes Felizes")]
            ClientesFelizes = 1,

            [Description("GiraLead")]
            GiraLead = 2
        }

        /// <summary>
        /// Aplicativos.Fidelidade, Aplicativo.ClientesFelizes and App.ProgramaFidelidade are all 1,
        /// but they are distinct types. Moving a value between them needs an int cast.
        /// </summary>
        public enum Aplicativos
        {
            [Description("Fidelidade")]
            Fidelidade = 1
        }

        /// <summary>Profile of a shop or user account; 3 is the shop's customer (member).</summary>
        public enum Perfil
        {
            /// <summary>
            /// Perfil ends at Gerente = 9. Profile.Atendente uses 10 for the same role claim, so a
            /// new Perfil member must not take 10.
            /// </summary>
            [Description("Master")]
            Master = 1,

            /// <summary>
            /// The Description of Loja is "Comum", which matches its alias Comum rather than its
            /// own name. ParceiroLojista is a third name for 2.
            /// </summary>
            [Description("Comum")]
            Loja = 2,
            Comum = Loja,
            ParceiroLojista = Loja,

            /// <summary>
            /// membro_cliente is lower case. Enum.Parse without ignoreCase matches it only when
            /// written exactly so, though Cliente and UsuarioFinal give the same 3.
            /// </summary>
            [Description("Membro")]
            Membro = 3,
            Cliente = Membro,
            membro_cliente = Membro,
            UsuarioFinal = Membro,

            [Description("VIP")]
            Vip = 4,

            [Description("Administrador")]
            Administrador = 5,

            [Description("Usuário")]
            Usuario = 6,

            [Description("Chefe de vendas")]
            ChefeVendas = 7,

            [Description("Vendedor")]
            Vendedor = 8,

            [Description("Gerente")]
            Gerente = 9
        }

        /// <summary>1 - M, 2 - F, 3 - not informed.</summary>
        public enum Sexo
        {
            [Description("Masculino")]
            Masculino = 1,
            /// <summary>
            /// M, MASCULINO and Masculino all parse to 1 under a case-sensitive Enum.Parse.
            /// "masculino" in lower case matches none of them unless ignoreCase is set.
            /// </summary>
            M = Masculino,
            MASCULINO = Masculino,

            [Description("Feminino")]
            Feminino = 2,
            F = Feminino,
            FEMININO = Feminino,

            /// <summary>
            /// Eight names, Banido included, share 3, so each of them is displayed as "Não
            /// informado".
            /// </summary>
            [Description("Não informado")]
            Outros = 3,
            Outro = Outros,
            Others = Outros,
            NaoInformado = Outros,
            Nao_informado = Outros,
            Indefinido = Outros,
            Undefined = Outros,
            Banido = Outros
        }

        /// <summary>Gamification kinds (and the rule frequencies of the older drop-down). 0 = none.</summary>
        public enum TipoGamificacao
        {
            /// <summary>
            /// NENHUM = 0 is the default, so a gamification kind that is never set means none.
            /// </summary>
            [Description("Nenhum")]
            NENHUM = 0,
            None = NENHUM,

            [Description("Foto enviada")]
            FotoPerfil = 1,
            /// <summary>
            /// FOTO_ENVIADA, FOTO and Photo are extra spellings of FotoPerfil (1). Their upper-case
            /// and English forms let those texts parse to the same kind.
            /// </summary>
            FOTO_ENVIADA = FotoPerfil,
            FOTO = FotoPerfil,
            Photo = FotoPerfil,

            [Description("Depoimento")]
            Depoimento = 2,
            DEPOIMENTO = Depoimento,
            Testimony = Depoimento,

            [Description("Cupom encontrado")]
            CupomDesconto = 3,
            CUPOM_ENCONTRADO = CupomDesconto,
            CUPOM = CupomDesconto,
            Coupon = CupomDesconto,

            [Description("Compartilhamento")]
            CompartilhamentoCupom = 4,
            /// <summary>
            /// Compartilhamento is a shorter name for CompartilhamentoCupom (4).
            /// </summary>
            Compartilhamento = CompartilhamentoCupom,

            [Description("NPS")]
            NPS = 5,

            [Description("Indicação")]
            Indication = 6,

            [Description("Prêmio")]
            Award = 7,

            [Description("Diário")]
            Diario = 8,

            [Description("Missão")]
            Missao = 9,

            [Description("Semanal")]
            Semanal = 10,

            [Description("Simples")]
            Simples = 11,

            [Description("Inscrição")]
            Inscricao = 12,

            [Description("Niver")]
            Niver = 13,

            [Description("Conteúdo exclusivo")]
            ConteudoExclusivo = 14,

            [Description("Enquete / pesquisa de satisfação")]
            EnquetePesquisaSatisfacao = 15,

            [Description("Missão perfil social")]
            MissaoPerfilSocial = 16,

            /// <summary>
            /// MissaoPerfil is 17 here but 53 in TipoEmail, so the same name maps to different
            /// numbers in the two enums.
            /// </summary>
            [Description("Missão perfil")]
            MissaoPerfil = 17
        }

        /// <summary>
        /// E-mail templates. 1 to 11 keep the numbers of the domain's older Entities.TipoEmail
        /// (welcome, password, birthday, balance, redemption, ... referral).
        /// </summary>
        public enum TipoEmail
        {
            /// <summary>
            /// Bemvindo and BemVindo differ only in case and both equal 1, so either spelling
            /// parses case-sensitively. RegraCadastrarMembroClube is a third name for the same 1.
            /// </summary>
            [Description("Bem-vindo")]
            Bemvindo = 1,
            BemVindo = Bemvindo,
            RegraCadastrarMembroClube = Bemvindo,

            [Description("Recuperar senha")]
            RecuperarSenha = 2,

            [Description("Aniversário")]
            Aniversario = 3,

            [Description("Saldo de pontos")]
            Extrato = 4,
            SaldoDePontos = Extrato,
            UtilizarSaldo = Extrato,

            /// <summary>
            /// DisparoTemporarioTipoEnum.Resgate is defined as (int)Resgate, so renumbering this
            /// member also changes the kind stored on queued e-mails. UtilizarAcumularPonto shares
            /// the same 5.
            /// </summary>
            [Description("Resgate")]
            Resgate = 5,
            UtilizarAcumularPonto = Resgate,

            [Description("Bem-vindo sem saldo")]
            BemvindoSemSaldo = 6,

            [Description("Aniversário sem saldo")]
            AniversarioSemSaldo = 7,

            [Description("Saldo sem pontos")]
            ExtratoSemSaldo = 8,

            /// <summary>
            /// 9 and 10 are not used, so (TipoEmail)9 is an unnamed value and Enum.IsDefined
            /// returns false for it.
            /// </summary>
            [Description("Indicação")]
            Indicacao = 11,
            RegraIndicacao = Indicacao,

            [Description("Novo login")]
            NovoLogin = 12,

            [Description("Confirmar e-mail")]
            ConfirmarEmail = 13,

            [Description("Aniversário da loja")]
            AniversarioLoja = 14,

            [Description("Natal")]
            Natal = 15,

            [Description("Carnaval")]
            Carnaval = 16,

            [Description("Dia das Mulheres")]
            DiaDasMulheres = 17,

            [Description("Aniversário do cliente")]
            AniversarioCliente = 18,

            [Description("Black Friday")]
            BlackFriday = 19,

            [Description("Páscoa")]
            Pascoa = 20,

            [Description("Frete grátis")]
            FreteGratis = 21,

            [Description("Dia das Mães")]
            DiaDasMaes = 22,

            [Description("Dia dos Namorados")]
            DiaDosNamorados = 23,

            [Description("Dia dos Pais")]
            DiaDosPais = 24,

            [Description("Dia do Consumidor")]
            DiaDoConsumidor = 25,

            [Description("Dia das Crianças")]
            DiaDasCriancas = 26,

            [Description("Dia dos Solteiros")]
            DiaDosSolteiros = 27,

            [Description("Véspera de Natal")]
            ChristmasEve = 28,

            [Description("Feliz Natal")]
            Christmas = 29,

            [Description("Véspera de Ano Novo")]
            HappyNewYearEve = 30,

            [Description("Feliz Ano Novo")]
            HappyNewYear = 31,

            [Description("Desafio do cliente")]
            DesafioClienteDBC = 32,

            [Description("Outubro Rosa")]
            OutubroRosa = 33,

            [Description("Novembro Azul")]
            NovembroAzul = 34,

            [Description("Dezembro Vermelho")]
            DezembroVermelho = 35,

            [Description("Dia do Soldado")]
            DiaDosSoldados = 36,

            [Description("Convite para a comunidade")]
            ConviteComunidade = 37,

            [Description("Atualização cadastral")]
            AtualizacaoCadastral = 38,

            [Description("Alertas de eventos")]
            AlertasDeEventos = 39,

            [Description("Atualização de pontos")]
            AtualizacaoPontos = 40,

            [Description("Início de campanha")]
            InicioCampanha = 41,

            /// <summary>
            /// The numbers jump from InicioCampanha = 41 to 50, leaving 42 to 49 undefined.
            /// </summary>
            [Description("Automação")]
            Automacao = 50,

            [Description("Configuração de e-mail")]
            ConfiguracaoEmail = 51,

            [Description("Convite")]
            Convite = 52,

            [Description("Missão perfil")]
            MissaoPerfil = 53,

            [Description("Missão perfil completo")]
            MissaoPerfilCompleto = 54,

            [Description("Desafio")]
            Desafio = 55,

            [Description("Geral")]
            Geral = 56,

            [Description("Conteúdo exclusivo")]
            ConteudoExclusivo = 57,

            [Description("Pesquisa de satisfação")]
            PesquisaSatisfacao = 58,

            [Description("Enquete")]
            Enquete = 59,

            [Description("Perfil social")]
            PerfilSocial = 60,

            [Description("Videoaulas")]
            VideoAulas = 61,

            [Description("Vendedores")]
            Vendedores = 62,

            [Description("Chave de API")]
            ApiKey = 63,

            /// <summary>
            /// Analytics = 64 is an e-mail template number and is unrelated to the separate
            /// Analytics enum further down.
            /// </summary>
            [Description("Analytics")]
            Analytics = 64,

            [Description("Formulário")]
            Formulario = 65,

            [Description("Banners")]
            Banners = 66,

            [Description("Mensageria")]
            Mensageria = 67,

            [Description("Plano")]
            Plan = 68,

            [Description("Mídia")]
            Midia = 69,

            [Description("Membro")]
            Membro = 70,

            [Description("Customização")]
            Customizacao = 71,

            [Description("Versão")]
            Versao = 72,

            [Description("Gamificação")]
            Gamificacao = 73,

            [Description("Modal")]
            Modal = 74,

            [Description("Prêmio")]
            Premio = 75,

            [Description("Relatório")]
            Relatorio = 76,

            [Description("Integração")]
            Integracao = 77,

            [Description("Usuário")]
            Usuario = 78,

            [Description("Afiliado")]
            Afiliado = 79,

            [Description("Cupom")]
            Cupom = 80,

            [Description("NPS")]
            Nps = 81,

            /// <summary>
            /// Segmento = 82 is the highest TipoEmail value.
            /// </summary>
            [Description("Segmento")]
            Segmento = 82
        }

        /// <summary>The kind of a shop's quiz (LojaQuiz.Tipo): 1 is the shop's points quiz.</summary>
        public enum TipoQuiz
        {
            [Description("Resgatar")]
            Resgatar = 1
        }

        public enum TipoPesquisa
        {
            /// <summary>
            /// The cast is needed because a member of one enum cannot be initialised with a member
            /// of another enum type. PorPontos therefore equals 1.
            /// </summary>
            [Description("Por pontos")]
            PorPontos = (int)TipoQuiz.Resgatar
        }

        /// <summary>The services that add a member, chosen by this text (IMembroClienteTipoService.Tipo).</summary>
        public enum MembroClienteTipo
        {
            /// <summary>
            /// The Description texts are lower case and hyphenated ("painel-cliente"), unlike the
            /// member names. A lookup by this text must match the Description and not the name
            /// PainelCliente.
            /// </summary>
            [Description("processo")]
            Processo = 1,

            [Description("pedido")]
            Pedido = 2,

            [Description("painel")]
            Painel = 3,

            [Description("painel-cliente")]
            PainelCliente = 4
        }

        /// <summary>Referral coupon kind (the shop's setting TipoCupom: 0 fixed value, 1 percentage).</summary>
        public enum TipoCupom
        {
            /// <summary>
            /// Price is 0, which is also default(TipoCupom), so an unset coupon kind is a fixed
            /// value. Cupom = 2 lies outside the 0/1 pair of the shop setting.
            /// </summary>
            [Description("Valor (R$)")]
            Price = 0,

            [Description("Desconto (%)")]
            Percent = 1,

            [Description("Cupom")]
            Cupom = 2
        }

        public enum TipoIndicacao
        {
            [Description("Amigo")]
            Amigo = 1,

            [Description("Cupom")]
            Cupom = 2,

            [Description("Link")]
            Link = 3
        }

        public enum TipoEnvioSms
        {
            /// <summary>
            /// The SMS send kinds run from 1 to 14 without gaps, and none of them share a number.
            /// </summary>
            [Description("Automação")]
            Automacao = 1,

            [Description("Agendado")]
            Agendado = 2,

            [Description("Manual")]
            Manual = 3,

            [Description("Convite")]
            Convite = 4,

            [Description("Indicação")]
            Indicacao = 5,

            [Description("Desafio")]
            Desafio = 6,

            [Description("Geral")]
            Geral = 7,

            [Description("Niver do amigo")]
            NiverAmigo = 8,

            [Description("Perfil social")]
            PerfilSocial = 9,

            [Description("Conteúdo exclusivo")]
            ConteudoExclusivo = 10,

            [Description("Enquete / pesquisa de satisfação")]
            EnquetePesquisaSatisfacao = 11,

            [Description("Missão perfil social")]
            MissaoPerfilSocial = 12,

            [Description("Missão perfil completo")]
            MissaoPerfilCompleto = 13,

            [Description("Niver")]
            Niver = 14
        }

        public enum Analytics
        {
            /// <summary>
            /// This enum shares its name with TipoEmail.Analytics, but its values (1 to 6) are
            /// event kinds and have nothing to do with that template.
            /// </summary>
            [Description("Visualização do perfil social")]
            ViewPerfilSocial = 1,

            [Description("Carrinho abandonado")]
            CarrinhoAbandonado = 2,

            [Description("NPS")]
            Nps = 3,

            [Description("Compartilhar no WhatsApp")]
            CompartilharWhatsapp = 4,

            [Description("Compartilhar no Facebook")]
            CompartilharFacebook = 5,

            [Description("Compartilhar no Twitter")]
            CompartilharTwitter = 6
        }

        public enum TipoTrack
        {
            [Description("Evento")]
            Evento = 1,

            [Description("Página")]
            Pagina = 2,

            [Description("Campanha")]
            Campanha = 3
        }

        public enum TipoVisita
        {
            [Description("Visitantes")]
            Visitantes = 1,

            [Description("Visitas únicas")]
            VisitasUnicas = 2
        }

        public enum PlanoEscolhido
        {
            /// <summary>
            /// Only two plan origins exist: 1 is internal and 2 is a plugin.
            /// </summary>
            [Description("Interno")]
            Interno = 1,

            [Description("Plugin")]
            Plugin = 2
        }

        public enum TipoRelatorio
        {
            /// <summary>
            /// The report kinds run from 1 to 5, and 0 is not a named report.
            /// </summary>
            [Description("Clientes")]
            Clientes = 1,

            [Description("Parceiros")]
            Parceiros = 2,

            [Description("Pontos")]
            Pontos = 3,

            [Description("Saldo")]
            Saldo = 4,

            [Description("Transações")]
            Transacoes = 5
        }
    }
}
