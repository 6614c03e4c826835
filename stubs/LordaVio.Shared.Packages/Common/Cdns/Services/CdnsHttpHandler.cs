// Stand-in for the CDN's web server (no CDN here): a GET of a "url_cdn" address is answered with the file the CDN stand-in keeps under that key (404 when there is none); other addresses go out to the network.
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
            var cdn = RManager.GetEnvironmentVariable("url_cdn");
            var endereco = request.RequestUri?.GetLeftPart(UriPartial.Path);

            if (request.Method != HttpMethod.Get || string.IsNullOrWhiteSpace(cdn) || endereco == null
                || !endereco.StartsWith(cdn, StringComparison.OrdinalIgnoreCase))
            {
                return base.SendAsync(request, cancellationToken);
            }

            var arquivo = PastaLocal.Arquivo(CdnsClient.Raiz, Uri.UnescapeDataString(endereco.Substring(cdn.Length)));
            var resposta = File.Exists(arquivo)
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(File.ReadAllBytes(arquivo)) }
                : new HttpResponseMessage(HttpStatusCode.NotFound);
            resposta.RequestMessage = request;

            return Task.FromResult(resposta);
        }
    }
}
