/*
 * Uploads, fetches and lists files through the CDN client inherited from BaseService.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Models;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class CdnService : BaseService, ICdnService
    {
        public CdnsResult Adicionar(Cdns cdns)
        {
            // Files go under the store's virtual path for the given folder, "image" when none is
            // set, with a fresh GUID as the name so that each upload gets its own name.
            var patch = string.IsNullOrWhiteSpace(cdns.Patch) ? "image" : cdns.Patch;

            return _cdnsClient.Post(new CdnsModels
            {
                Extension = cdns.Extension,
                Name = Guid.NewGuid().ToString(),
                Path = Settings.File.CaminhoVirtualCdn(cdns.StoreId, patch),
                Content = cdns.Content
            });
        }

        public CdnsResult Obter(string chave)
        {
            // Fetches and lists by key go straight to the client with no defaults applied.
            return _cdnsClient.Get(chave);
        }

        public IList<CdnsResult> Listar(string chave, string extensao)
        {
            return _cdnsClient.Get(chave, extensao);
        }
    }
}
