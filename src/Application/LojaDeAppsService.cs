/*
 * Stores and reads app-store records, each with a main banner and a list of banner items, through
 * ILojaDeAppsRepository. Reads return entities after PreencherItens has run on them. Writes first
 * upload each base64 banner through the CDN client inherited from BaseService and replace the
 * content with the returned HTTPS URL. They then rebuild the item list as URL plus MD5 pairs and
 * call PreencherBanners before handing the object to the repository. Postgres errors are converted
 * with the inherited localizers, and any other error with the parameterless ToException.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaDeAppsService : BaseService, ILojaDeAppsService
	{
		private readonly ILojaDeAppsRepository _lojaDeAppsRepository;
        /// <summary>
        /// CDN folder used by every upload in this class, for the main banner and the items alike.
        /// </summary>
        private readonly string UrlBase = "/files/production/full/partners/store-apps/banners";

		public LojaDeAppsService(ILojaDeAppsRepository lojaDeAppsRepository)
		{
			_lojaDeAppsRepository = lojaDeAppsRepository;
		}

		/// <summary>
		/// There is no try/catch, so repository errors reach the caller unconverted. The repository
		/// must return an instance, because PreencherItens is called on it straight away.
		/// </summary>
		public LojaDeApps Obter(LojaDeApps obj)
		{
			var lojaPai = _lojaDeAppsRepository.Obter(obj);
            lojaPai.PreencherItens(lojaPai);

            return lojaPai;
		}

		/// <summary>
		/// Each listed entity gets the same PreencherItens call as in Obter before the sequence is
		/// returned.
		/// </summary>
		public IEnumerable<LojaDeApps> Listar(LojaDeApps obj)
		{
            var lojaPais = _lojaDeAppsRepository.Listar(obj);
            foreach (var item in lojaPais)
            {
                item.PreencherItens(item);
            }

            return lojaPais;
		}

		public void Adicionar(LojaDeApps obj)
		{
			try
			{
                if (!string.IsNullOrWhiteSpace(obj.BannerPrincipal))
                {
                    try
                    {
                        // The file name is a fresh GUID with hyphens removed and lower-cased, so
                        // "3F2504E0-4F89-11D3-9A0C-0305E82C3301" becomes the 32-character
                        // "3f2504e04f8911d39a0c0305e82c3301"; the extension comes from
                        // BannerPrincipalExtensao.
                        CdnsResult cdnsResultPrincipal = _cdnsClient.Post(new CdnsModels()
                        {
                            Name = Guid.NewGuid().ToString().Replace("-", "").ToLower(),
                            Path = UrlBase,
                            Extension = obj.BannerPrincipalExtensao,
                            Content = obj.BannerPrincipal
                        });
                        // From here on BannerPrincipal holds the HTTPS URL instead of the uploaded
                        // content.
                        obj.BannerPrincipal = cdnsResultPrincipal.Https;
                    }
                    catch (Exception cdnsEx)
                    {
                        // A CDN failure leaves this block and is turned into the result of
                        // ToException() by the outer catch, so nothing is stored.
                        throw cdnsEx;
                    }
                }

                List<BannersLojaDeApps> auxList = new List<BannersLojaDeApps>(0);
                // Items whose BannerBase64 is null or blank are skipped. Because Itens is replaced
                // by auxList below, those items are dropped from the saved object.
                foreach (var item in obj.Itens.Where(x => !string.IsNullOrWhiteSpace(x.BannerBase64)))
                {
                    try
                    {
                        CdnsResult cdnsResultBanners = _cdnsClient.Post(new CdnsModels()
                        {
                            Name = Guid.NewGuid().ToString().Replace("-", "").ToLower(),
                            Path = UrlBase,
                            Extension = item.Extension,
                            Content = item.BannerBase64
                        });
                        // The hash is taken from the returned URL, not from the image content.
                        auxList.Add(new BannersLojaDeApps(cdnsResultBanners.Https, Util.GetMd5Hash(cdnsResultBanners.Https)));
                    }
                    catch (Exception cdnsEx)
                    {
                        throw cdnsEx;
                    }
                }
                obj.Itens = auxList;

                // Runs after Itens holds URLs, so the banners it fills see the uploaded addresses.
                obj.PreencherBanners(obj, _localizers);

                _lojaDeAppsRepository.Adicionar(obj);
			}
			catch(PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public void Atualizar(LojaDeApps obj)
		{
			try
			{
				// Guid.Empty means no record was named. The localized "informeoid" message is
				// thrown as a plain Exception and passes through ToException().
				if (obj.Id == Guid.Empty)
					throw new Exception(_localizers["informeoid"]);

                if (!string.IsNullOrWhiteSpace(obj.BannerPrincipal) && !obj.BannerPrincipal.Contains("https://"))
                {
                    try
                    {
                        CdnsResult cdnsResultPrincipal = _cdnsClient.Post(new CdnsModels()
                        {
                            Name = Guid.NewGuid().ToString().Replace("-", "").ToLower(),
                            Path = UrlBase,
                            Extension = obj.BannerPrincipalExtensao,
                            Content = obj.BannerPrincipal
                        });
                        obj.BannerPrincipal = cdnsResultPrincipal.Https;
                    }
                    catch (Exception cdnsEx)
                    {
                        throw cdnsEx;
                    }
                }

                List<BannersLojaDeApps> auxList = new List<BannersLojaDeApps>(0);
                foreach (var item in obj.Itens.Where(x => !string.IsNullOrWhiteSpace(x.BannerBase64)))
                {
                    // An existing URL is kept with its MD5 recomputed from the URL, the same pair
                    // the upload branch builds.
                    if (item.BannerBase64.Contains("https://"))
                        auxList.Add(new BannersLojaDeApps(item.BannerBase64, Util.GetMd5Hash(item.BannerBase64)));
                    else
                    {
                        try
                        {
                            CdnsResult cdnsResultCapa = _cdnsClient.Post(new CdnsModels() 
                            { 
                                Name = Guid.NewGuid().ToString().Replace("-", "").ToLower(), 
                                Path = UrlBase,
                                Extension = item.Extension, 
                                Content = item.BannerBase64 
                            });
                            auxList.Add(new BannersLojaDeApps(cdnsResultCapa.Https, Util.GetMd5Hash(cdnsResultCapa.Https)));
                        }
                        catch (Exception cdnsEx)
                        {
                            throw cdnsEx;
                        }
                    }
                }
                obj.Itens = auxList;

                obj.PreencherBanners(obj, _localizers);

                // The updated object goes to the repository's Adicionar, the same call Adicionar
                // uses.
                _lojaDeAppsRepository.Adicionar(obj);
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}
	}
}
