/*
 * Invites a store to the community forum. It builds an invite whose greeting names the company,
 * validates it and sends it through the partner invite service. It then composes an HTML welcome
 * email with the returned link and queues it as a temporary dispatch record. A failed invite stops
 * the flow with an exception before any email is prepared, while a failure when queueing is only
 * written to the console.
 */
using LordaVio.Shared.Data.Partners.Outros.Discourse.Models;
using LordaVio.Shared.Data.Partners.Outros.Discourse.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Text;

namespace LordaVio.Shared.Domain.Application.Discourse
{
    public class DiscourseInviteService : BaseService, IDiscourseInviteService
    {
        #region propriedades

        private readonly InviteService _inviteService;
        private readonly IPreparaEmailService _preparaEmailService;
        private readonly IDisparoTemporarioService _disparoTemporarioService;

        public DiscourseInviteService(InviteService inviteService, IPreparaEmailService preparaEmailService, IDisparoTemporarioService disparoTemporarioService)
        {
            this._inviteService = inviteService;
            this._preparaEmailService = preparaEmailService;
            this._disparoTemporarioService = disparoTemporarioService;
        }

        #endregion propriedades

        #region métodos

        public void Convidar(LojaRequest model)
        {
            var request = new InviteRequestModel()
            {
                Email = model.Email,
                CustomMessage = $"Olá {Util.ToTitleCase(model.CompanyName)}, conheça a comunidade LordaVio. Confirme sua conta e tenha acesso ao que outros lojistas estão falando sobre nós."
            };

            // Validation runs before Enviar, so the request is checked before anything is sent.
            DiscourseValidation.Validar(request);
            var response = this._inviteService.Enviar(request);

            // Any positive Status counts as failure and is raised as an exception carrying the
            // service's Error text; zero or negative continues to the email.
            if (response.Status > 0)
            {
                throw new System.Exception(response.Error);
            }

            #region envia email

            // AppendLine only adds source newlines; the <br /> tags produce the visible line
            // breaks in the HTML body.
            var sb = new StringBuilder(0);

            sb.AppendLine($"Olá {Util.ToTitleCase(model.CompanyName)},");
            sb.AppendLine("<br />");
            sb.AppendLine($"Bem-vindo (a) a <strong>Comunidade LordaVio</strong>! Esse é um ambiente único, colaborativo e público para dúvidas, opiniões, sugestões e para compartilhar experiências, conhecimentos e interesses sobre a plataforma com outros lojistas.");
            sb.AppendLine("<br /><br />");
            // Embeds the confirmation link returned by the invite call, which is why the email can
            // only be built after a successful send.
            sb.AppendLine($"1 - <a href='{response.Link}'>Clique nesse link</a> para confirmar seu acesso;");
            sb.AppendLine("<br />");
            sb.AppendLine($"2 - Deixe seu primeiro comentário, com sugestão ou dúvida;");
            sb.AppendLine("<br />");
            sb.AppendLine($"3 - Aproveite sua conta em nossa comunidade ao máximo :D");
            sb.AppendLine("<br /><br />");
            sb.AppendLine($"Encontre respostas rápidas, discuta os tópicos existentes e adicione novos tópicos. Nosso objetivo é cultivar o lugar ideal para conversas entre lojistas, conto contigo para que possamos evoluir como comunidade, como plataforma e como serviço.");
            sb.AppendLine("<br /><br />");
            sb.AppendLine($"Vamos começar a interação?");

            // Whatever ConviteComunidade returns is serialized below as the dispatch Template, so
            // it is what gets stored for sending.
            var envia = this._preparaEmailService.ConviteComunidade(new ViewModels.ComunidadePreparaEmailViewModel
            {
                Nome = Util.ToTitleCase(model.CompanyName),
                Email = model.Email,
                Assunto = "Boas-vindas a Comunidade LordaVio!",
                Mensagem = sb.ToString()
            });

            #endregion envia email

            // Exceptions here are caught and only logged, so the caller is not told if queueing
            // failed even though the invite was already sent.
            try
            {
                // Enviado false leaves the record pending, and ResponsavelCadastro tags it as
                // coming from the community invite.
                DisparoTemporarioPostgreSql disparoTemporario = new DisparoTemporarioPostgreSql
                {
                    Id = Guid.NewGuid(),
                    Tipo = (int)SettingsEnum.TipoEmail.ConviteComunidade,
                    Template = JsonConvert.SerializeObject(envia),
                    ResponsavelCadastro = "convite-comunidade",
                    Enviado = false,
                    MembroPaiId = model.Id,
                    Documento = model.Document,
                    Ativo = true,
                    Ordem = 9998
                };
                // Called after the initializer so Documento and MembroPaiId are already set; the
                // key is built from them and the constant 888.
                disparoTemporario.PreencherChave(disparoTemporario.Documento, disparoTemporario.MembroPaiId, 888);

                this._disparoTemporarioService.Adicionar(disparoTemporario);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #endregion métodos
    }
}
