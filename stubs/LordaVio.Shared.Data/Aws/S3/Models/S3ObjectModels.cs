// Stand-in for the models of the Amazon S3 client (no S3 here): the objects kept in a bucket, and an object's key with its address.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Aws.S3.Models
{
    public class S3ObjectModel
    {
        public string Key { get; set; }
    }

    public class ListObjectsModel
    {
        public List<S3ObjectModel> S3Objects { get; set; }
    }

    public class S3ViewModel
    {
        public string Key { get; set; }
        public string Url { get; set; }
    }
}
