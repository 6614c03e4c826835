// Stand-in for the models of Discourse's API (no Discourse server here): an invitation to the community and its answer.
namespace LordaVio.Shared.Data.Partners.Outros.Discourse.Models
{
    public class InviteRequestModel
    {
        public string Email { get; set; }
        public string CustomMessage { get; set; }
    }

    public class InviteResponseModel
    {
        /// <summary>0 when the invitation was made; the HTTP status of the refusal otherwise.</summary>
        public int Status { get; set; }
        public string Error { get; set; }
        public string Link { get; set; }
    }

    public class InviteModel
    {
        public string Code { get; set; }
        public string Email { get; set; }
        public string CustomMessage { get; set; }
        public string Link { get; set; }
    }
}
