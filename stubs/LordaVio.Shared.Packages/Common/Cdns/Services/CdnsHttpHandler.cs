// Stand-in for the CDN's web front (no CDN here): a GET of an address under "url_cdn" answers the file that CdnsClient keeps under that key (404 when there is none); any other request goes out to the network.
using LordaVio.Shared.Data;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace LordaVio.Shared.Packages.Common.Cdns.Services
{
    public class CdnsHttpHandler : DelegatingHandler
    {
        public CdnsHttpHandler() : base(new HttpClientHandler())
        {
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var url = RManager.GetEnvironmentVariable("url_cdn");
            var endereco = request.RequestUri.GetLeftPart(UriPartial.Path);

            if (request.Method != HttpMethod.Get || string.IsNullOrWhiteSpace(url) || !endereco.StartsWith(url, StringComparison.OrdinalIgnoreCase))
                return base.SendAsync(request, cancellationToken);

            var arquivo = PastaLocal.Arquivo(CdnsClient.Raiz, Uri.UnescapeDataString(endereco.Substring(url.Length)));

            return Task.FromResult(File.Exists(arquivo)
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(File.ReadAllBytes(arquivo)), RequestMessage = request }
                : new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request });
        }
    }
}
