/*
 * Builds and publishes a store's Net Promoter Score widget page. CustomizarNps checks the store's
 * quiz setup, pages through every stored answer, drops blank answers and those containing a fixed
 * list of words, and loads the store. Html then fills a downloaded template with the score, the
 * promoter, neutral and detractor percentages, and per-score counts and bar widths. Each remaining
 * answer is rendered newest first as a testimonial block by PreencherDepoimentoHtml. The finished
 * page is posted through the inherited CDN client and the resulting HTTPS address is written to
 * the console.
 */
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.Plugin
{
    /// <summary>
    /// NPS plugin; the upload client and settings come from BasePluginService, and only
    /// CustomizarNps is overridden here.
    /// </summary>
    public class PluginNpsService : BasePluginService, IPluginService
    {
        /// <summary>
        /// Services used by CustomizarNps to read answers, the quiz setup, the store record and
        /// customer records, all keyed by the parent member id.
        /// </summary>
        private readonly IQuizRespostaService _quizRespostaService;
        private readonly ILojaQuizService _lojaQuizService;
        private readonly ILojaService _lojaService;
        private readonly IMembroClienteService _membroClienteService;

        /// <summary>
        /// Stores the injected services; no work or validation happens until CustomizarNps runs.
        /// </summary>
        public PluginNpsService(IQuizRespostaService quizRespostaService, ILojaQuizService lojaQuizService, ILojaService lojaService, IMembroClienteService membroClienteService)
        {
            _quizRespostaService = quizRespostaService;
            _lojaQuizService = lojaQuizService;
            _lojaService = lojaService;
            _membroClienteService = membroClienteService;
        }

        /// <summary>
        /// Declared with new, so it hides the inherited App; code that reads App through a
        /// BasePluginService-typed reference gets the base value, not NPS.
        /// </summary>
        public new SettingsEnum.App App => SettingsEnum.App.NPS;

        /// <summary>
        /// Does nothing and uploads nothing when the quiz is missing or inactive, when no answer
        /// survives filtering, when the store is not found, or when Html returns blank; exceptions
        /// outside the per-answer loop propagate to the caller.
        /// </summary>
        public override void CustomizarNps(Guid membroPaiId, string responsavelCadastro)
        {
            // Type 1 selects the quiz for this plugin; publishing also needs an active result with
            // Ordem 1 that is flagged to show on the site.
            var quiz = _lojaQuizService.Obter(new LojaQuizViewModel { StoreId = membroPaiId, Type = 1 });
            if (quiz == null || !quiz.Ativo || !quiz.Resultado.Any(x => x.Ordem == 1 && x.Ativo && x.MostrarNoSite))
                return;

            var quizzes = new List<QuizRespostaPostgreSql>(0);
            long offset = 0;

            // Requests pages of 500 from offset 0 and stops only on an empty page, so a short last
            // page still costs one more call before the loop ends.
            while (true)
            {
                var itensQuizzes = _quizRespostaService.ListarParaMostrarNaLoja(new QuizRespostaViewModel { StoreId = membroPaiId, Offset = offset, Limit = 500 });
                quizzes.AddRange(itensQuizzes);
                if (!itensQuizzes.Any())
                    break;
                offset += 500;
            }
            // Matching is a lowercase substring test, so an answer is dropped even when a listed
            // word appears inside a longer word.
            quizzes = quizzes.Where(x => !string.IsNullOrWhiteSpace(x.Resposta) && !x.Resposta.ToLower().Contains("merda") && !x.Resposta.ToLower().Contains("bosta") && !x.Resposta.ToLower().Contains("teste") && !x.Resposta.ToLower().Contains("puta") && !x.Resposta.ToLower().Contains("caralho") && !x.Resposta.ToLower().Contains("vaca")).ToList();
            // This also guarantees at least one answer, so the divisions by the total in Html
            // never divide by zero.
            if (!quizzes.Any())
                return;

            var store = _lojaService.ObterPorId(membroPaiId);
            if (store == null)
                return;

            // Unlike the check above, MostrarNoSite is not required here; since that check passed,
            // an active Ordem 1 result exists and this is never null.
            var quizCustomize = quiz.Resultado?.FirstOrDefault(x => x.Ordem == 1 && x.Ativo);

            // Html fills the summary placeholders first; the testimonial, store-name and
            // active-flag placeholders are replaced afterwards on its output.
            var html = Html(store, quizCustomize, quizzes);
            if (string.IsNullOrWhiteSpace(html))
                return;

            var builder = new StringBuilder();
            // Newest answers come first in the published list.
            foreach (var item in quizzes.OrderByDescending(x => x.DataCadastro))
            {
                try
                {
                    // The customer is matched by parent member, document and active flag, which
                    // gives the display name for the testimonial.
                    var membro = _membroClienteService.ObterPor(new MembroClientePostgreSql { MembroPaiId = membroPaiId, Documento = item.Documento, Ativo = true });

                    // A blank or missing first name shows as "Visitante"; the slashes in the date
                    // format use the current culture's date separator.
                    PreencherDepoimentoHtml(builder, new QuizObjMontarResultadoViewModel { Nota = item.Nota, Nome = (!string.IsNullOrWhiteSpace(membro?.PrimeiroNome)) ? membro?.PrimeiroNome : "Visitante", Data = item.DataCadastro.ToString("dd/MM/yyyy"), Resposta = item.Resposta, RespostaLoja = item.RespostaLoja });
                }
                catch (Exception exception)
                {
                    // A failure on one answer only writes its message to the console and skips
                    // that testimonial; the page is still published with the others.
                    Console.WriteLine(exception.Message);
                }
            }

            // Fills placeholders that Html leaves untouched.
            html = html.Replace("%sualoja%", store.RazaoSocial.ToTitleCase());
            html = html.Replace("%depositions%", builder.ToString());
            // quizCustomize was chosen with Ativo required, so whenever execution reaches here
            // this evaluates to "true".
            html = html.Replace("%appActive%", quizCustomize != null && quizCustomize.Ativo ? "true" : "false");
            html = Util.ReplaceAlphabetsSpecial(html);
            // The file name comes from the member's template name without its extension, and the
            // page is stored under the nps/v2 plugin path.
            Console.WriteLine(_cdnsClient.Post(new CdnsModels { Extension = "html", Name = Settings.TemplateAppNome(membroPaiId, "html").RemoveExtension(), Path = Settings.File.CaminhoVirtualCdnPlugin("nps/v2"), Content = html }).Https);
        }

        /// <summary>
        /// Appends one testimonial: a row of ten star buttons, the name and date, the answer, and
        /// the store's reply when one exists.
        /// </summary>
        private void PreencherDepoimentoHtml(StringBuilder builder, QuizObjMontarResultadoViewModel item)
        {
            builder.Append("<div class='col-xs-12 fmais-testimony-block'>");
            builder.Append("    <div class='fmais-review-block-rate'>");
            // Button k gets the filled class when Nota is at least k. For example, Nota 7 fills
            // the first seven and leaves three default, while Nota 0 leaves all ten default.
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 1 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 2 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 3 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 4 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 5 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 6 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 7 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 8 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 9 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("        <button type='button' data-note='" + item.Nota + "' class='btn btn-warning btn-xs " + (item.Nota >= 10 ? "fmais-button-start" : "fmais-button-start-default") + "' aria-label='Left Align'>");
            builder.Append("            <span class='fmais-star-icon-w' aria-hidden='true'></span>");
            builder.Append("        </button>");
            builder.Append("    </div>");
            // Name, answer and reply are HTML-encoded because they come from user input; the date
            // is built from a fixed format.
            builder.Append("<p class='fmais-review-block-title review-block-title'>&mdash; " + System.Net.WebUtility.HtmlEncode(item.Nome) + "<strong style='padding-left: 25px;'>" + item.Data + "</strong></p>");
            builder.Append("<p class='fmais-review-block-description review-block-description'>" + System.Net.WebUtility.HtmlEncode(item.Resposta) + "</p>");
            // The reply paragraph is left out when the store's reply is null or whitespace.
            if (!string.IsNullOrWhiteSpace(item.RespostaLoja))
            {
                builder.Append("<p class='fmais-review-block-description review-block-description'><strong>&minus; Res.:</strong> " + System.Net.WebUtility.HtmlEncode(item.RespostaLoja) + "</p>");
            }
            builder.Append("</div>");
        }

        /// <summary>
        /// Returns the template with score statistics filled in, or null when no quiz result is
        /// given; the template is fetched before that check.
        /// </summary>
        private string Html(LojaPostgreSql lojaPostgreSql, ConfiguracaoLojaQuizPostgreSql quiz, List<QuizRespostaPostgreSql> quizzes)
        {
            var html = Util.GetHtmlByUrl(Settings.File.CaminhoVirtualPluginFull("plugin/html/app-nps-v2.html"));

            if (quiz == null)
                return null;

            // Sorting here changes only the local copy and has no effect on the counts below.
            quizzes = quizzes.OrderByDescending(x => x.DataCadastro).ToList();

            // Scores 9 to 10 count as promoters, 7 to 8 as neutral and 0 to 6 as detractors; a
            // score outside 0 to 10 adds to the total but to no group.
            var total = Convert.ToDecimal(quizzes.Count());
            var promoters = Convert.ToDecimal(quizzes.Count(x => x.Nota >= 9 && x.Nota <= 10));
            var neutral = Convert.ToDecimal(quizzes.Count(x => x.Nota >= 7 && x.Nota <= 8));
            var detractors = Convert.ToDecimal(quizzes.Count(x => x.Nota >= 0 && x.Nota <= 6));
            // Decimal percentages are rounded to two places. For example, 10 answers with 6
            // promoters, 2 neutral and 2 detractors give 60, 20 and 20.
            var promotersPercentage = Math.Round((promoters / total) * 100, 2);
            var neutralPercentage = Math.Round((neutral / total) * 100, 2);
            var detractorsPercentage = Math.Round((detractors / total) * 100, 2);
            // The score is promoter percentage minus detractor percentage, rounded to a whole
            // number; in the example above, 60 minus 20 gives 40, and it can range from -100 to
            // 100.
            var nps = Math.Round(promotersPercentage - detractorsPercentage, 0);

            // Per-score counts for the eleven histogram rows in the template.
            var note0 = Convert.ToInt64(quizzes.Count(x => x.Nota == 0));
            var note1 = Convert.ToInt64(quizzes.Count(x => x.Nota == 1));
            var note2 = Convert.ToInt64(quizzes.Count(x => x.Nota == 2));
            var note3 = Convert.ToInt64(quizzes.Count(x => x.Nota == 3));
            var note4 = Convert.ToInt64(quizzes.Count(x => x.Nota == 4));
            var note5 = Convert.ToInt64(quizzes.Count(x => x.Nota == 5));
            var note6 = Convert.ToInt64(quizzes.Count(x => x.Nota == 6));
            var note7 = Convert.ToInt64(quizzes.Count(x => x.Nota == 7));
            var note8 = Convert.ToInt64(quizzes.Count(x => x.Nota == 8));
            var note9 = Convert.ToInt64(quizzes.Count(x => x.Nota == 9));
            var note10 = Convert.ToInt64(quizzes.Count(x => x.Nota == 10));

            // The default title is written back onto the quiz object passed in, so the caller's
            // instance keeps it.
            quiz.TituloSite = !string.IsNullOrWhiteSpace(quiz.TituloSite) ? quiz.TituloSite : "Veja o que nossos clientes estão falando sobre nossa loja";
            html = html.Replace("%title-top%", quiz.TituloSite);
            html = html.Replace("%question%", quiz.Questao);
            html = html.Replace("%nps%", nps.RemoveDecimal().ToString());
            html = html.Replace("%promotersPercentage%", promotersPercentage.RemoveDecimal().ToString());
            html = html.Replace("%neutralPercentage%", neutralPercentage.RemoveDecimal().ToString());
            html = html.Replace("%detractorsPercentage%", detractorsPercentage.RemoveDecimal().ToString());
            html = html.Replace("%total%", total.RemoveDecimal().ToString());
            html = html.Replace("%store%", lojaPostgreSql.RazaoSocial.ToTitleCase());
            html = html.Replace("%note10%", note10.ToString());
            html = html.Replace("%note9%", note9.ToString());
            html = html.Replace("%note8%", note8.ToString());
            html = html.Replace("%note7%", note7.ToString());
            html = html.Replace("%note6%", note6.ToString());
            html = html.Replace("%note5%", note5.ToString());
            html = html.Replace("%note4%", note4.ToString());
            html = html.Replace("%note3%", note3.ToString());
            html = html.Replace("%note2%", note2.ToString());
            html = html.Replace("%note1%", note1.ToString());
            html = html.Replace("%note0%", note0.ToString());
            // Bar widths are each score's share of the total, rounded up; for example, 1 answer
            // out of 3 gives 33.33, which becomes 34, so the widths can add up to more than 100.
            html = html.Replace("%note10css%", (Math.Ceiling((double.Parse(note10.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note9css%", (Math.Ceiling((double.Parse(note9.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note8css%", (Math.Ceiling((double.Parse(note8.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note7css%", (Math.Ceiling((double.Parse(note7.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note6css%", (Math.Ceiling((double.Parse(note6.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note5css%", (Math.Ceiling((double.Parse(note5.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note4css%", (Math.Ceiling((double.Parse(note4.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note3css%", (Math.Ceiling((double.Parse(note3.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note2css%", (Math.Ceiling((double.Parse(note2.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note1css%", (Math.Ceiling((double.Parse(note1.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            html = html.Replace("%note0css%", (Math.Ceiling((double.Parse(note0.ToString()) / double.Parse(total.RemoveDecimal().ToString())) * 100)).ToString());
            return html;
        }
    }
}
