/*
 * Round-trips files through S3Service: one local CSV, in a bucket named per run, is uploaded under
 * three keys, then listed by prefix, read, and one key is deleted. The asserts check listings come
 * back sorted by key and that the delete removed only that key.
 */
using System;
using System.IO;
using System.Linq;
using LordaVio.Shared.Data.Aws.S3.Models;
using LordaVio.Shared.Data.Aws.S3.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Tests.Support;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Infrastructure
{
    public class ArquivosTests
    {
        [Fact]
        public void O_S3_guarda_lista_pelo_prefixo_obtem_e_apaga_os_arquivos_do_bucket()
        {
            var s3 = new S3Service(new FileService());
            // A unique bucket keeps runs from seeing each other's keys.
            var bucket = "bucket-" + Guid.NewGuid().ToString("N");
            var local = Path.Combine(TestEnvironment.Root, bucket + ".csv");
            File.WriteAllText(local, "loja;pontos\nazul;120\n");
            var chaves = new[] { "relatorios/2026/vendas.csv", "relatorios/2026/clientes.csv", "logos/azul.csv" };

            var enviados = chaves.Select(chave => s3.Adicionar(new FilePostModel { BucketName = bucket, Key = chave, FilePath = local })).ToList();
            // The "relatorios/" prefix excludes "logos/"; the result is sorted, so clientes comes
            // before vendas though uploaded after it.
            var relatorios = s3.ListarTodos(bucket, "relatorios/").Select(x => x.Key).ToList();
            var logo = s3.Obter("logos/azul.csv", bucket);
            s3.Deletar(new FilePostModel { BucketName = bucket, Key = "relatorios/2026/vendas.csv" });

            Assert.Equal(chaves, enviados.Select(x => x.Key));
            Assert.Equal(new[] { "relatorios/2026/clientes.csv", "relatorios/2026/vendas.csv" }, relatorios);
            Assert.Equal("logos/azul.csv", logo.Key);
            // An empty prefix lists every key left, sorted.
            Assert.Equal(new[] { "logos/azul.csv", "relatorios/2026/clientes.csv" }, s3.ListarTodos(bucket, "").Select(x => x.Key));
        }
    }
}
