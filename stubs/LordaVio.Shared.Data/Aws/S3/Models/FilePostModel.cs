// Stand-in for the models of the Amazon S3 client (no S3 here): a local file to put in a bucket under a key.
namespace LordaVio.Shared.Data.Aws.S3.Models
{
    public class FilePostModel
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        /// <summary>The local file to upload.</summary>
        public string FilePath { get; set; }
    }
}
