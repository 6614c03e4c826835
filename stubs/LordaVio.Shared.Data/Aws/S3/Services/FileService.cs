// Stand-in for the Amazon S3 client (no S3 here): keeps each bucket as a folder under the local folder named by "aws_s3_local" (default: <temp>/lordavio-s3).
using LordaVio.Shared.Data.Aws.S3.Models;
using System.IO;
using System.Linq;

namespace LordaVio.Shared.Data.Aws.S3.Services
{
    public class FileService
    {
        private static string Bucket(string nomeBucket)
        {
            return Path.Combine(PastaLocal.Raiz("aws_s3_local", "lordavio-s3"), nomeBucket);
        }

        public void Put(FilePostModel file)
        {
            File.Copy(file.FilePath, PastaLocal.ArquivoNovo(Bucket(file.BucketName), file.Key), true);
        }

        public ListObjectsModel ListAll(string nomeBucket, string prefix)
        {
            return new ListObjectsModel
            {
                S3Objects = PastaLocal.Listar(Bucket(nomeBucket), prefix).Select(chave => new S3ObjectModel { Key = chave }).ToList()
            };
        }

        /// <summary>The object kept under the key; like S3, a missing key is an error.</summary>
        public S3ObjectModel Get(string chave, string nomeBucket)
        {
            if (!File.Exists(PastaLocal.Arquivo(Bucket(nomeBucket), chave)))
                throw new FileNotFoundException($"The specified key does not exist: {chave}");

            return new S3ObjectModel { Key = chave };
        }

        public void Delete(FilePostModel file)
        {
            File.Delete(PastaLocal.Arquivo(Bucket(file.BucketName), file.Key));
        }
    }
}
