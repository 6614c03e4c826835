namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>The profile stored on a member (MembroCliente.Profile); a shop's customer is 3.</summary>
    public enum ProfileUser
    {
        Client = 3
    }
}
