using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Packages.Common.Configurations
{
    /// <summary>
    /// The product's settings: fixed ids and texts, and what differs by environment (hosts, keys, folders, the
    /// CDN's url), read from the process environment through RManager.
    /// </summary>
    public static class Settings
    {
        public static readonly Guid GrupoParceiroTrayId = new Guid("6c0f0000-0000-4000-8000-000000000001");
        public static readonly Guid GrupoParceiroTrayCorpId = new Guid("6c0f0000-0000-4000-8000-000000000002");
        public static readonly Guid GrupoParceiroDoocaId = new Guid("6c0f0000-0000-4000-8000-000000000003");
        public static readonly Guid GrupoParceiroNuvemId = new Guid("6c0f0000-0000-4000-8000-000000000004");
        public static readonly Guid GrupoParceiroBwCenterId = new Guid("6c0f0000-0000-4000-8000-000000000005");
        public static readonly Guid GrupoParceiroJetNeoId = new Guid("6c0f0000-0000-4000-8000-000000000006");
        public static readonly Guid GrupoParceiroWooCommerceId = new Guid("6c0f0000-0000-4000-8000-000000000007");
        public static readonly Guid GrupoParceiroWBuyId = new Guid("6c0f0000-0000-4000-8000-000000000008");
        public static readonly Guid GrupoParceiroVtexId = new Guid("6c0f0000-0000-4000-8000-000000000009");
        public static readonly Guid GrupoParceiroLojaIntegradaId = new Guid("6c0f0000-0000-4000-8000-000000000010");
        public static readonly Guid GrupoParceiroBetalabsId = new Guid("6c0f0000-0000-4000-8000-000000000011");
        public static readonly Guid GrupoParceiroYampiId = new Guid("6c0f0000-0000-4000-8000-000000000012");
        public static readonly Guid GrupoParceiroTinyId = new Guid("6c0f0000-0000-4000-8000-000000000013");
        public static readonly Guid GrupoParceiroSimplo7Id = new Guid("6c0f0000-0000-4000-8000-000000000014");
        public static readonly Guid GrupoParceiroShopifyId = new Guid("6c0f0000-0000-4000-8000-000000000015");
        public static readonly Guid GrupoParceiroMagentoId = new Guid("6c0f0000-0000-4000-8000-000000000016");
        public static readonly Guid GrupoParceiroKruzerId = new Guid("6c0f0000-0000-4000-8000-000000000017");
        public static readonly Guid GrupoParceiroIrrobaId = new Guid("6c0f0000-0000-4000-8000-000000000018");
        public static readonly Guid GrupoParceiroEcomPlusId = new Guid("6c0f0000-0000-4000-8000-000000000019");
        public static readonly Guid GrupoParceiroCartPandaId = new Guid("6c0f0000-0000-4000-8000-000000000020");
        public static readonly Guid GrupoParceiroBlingId = new Guid("6c0f0000-0000-4000-8000-000000000021");
        public static readonly Guid GrupoParceiroXtechId = new Guid("6c0f0000-0000-4000-8000-000000000022");
        public static readonly Guid GrupoParceiroVndaId = new Guid("6c0f0000-0000-4000-8000-000000000023");
        public static readonly Guid GrupoParceiroVhsysId = new Guid("6c0f0000-0000-4000-8000-000000000024");
        public static readonly Guid GrupoParceiroOmieId = new Guid("6c0f0000-0000-4000-8000-000000000025");
        public static readonly Guid GrupoParceiroLojaFisicaId = new Guid("6c0f0000-0000-4000-8000-000000000026");
        public static readonly Guid GrupoParceiroBis2BisId = new Guid("6c0f0000-0000-4000-8000-000000000027");
        public static readonly Guid GrupoParceiroEccosysId = new Guid("6c0f0000-0000-4000-8000-000000000028");

        public static readonly Guid PremioCategoriaIdPorcentagem = new Guid("9b51065c-e126-4e58-8574-11fa7ab6d73b");
        public static readonly Guid PremioCategoriaIdFixo = new Guid("5deab305-a72d-44e3-8248-0ace49c7e8c6");
        public static readonly Guid PremioCategoriaIdFreteGratis = new Guid("9a7e0000-0000-4000-8000-000000000003");
        public static readonly Guid PremioCategoriaIdProduto = new Guid("15f24a30-1d0e-4eff-80da-e997dfb921f8");
        public static readonly Guid PremioCategoriaIdProdutoManual = new Guid("9a7e0000-0000-4000-8000-000000000005");
        public static readonly Guid PremioCategoriaIdCashback = new Guid("9a7e0000-0000-4000-8000-000000000006");
        public static readonly Guid PremioCategoriaIdOutros = new Guid("9a7e0000-0000-4000-8000-000000000007");

        /// <summary>The shop the internal e-mails (daily report, billing) are sent as.</summary>
        public static readonly Guid LojaTesteId = new Guid("1a570000-0000-4000-8000-000000000001");

        /// <summary>"1-5" branches, the first of the shop's branch ranges (EnumsService.MembroFiliais).</summary>
        public static readonly Guid? MembroFilialId = new Guid("fd6739d5-3602-4b96-8985-33126404c628");

        /// <summary>"Others" among the ways a shop found us.</summary>
        public static readonly Guid? MembroNosEncontrouId = new Guid("1a570000-0000-4000-8000-000000000002");

        /// <summary>The "Others" segment.</summary>
        public static readonly Guid? SegmentoIdOutros = new Guid("1a570000-0000-4000-8000-000000000003");

        public static string TransacaoEfetuadoComSucesso => "Transação efetuada com sucesso.";

        /// <summary>The CDN's base url (ends with '/').</summary>
        private static string UrlCdn => RManager.GetEnvironmentVariable("url_cdn");

        public static string UrlSite => RManager.GetEnvironmentVariable("url_site");

        public static string UrlNps => RManager.GetEnvironmentVariable("url_nps");

        public static string EmailsNotificacao => RManager.GetEnvironmentVariable("emails_notificacao");

        public static string TemplateEmailPadrao => File.CaminhoVirtualPluginFull("files/production/full/template/email/template-padrao-2020.html");

        public static string FaqFidelidade => File.CaminhoVirtualPluginFull("files/production/full/template/regulamento-ajuda/faq-fidelidade.html");

        public static string UrlLogoPadrao => File.CaminhoVirtualPluginFull("files/production/full/fidelidade/assets/logo-padrao.png");

        public static string SemLogo => File.CaminhoVirtualPluginFull("files/production/full/fidelidade/assets/sem-logo.png");

        public static string SemImagem => File.CaminhoVirtualPluginFull("files/production/full/fidelidade/assets/sem-imagem.png");

        public static string SemBannerProgramaFidelidade => File.CaminhoVirtualPluginFull("files/production/full/fidelidade/assets/sem-banner.png");

        public static string CampoObrigatorioNaoInformado(string campo) => $"Campo obrigatório não informado: {campo}.";

        /// <summary>The address of a shop's own page ("minha loja") on the site.</summary>
        public static string UrlMinhaLoja(string minhaLoja) => $"{UrlSite}/{minhaLoja}";

        public static string UrlSiteQuery(string consulta) => $"{UrlSite}?{consulta}";

        public static string UrlDescadastrar(Guid membroPaiId, string email)
            => $"{UrlSite}/descadastrar?store={membroPaiId}&email={Uri.EscapeDataString(email ?? string.Empty)}";

        /// <summary>Message of a points credit, e.g. "Parabéns! Você ganhou 10 pts.".</summary>
        public static string ParabensPontosParaResgate(object pontos, string unidade) => $"Parabéns! Você ganhou {pontos} {unidade}.";

        public static string ResgateCashback(string valor) => $"Resgate de cashback de {valor} efetuado com sucesso.";

        /// <summary>The file name of an app's published file: "{nome}.{extensao}".</summary>
        public static string TemplateAppNome(string nome, string extensao) => $"{nome}.{extensao}";

        public static string TemplateAppNome(Guid membroPaiId, string extensao) => TemplateAppNome(membroPaiId.ToString(), extensao);

        /// <summary>The url of a shop's file published in a plugin folder (File.CaminhoVirtualCdnPlugin).</summary>
        public static string UrlPluginNameFileVirtual(string pasta, Guid membroPaiId, string extensao)
            => File.CaminhoVirtualPluginFull($"{File.CaminhoVirtualCdnPlugin(pasta)}/{TemplateAppNome(membroPaiId, extensao)}");

        /// <summary>
        /// A stable document number for a customer known only by e-mail (VTEX, Shopify): the e-mail's hash as a
        /// number, its last <paramref name="tamanho"/> digits, padded on the left. Null when there is no e-mail.
        /// </summary>
        public static string GetClientVtexId(string email, int tamanho, char preenchimento)
        {
            if (string.IsNullOrWhiteSpace(email))
                return null;

            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(email.Trim().ToLowerInvariant()));
                var numero = new BigInteger(hash.Concat(new byte[] { 0 }).ToArray()).ToString();
                var digitos = numero.Length > tamanho ? numero.Substring(numero.Length - tamanho) : numero;

                return digitos.PadLeft(tamanho, preenchimento);
            }
        }

        /// <summary>Paths of files on the CDN: "virtual" paths are the CDN's folders, "full" ones are urls.</summary>
        public static class File
        {
            /// <summary>A shop's folder on the CDN, where its files are published.</summary>
            public static string CaminhoVirtualCdn(Guid membroPaiId, string pasta) => $"files/production/{membroPaiId}/{pasta}";

            public static string CaminhoVirtualCdnFull(Guid membroPaiId, string pasta, string arquivo)
                => CaminhoVirtualPluginFull($"{CaminhoVirtualCdn(membroPaiId, pasta)}/{arquivo}");

            /// <summary>A plugin folder on the CDN (shared by all shops).</summary>
            public static string CaminhoVirtualCdnPlugin(string pasta) => $"plugin/{pasta}";

            /// <summary>The url of a path on the CDN.</summary>
            public static string CaminhoVirtualPluginFull(string caminho) => $"{UrlCdn}{caminho}";

            /// <summary>The local folder where reports are written (ends with a separator).</summary>
            public static string CaminhoFisicoReport()
            {
                var pasta = RManager.GetEnvironmentVariable("path_report");

                if (string.IsNullOrWhiteSpace(pasta))
                    pasta = System.IO.Path.GetTempPath();

                return pasta.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? pasta : pasta + System.IO.Path.DirectorySeparatorChar;
            }
        }

        public static class SendGrid
        {
            public static string EmailFromClientesFelizes => RManager.GetEnvironmentVariable("email_from_clientes_felizes");
        }

        public static class NuvemShop
        {
            public static string UrlApi => RManager.GetEnvironmentVariable("nuvemshop_url_api");
        }

        public static class LojaIntegrada
        {
            public static string Url => RManager.GetEnvironmentVariable("lojaintegrada_url");

            public static string ChaveAplicacao => RManager.GetEnvironmentVariable("lojaintegrada_chave_aplicacao");
        }
    }
}
