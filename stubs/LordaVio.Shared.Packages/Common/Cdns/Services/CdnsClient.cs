// Stand-in for the client of the CDN (no CDN here): keeps the files under the local folder named by "cdn_local" (default: <temp>/lordavio-cdn); a file's address is "url_cdn" + its key, or its file:// URI when "url_cdn" is unset.
using LordaVio.Shared.Data;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LordaVio.Shared.Packages.Common.Cdns.Services
{
    public class CdnsClient
    {
        internal static string Raiz => PastaLocal.Raiz("cdn_local", "lordavio-cdn");

        private static readonly string[] Imagens = { "png", "jpg", "jpeg", "gif", "webp", "bmp", "ico", "svg" };

        /// <summary>Keeps the file under Path/Name.Extension; Content is the file's base64 (images, by their extension) or its text.</summary>
        public CdnsResult Post(CdnsModels model)
        {
            var nome = string.IsNullOrWhiteSpace(model.Extension) ? model.Name : $"{model.Name}.{model.Extension.TrimStart('.')}";
            var chave = $"{(model.Path ?? "").Trim('/')}/{nome}".TrimStart('/');

            File.WriteAllBytes(PastaLocal.ArquivoNovo(Raiz, chave), Conteudo(model.Content ?? "", Path.GetExtension(nome)));

            return Resultado(chave);
        }

        /// <summary>The file kept under the key, or null when there is none.</summary>
        public CdnsResult Get(string chave)
        {
            return File.Exists(PastaLocal.Arquivo(Raiz, chave)) ? Resultado(chave.TrimStart('/')) : null;
        }

        /// <summary>The files kept under the key's folder with the extension.</summary>
        public IList<CdnsResult> Get(string chave, string extensao)
        {
            var fim = "." + (extensao ?? "").TrimStart('.');

            return PastaLocal.Listar(Raiz, chave)
                .Where(x => string.IsNullOrWhiteSpace(extensao) || x.EndsWith(fim, StringComparison.OrdinalIgnoreCase))
                .Select(Resultado)
                .ToList();
        }

        /// <summary>An image's base64 decoded; any other file's text as UTF-8.</summary>
        private static byte[] Conteudo(string conteudo, string extensao)
        {
            var bytes = new byte[conteudo.Length];
            return Imagens.Contains(extensao.TrimStart('.').ToLowerInvariant()) && conteudo.Length > 0 && Convert.TryFromBase64String(conteudo, bytes, out var tamanho)
                ? bytes.Take(tamanho).ToArray()
                : Encoding.UTF8.GetBytes(conteudo);
        }

        private static CdnsResult Resultado(string chave)
        {
            var url = RManager.GetEnvironmentVariable("url_cdn");

            return new CdnsResult
            {
                Https = string.IsNullOrWhiteSpace(url) ? new Uri(PastaLocal.Arquivo(Raiz, chave)).AbsoluteUri : url + chave
            };
        }
    }
}
