/*
 * Wraps a file service to upload, list, fetch and delete stored objects. Each result becomes a
 * view model whose Url is the aws_url_s3 environment variable with the object key appended.
 */
using LordaVio.Shared.Data.Aws.S3.Services;
using LordaVio.Shared.Data.Aws.S3.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.ResourceManager;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class S3Service : IS3Service
    {
        private readonly FileService _fileService;

        public S3Service(FileService fileService)
        {
            _fileService = fileService;
        }

        /// <summary>
        /// Uploads first, then echoes the posted key. The base URL and key are concatenated with no
        /// separator added, so a base ending in a slash plus key docs/a.pdf gives that base
        /// followed by docs/a.pdf.
        /// </summary>
        public S3ViewModel Adicionar(FilePostModel file)
        {
            _fileService.Put(file);

            return new S3ViewModel
            {
                Key = file.Key,
                Url = RManager.GetEnvironmentVariable("aws_url_s3") + file.Key
            };
        }

        /// <summary>
        /// Maps each object under the prefix to a view model in listing order. If the listing holds
        /// no objects, the result is an empty list rather than null.
        /// </summary>
        public IList<S3ViewModel> ListarTodos(string nomeBucket, string prefix)
        {
            var arquivos = _fileService.ListAll(nomeBucket, prefix);

            var s3Viewmodel = new List<S3ViewModel>(0);

            foreach (var arquivo in arquivos.S3Objects)
            {
                s3Viewmodel.Add(new S3ViewModel
                {
                    Key = arquivo.Key,
                    Url = RManager.GetEnvironmentVariable("aws_url_s3") + arquivo.Key
                });
            }

            return s3Viewmodel;
        }

        /// <summary>
        /// The Key comes from the object the file service returns, not from chave.
        /// </summary>
        public S3ViewModel Obter(string chave, string nomeBucket)
        {
            var arquivo = _fileService.Get(chave, nomeBucket);

            return new S3ViewModel
            {
                Key = arquivo.Key,
                Url = RManager.GetEnvironmentVariable("aws_url_s3") + arquivo.Key
            };

        }

        /// <summary>
        /// Deletes first, then returns a view model built from the posted key.
        /// </summary>
        public S3ViewModel Deletar(FilePostModel file)
        {
            _fileService.Delete(file);

            return new S3ViewModel
            {
                Key = file.Key,
                Url = RManager.GetEnvironmentVariable("aws_url_s3") + file.Key
            };
        }
    }
}
