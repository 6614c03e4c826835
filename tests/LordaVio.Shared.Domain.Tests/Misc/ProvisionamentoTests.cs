/*
 * Exercises IISService against the IIS configuration that ServerManager reads on the machine
 * running the tests. Adicionar turns a requested name into a subdomain made of the lowercased
 * name, a hyphen, eight hex digits and the main domain. It then creates a site, a single binding
 * and an application pool, all named after that subdomain. JaCadastrado is checked to find a shop
 * by its requested name alone, without the generated suffix.
 */
using System;
using System.Linq;
using LordaVio.Shared.Domain.Entities.IIS;
using LordaVio.Shared.Domain.Services;
using Microsoft.Web.Administration;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class ProvisionamentoTests
    {
        private const string Dominio = "lojas.lordavio.test";
        private readonly IISService _iis = new IISService();

        [Fact]
        public void Adicionar_GivesEachShopItsOwnSiteBindingAndApplicationPool()
        {
            // Each requested name ends in six hex characters taken from a new Guid, so repeated
            // runs against a server that still holds earlier sites ask for names not yet used.
            var pedidos = new[] { "Aurora" + Guid.NewGuid().ToString("N").Substring(0, 6), "Boreal" + Guid.NewGuid().ToString("N").Substring(0, 6) };

            var sites = pedidos.Select(p => _iis.Adicionar(new Gerenciador { SubdominioSolicitado = p, DominioPrincipal = Dominio, Root = "/var/www/loja" })).ToList();

            using (var servidor = new ServerManager())
            {
                for (var i = 0; i < pedidos.Length; i++)
                {
                    var subdominio = sites[i].Subdominio;
                    // The expected shape is traced for a request of "Aurora1a2b3c": it becomes
                    // "aurora1a2b3c-" plus eight hex digits plus ".lojas.lordavio.test", with the
                    // domain's dots escaped for the regex.
                    Assert.Matches($"^{pedidos[i].ToLower()}-[0-9a-f]{{8}}\\.{Dominio.Replace(".", "\\.")}$", subdominio);
                    var site = Assert.Single(servidor.Sites, s => s.Name == subdominio);
                    var ligacao = Assert.Single(site.Bindings);
                    // The one binding is plain HTTP on every address, port 80, with the subdomain
                    // as host header.
                    Assert.Equal(("http", $"*:80:{subdominio}"), (ligacao.Protocol, ligacao.BindingInformation));
                    Assert.Equal(subdominio, site.ApplicationDefaults.ApplicationPoolName);
                    Assert.Contains(servidor.ApplicationPools, p => p.Name == subdominio);
                    Assert.Equal(subdominio, sites[i].AppPoolNome);
                    // The lookup passes only the requested name, upper-cased, and still finds the
                    // site, so the generated suffix and the letter case play no part in the match.
                    Assert.True(_iis.JaCadastrado(new Gerenciador { SubdominioSolicitado = pedidos[i].ToUpper(), DominioPrincipal = Dominio }));
                }
            }
            // A request built from a whole new Guid matches no site.
            Assert.False(_iis.JaCadastrado(new Gerenciador { SubdominioSolicitado = "nova" + Guid.NewGuid().ToString("N"), DominioPrincipal = Dominio }));
        }

        [Fact]
        public void Adicionar_RefusesASubdomainAlreadyTaken()
        {
            var pedido = "Cometa" + Guid.NewGuid().ToString("N").Substring(0, 6);
            _iis.Adicionar(new Gerenciador { SubdominioSolicitado = pedido, DominioPrincipal = Dominio });

            // The second request differs only in case, and it is still refused with a plain
            // Exception.
            var erro = Assert.Throws<Exception>(() => _iis.Adicionar(new Gerenciador { SubdominioSolicitado = pedido.ToLower(), DominioPrincipal = Dominio }));

            Assert.Equal("Subdominio já cadastrado", erro.Message);
            // Only one site begins with the lowercased request and a hyphen, so the refused call
            // created nothing.
            using (var servidor = new ServerManager())
                Assert.Single(servidor.Sites, s => s.Name.StartsWith(pedido.ToLower() + "-"));
        }

        [Fact]
        public void Adicionar_MakesUpASubdomainWhenNoneIsAsked()
        {
            // With SubdominioSolicitado left unset, the name part is itself eight hex digits,
            // followed by the usual suffix and domain.
            var site = _iis.Adicionar(new Gerenciador { DominioPrincipal = Dominio });

            Assert.Matches($"^[0-9a-f]{{8}}-[0-9a-f]{{8}}\\.{Dominio.Replace(".", "\\.")}$", site.Subdominio);
        }
    }
}
