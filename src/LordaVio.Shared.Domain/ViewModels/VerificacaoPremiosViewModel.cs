namespace LordaVio.Shared.Domain.ViewModels
{
    public class VerificacaoPremiosViewModel
    {
    }
}
