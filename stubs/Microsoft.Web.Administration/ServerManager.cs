// Stand-in for IIS's configuration API (IIS is a host program, not here): keeps sites, their bindings and application defaults, and the application pools in memory; CommitChanges makes one ServerManager's changes seen by the next.
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        private static readonly object _lock = new object();
        private static List<Site> _sites = new List<Site>();
        private static List<ApplicationPool> _applicationPools = new List<ApplicationPool>();

        /// <summary>
        /// Copies static lists, empty at start; the real one reads IIS configuration.
        /// </summary>
        public ServerManager()
        {
            lock (_lock)
            {
                Sites = new SiteCollection(_sites);
                ApplicationPools = new ApplicationPoolCollection(_applicationPools);
            }
        }

        public SiteCollection Sites { get; }
        public ApplicationPoolCollection ApplicationPools { get; }

        public void CommitChanges()
        {
            lock (_lock)
            {
                _sites = new SiteCollection(Sites);
                _applicationPools = new ApplicationPoolCollection(ApplicationPools);
            }
        }

        public void Dispose()
        {
        }
    }
}
