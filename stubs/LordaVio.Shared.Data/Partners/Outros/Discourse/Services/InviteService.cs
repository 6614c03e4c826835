// Stand-in for the client of Discourse's API (no Discourse server here): keeps the community's invitations in PartnerStore; the community is known by its address in "url_discourse".
using LordaVio.Shared.Data.Partners.Outros.Discourse.Models;
using System;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.Discourse.Services
{
    public class InviteService
    {
        private const string Tipo = "invites";
        private static readonly ContaParceiro Comunidade = new ContaParceiro("Discourse", "url_discourse");

        public InviteResponseModel Enviar(InviteRequestModel request)
        {
            if (Comunidade.Listar<InviteModel>(Tipo).Any(x => string.Equals(x.Email, request.Email, StringComparison.OrdinalIgnoreCase)))
            {
                return new InviteResponseModel { Status = 422, Error = $"{request.Email} já foi convidado." };
            }

            var codigo = PartnerStore.NextId().ToString();
            var convite = Comunidade.Adicionar(Tipo, new InviteModel
            {
                Code = codigo,
                Email = request.Email,
                CustomMessage = request.CustomMessage,
                Link = $"{Comunidade.Chave?.TrimEnd('/')}/invites/{codigo}"
            });

            return new InviteResponseModel { Link = convite.Link };
        }
    }
}
