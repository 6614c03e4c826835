/*
 * Declares S3 file operations: add and delete take a FilePostModel, lookup is by key and bucket
 * name, and listing is by bucket and prefix.
 */
using System.Collections.Generic;
using LordaVio.Shared.Data.Aws.S3.Models;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IS3Service
    {
        S3ViewModel Deletar(FilePostModel file);
        IList<S3ViewModel> ListarTodos(string nomeBucket, string prefix);
        S3ViewModel Obter(string chave, string nomeBucket);
        S3ViewModel Adicionar(FilePostModel file);
    }
}
