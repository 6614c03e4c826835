/*
 * Creates IIS sites through Microsoft.Web.Administration.ServerManager for a Gerenciador request,
 * after it fills the request's derived subdomain fields and validates them against the server's
 * current configuration.
 */
using LordaVio.Shared.Domain.Entities.IIS;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using Microsoft.Web.Administration;

namespace LordaVio.Shared.Domain.Services
{
    public class IISService : IIISService
    {
        public bool JaCadastrado(Gerenciador obj)
        {
            obj.PreencherSubdominioSolicitado(obj);
            obj.PreencherSubdominio(obj);
            using ServerManager serverManager = new ServerManager();
            return IISValidation.Existe(obj, serverManager);
        }

        public Gerenciador Adicionar(Gerenciador obj)
        {
            obj.PreencherSubdominioSolicitado(obj);
            using ServerManager serverManager = new ServerManager();

            IISValidation.Validar(obj, serverManager);

            obj.PreencherAppPool(obj);
            // The site name and host header both come from Subdominio: for "loja1" the binding is
            // "*:80:loja1", plain HTTP on port 80 for any IP. Nothing is saved until
            // CommitChanges, so a throw before it leaves IIS unchanged.
            Site newSite = serverManager.Sites.Add(obj.Subdominio, "http", "*:80:" + obj.Subdominio, obj.Root);
            obj.PreencherCertificado(obj, newSite);
            serverManager.ApplicationPools.Add(obj.AppPoolNome);
            newSite.ApplicationDefaults.ApplicationPoolName = obj.AppPoolNome;
            serverManager.CommitChanges();

            return obj;
        }
    }
}
