// Stand-in for IIS's configuration API (IIS is a host program, not here): keeps sites, their bindings and the application pools in memory; CommitChanges makes one ServerManager's changes seen by the next.
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        private static readonly object _lock = new object();
        private static List<Site> _sites = new List<Site>();
        private static List<ApplicationPool> _applicationPools = new List<ApplicationPool>();
        private static string _applicationPoolName;

        public ServerManager()
        {
            lock (_lock)
            {
                Sites = new SiteCollection(_sites);
                ApplicationPools = new ApplicationPoolCollection(_applicationPools);
                ApplicationDefaults = new ApplicationDefaults { ApplicationPoolName = _applicationPoolName };
            }
        }

        public SiteCollection Sites { get; }
        public ApplicationPoolCollection ApplicationPools { get; }
        public ApplicationDefaults ApplicationDefaults { get; }

        public void CommitChanges()
        {
            lock (_lock)
            {
                _sites = new SiteCollection(Sites);
                _applicationPools = new ApplicationPoolCollection(ApplicationPools);
                _applicationPoolName = ApplicationDefaults.ApplicationPoolName;
            }
        }

        public void Dispose()
        {
        }
    }

    public class ApplicationDefaults
    {
        public string ApplicationPoolName { get; set; }
    }
}
