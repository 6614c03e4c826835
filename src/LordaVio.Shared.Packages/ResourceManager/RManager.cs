using System;

namespace LordaVio.Shared.Packages.ResourceManager
{
    public static class RManager
    {
        /// <summary>What differs by environment (hosts, keys, folders) comes from the process environment.</summary>
        public static string GetEnvironmentVariable(string name) => Environment.GetEnvironmentVariable(name);
    }
}
