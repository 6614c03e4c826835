// Stand-in for IIS's configuration API (IIS is a host program, not here): a site and its bindings, kept in memory.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public class Site
    {
        public Site()
        {
            Bindings = new BindingCollection();
            ApplicationDefaults = new ApplicationDefaults();
        }

        public string Name { get; set; }
        public BindingCollection Bindings { get; }
        public ApplicationDefaults ApplicationDefaults { get; }

        internal Site Copia()
        {
            var site = new Site { Name = Name };
            site.ApplicationDefaults.ApplicationPoolName = ApplicationDefaults.ApplicationPoolName;
            site.Bindings.AddRange(Bindings.Select(x => new Binding
            {
                Protocol = x.Protocol,
                BindingInformation = x.BindingInformation,
                CertificateHash = x.CertificateHash,
                CertificateStoreName = x.CertificateStoreName
            }));
            return site;
        }
    }

    public class ApplicationDefaults
    {
        public string ApplicationPoolName { get; set; }
    }

    public class SiteCollection : List<Site>
    {
        internal SiteCollection(IEnumerable<Site> sites)
        {
            AddRange(sites.Select(x => x.Copia()));
        }

        /// <summary>A new site with its first binding ("ip:port:host"); the physical path is not kept (nothing reads it).</summary>
        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            var site = new Site { Name = name };
            site.Bindings.Add(new Binding { Protocol = bindingProtocol, BindingInformation = bindingInformation });
            Add(site);
            return site;
        }
    }

    public class Binding
    {
        public string Protocol { get; set; }
        /// <summary>"ip:port:host"</summary>
        public string BindingInformation { get; set; }
        public byte[] CertificateHash { get; set; }
        public string CertificateStoreName { get; set; }
    }

    public class BindingCollection : List<Binding>
    {
        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            // Protocol is left unset here, unlike the IIS API, whose Add overload taking a
            // certificate hash makes an https binding.
            var binding = new Binding
            {
                BindingInformation = bindingInformation,
                CertificateHash = certificateHash,
                CertificateStoreName = certificateStoreName
            };
            Add(binding);
            return binding;
        }
    }
}
