/*
 * Builds the values needed to host a subdomain as an IIS site and, when Ssl is on, installs a
 * certificate and adds an HTTPS binding. Each Preencher method reads from the Gerenciador passed
 * in and writes to the current instance. The steps run in this order: requested subdomain, then
 * subdomain, then app pool, then certificate. Each step needs the field the step before it filled.
 */
namespace LordaVio.Shared.Domain.Entities.IIS
{
    using Microsoft.Web.Administration;
    using RestSharp;
    using System;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    public class Gerenciador
    {
        public string SubdominioSolicitado { get; set; }
        public string Subdominio { get; protected set; }
        public string DominioPrincipal { get; set; }
        public string Root { get; set; }
        public string AppPoolNome { get; set; }
        public string ServerCertificado { get; set; }
        public string NomeCertificado { get; set; }
        public string SenhaCertificado { get; set; }
        public bool Ssl { get; set; }
        public string ContentCloudFlare { get; set; }

        public void PreencherSubdominioSolicitado(Gerenciador obj)
        {
            if (string.IsNullOrWhiteSpace(obj.SubdominioSolicitado))
            {
                // With no requested name, takes the first dash-separated group of a new Guid,
                // which is eight hex characters such as "3f2a9c1b".
                SubdominioSolicitado = Guid.NewGuid().ToString().Split('-').First();
                return;
            }

            SubdominioSolicitado = obj.SubdominioSolicitado.ToLower();
        }

        public void PreencherSubdominio(Gerenciador obj)
        {
            // A blank requested name throws here instead of getting a default, so
            // PreencherSubdominioSolicitado must have filled it first.
            if (string.IsNullOrWhiteSpace(obj.SubdominioSolicitado))
                throw new Exception("Informe o subdominio");

            // Adds another random eight-hex block so that repeated requests get different hosts:
            // "Loja" on "example.com" becomes "loja-3f2a9c1b.example.com".
            string mix = Guid.NewGuid().ToString().Split('-').First();
            Subdominio = $"{obj.SubdominioSolicitado}-{mix}.{obj.DominioPrincipal}".ToLower();
        }

        public void PreencherAppPool(Gerenciador obj)
        {
            if (string.IsNullOrWhiteSpace(obj.Subdominio))
                throw new Exception("Informe o subdominio");

            // The app pool takes the full subdomain as its name, so it is unique whenever the
            // subdomain is.
            AppPoolNome = obj.Subdominio;
        }

        public void PreencherCertificado(Gerenciador obj, Site sites)
        {
            if (obj.Ssl)
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                // OpenExistingOnly makes Open fail if the machine's Personal store does not exist,
                // instead of creating it.
                store.Open(OpenFlags.OpenExistingOnly | OpenFlags.ReadWrite);

                // Loads the certificate file with its password. MachineKeySet and PersistKeySet
                // keep the private key in the machine key store after this process ends.
                X509Certificate2 crt = new X509Certificate2(obj.ServerCertificado, obj.SenhaCertificado,
                    X509KeyStorageFlags.Exportable | X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);

                store.Add(crt);
                // Binds every IP on port 443 with the subdomain as host header. The certificate is
                // linked by its hash, and NomeCertificado is passed as the certificate store name
                // argument.
                sites.Bindings.Add($"*:443:{obj.Subdominio}", crt.GetCertHash(), obj.NomeCertificado).Protocol = "https";
            }
        }
    }
}
