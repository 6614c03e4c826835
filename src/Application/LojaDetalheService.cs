/*
 * Loads or builds the per-store detail record that holds help, regulation and LGPD/GDPR HTML, each
 * in a Brazilian and a USA variant, and saves edits to one pair of those fields at a time. Each
 * Adicionar method first calls Obter, which looks the record up by store id and fills any missing
 * or blank content from templates under the CDN base address. The method then overwrites its own
 * pair of fields, stamps the change, validates the whole entity and hands it to the repository.
 * The two regulation defaults are assembled by RegulamentoBase and RegulamentoBaseUsa from a shell
 * template plus seven section templates.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Packages.ResourceManager;
    using System;

    public class LojaDetalheService : ILojaDetalheService
    {
        private readonly IRegrasService _regrasService;
        private readonly ILojaDetalheRepository _lojaDetalheRepository;

        /// <summary>
        /// Computed once per instance: the url_cdn environment value followed by
        /// files/production/full/, the prefix for most template addresses below.
        /// </summary>
        private readonly string UrlBase = RManager.GetEnvironmentVariable("url_cdn") + @"files/production/full/";

        public LojaDetalheService(ILojaDetalheRepository lojaDetalheRepository, IRegrasService regrasService)
        {
            _lojaDetalheRepository = lojaDetalheRepository;
            _regrasService = regrasService;
        }

        /// <summary>
        /// Obter must run first so the entity handed to the repository keeps the stored record's
        /// other fields. Because Obter has already replaced every blank field with its template,
        /// the saved entity also carries defaults for help and LGPD/GDPR, not only the regulations
        /// set here.
        /// </summary>
        public void AdicionarRegulamento(LojaDetalheViewModel obj)
        {
            var lojaDetalhePostgreSql = Obter(obj);

            lojaDetalhePostgreSql.Regulamento = obj.Regulations;
            lojaDetalhePostgreSql.RegulamentoUsa = obj.RegulationsUsa;
            lojaDetalhePostgreSql.ResponsavelAlteracao = obj.AccountManager;
            lojaDetalhePostgreSql.DataAlteracao = Util.DataHoraBrasilia;

            // Validation runs only after all fields are assigned, so it checks the merged entity.
            LojaDetalhePostgreSqlValidation.Validar(lojaDetalhePostgreSql);
            _lojaDetalheRepository.Adicionar(lojaDetalhePostgreSql);
        }

        /// <summary>
        /// Same sequence as AdicionarRegulamento, but only Ajuda and AjudaUsa come from the view
        /// model.
        /// </summary>
        public void AdicionarAjuda(LojaDetalheViewModel obj)
        {
            var lojaDetalhePostgreSql = Obter(obj);

            lojaDetalhePostgreSql.Ajuda = obj.Help;
            lojaDetalhePostgreSql.AjudaUsa = obj.HelpUsa;
            lojaDetalhePostgreSql.ResponsavelAlteracao = obj.AccountManager;
            lojaDetalhePostgreSql.DataAlteracao = Util.DataHoraBrasilia;

            LojaDetalhePostgreSqlValidation.Validar(lojaDetalhePostgreSql);
            _lojaDetalheRepository.Adicionar(lojaDetalhePostgreSql);
        }

        /// <summary>
        /// Same sequence again, for Lgpd and its USA counterpart GdprUsa.
        /// </summary>
        public void AdicionarLgpd(LojaDetalheViewModel obj)
        {
            var lojaDetalhePostgreSql = Obter(obj);

            lojaDetalhePostgreSql.Lgpd = obj.Lgpd;
            lojaDetalhePostgreSql.GdprUsa = obj.GdprUsa;
            lojaDetalhePostgreSql.ResponsavelAlteracao = obj.AccountManager;
            lojaDetalhePostgreSql.DataAlteracao = Util.DataHoraBrasilia;

            LojaDetalhePostgreSqlValidation.Validar(lojaDetalhePostgreSql);
            _lojaDetalheRepository.Adicionar(lojaDetalhePostgreSql);
        }

        /// <summary>
        /// Returns the stored record for obj.StoreId, or a new active one whose ResponsavelCadastro
        /// is the store id as text. Either way no content field comes back null or whitespace-only.
        /// A stored record with an empty Regulamento is returned here with the default regulation.
        /// A brand-new record costs twenty Util.GetHtmlByUrl calls: two each for help and LGPD/GDPR
        /// and eight for each regulation.
        /// </summary>
        public LojaDetalhePostgreSql Obter(LojaDetalheViewModel obj)
        {
            // The lookup entity carries only the store id.
            var result = _lojaDetalheRepository.Obter(new LojaDetalhePostgreSql
            {
                MembroPaiId = obj.StoreId
            });

            if (result == null)
            {
                result = new LojaDetalhePostgreSql
                {
                    MembroPaiId = obj.StoreId,
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    Ajuda = Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + @"files/production/full/template/regulamento-ajuda/ajuda-padrao.html")),
                    AjudaUsa = Util.MinifyStyle(Util.GetHtmlByUrl(UrlBase + @"template/usa/ajuda-padrao-usa.html")),
                    Regulamento = RegulamentoBase(obj.StoreId),
                    RegulamentoUsa = RegulamentoBaseUsa(obj.StoreId),
                    Lgpd = Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + @"plugin/html/v2/lgpd/lgpd.html")),
                    GdprUsa = Util.MinifyStyle(Util.GetHtmlByUrl(UrlBase + @"template/usa/gdpr-usa.html")),
                };
            }
            else
            {
                // Each field is checked on its own, so custom text is kept and a template is
                // fetched only where null or whitespace remains.
                if (string.IsNullOrWhiteSpace(result.Lgpd))
                {
                    result.Lgpd = Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + @"plugin/html/v2/lgpd/lgpd.html"));
                }

                if (string.IsNullOrWhiteSpace(result.GdprUsa))
                {
                    result.GdprUsa = Util.MinifyStyle(Util.GetHtmlByUrl(UrlBase + @"template/usa/gdpr-usa.html"));
                }

                if (string.IsNullOrWhiteSpace(result.Regulamento))
                {
                    result.Regulamento = RegulamentoBase(obj.StoreId);
                }

                if (string.IsNullOrWhiteSpace(result.RegulamentoUsa))
                {
                    result.RegulamentoUsa = RegulamentoBaseUsa(obj.StoreId);
                }

                if (string.IsNullOrWhiteSpace(result.Ajuda))
                {
                    result.Ajuda = Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + @"files/production/full/template/regulamento-ajuda/ajuda-padrao.html"));
                }

                if (string.IsNullOrWhiteSpace(result.AjudaUsa))
                {
                    result.AjudaUsa = Util.MinifyStyle(Util.GetHtmlByUrl(UrlBase + @"template/usa/ajuda-padrao-usa.html"));
                }
            }

            return result;
        }

        /// <summary>
        /// The seven %html-...% placeholders in the shell template are replaced by the matching
        /// section templates. MinifyStyle then runs on the combined string, so the inserted
        /// sections pass through it as well.
        /// </summary>
        private string RegulamentoBase(Guid membroPaiId)
        {
            // One tick value is shared by all eight URLs of this call and changes between calls,
            // so each call requests addresses with a new ver query value. The help and LGPD/GDPR
            // addresses in Obter carry no such value.
            var ticks = DateTime.Now.Ticks;

            // Base Regulamento.
            return Util.MinifyStyle(Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-customizado.html?ver={ticks}")
                .Replace("%html-bem-vindo%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-bem-vindo.html?ver={ticks}"))
                .Replace("%html-aniversario%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-aniversario.html?ver={ticks}"))
                .Replace("%html-ache-cupom%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-ache-cupom.html?ver={ticks}"))
                .Replace("%html-indique%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-indique.html?ver={ticks}"))
                .Replace("%html-foto%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-foto.html?ver={ticks}"))
                .Replace("%html-depoimento%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-depoimento.html?ver={ticks}"))
                .Replace("%html-pesquisa-nps%", Util.GetHtmlByUrl($"{UrlBase}template/regulamento-ajuda/regulamento-padrao-nps.html?ver={ticks}")));
        }

        /// <summary>
        /// USA counterpart of RegulamentoBase: the same seven placeholders, filled from the -usa
        /// files under template/usa/.
        /// </summary>
        private string RegulamentoBaseUsa(Guid membroPaiId)
        {
            var ticks = DateTime.Now.Ticks;
            return Util.MinifyStyle(Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-customizado-usa.html?ver={ticks}")
                .Replace("%html-bem-vindo%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-bem-vindo-usa.html?ver={ticks}"))
                .Replace("%html-aniversario%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-aniversario-usa.html?ver={ticks}"))
                .Replace("%html-ache-cupom%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-ache-cupom-usa.html?ver={ticks}"))
                .Replace("%html-indique%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-indique-usa.html?ver={ticks}"))
                .Replace("%html-foto%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-foto-usa.html?ver={ticks}"))
                .Replace("%html-depoimento%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-depoimento-usa.html?ver={ticks}"))
                .Replace("%html-pesquisa-nps%", Util.GetHtmlByUrl($"{UrlBase}template/usa/regulamento-padrao-nps-usa.html?ver={ticks}")));
        }
    }
}
