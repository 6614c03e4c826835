namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>A drop-down list holder; the enum listings only create it.</summary>
    public class DropDown
    {
    }
}
