// Shared by the file-store stand-ins (S3, CDN): the local folder that keeps their files, each known by its key ("a/b/c.ext").
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.IO;

namespace LordaVio.Shared.Data
{
    internal static class PastaLocal
    {
        /// <summary>The folder named by the environment variable, or one under the system temp path when it is unset.</summary>
        public static string Raiz(string variavel, string nomePadrao)
        {
            var pasta = RManager.GetEnvironmentVariable(variavel);
            return string.IsNullOrWhiteSpace(pasta) ? Path.Combine(Path.GetTempPath(), nomePadrao) : pasta;
        }

        /// <summary>The full path of the file kept under the root with this key.</summary>
        public static string Arquivo(string raiz, string chave)
        {
            return Path.Combine(raiz, chave.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>The full path for a file about to be written, its folder created.</summary>
        public static string ArquivoNovo(string raiz, string chave)
        {
            var arquivo = Arquivo(raiz, chave);
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            return arquivo;
        }

        /// <summary>The keys of the files kept under the root whose key starts with the prefix, in order.</summary>
        public static List<string> Listar(string raiz, string prefixo)
        {
            var chaves = new List<string>();
            if (!Directory.Exists(raiz))
                return chaves;

            var inicio = (prefixo ?? "").TrimStart('/');
            foreach (var arquivo in Directory.GetFiles(raiz, "*", SearchOption.AllDirectories))
            {
                var chave = Path.GetRelativePath(raiz, arquivo).Replace(Path.DirectorySeparatorChar, '/');
                if (chave.StartsWith(inicio, StringComparison.Ordinal))
                    chaves.Add(chave);
            }
            chaves.Sort(StringComparer.Ordinal);
            return chaves;
        }
    }
}
