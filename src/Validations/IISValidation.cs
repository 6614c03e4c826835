/*
 * Validar rejects a requested subdomain when an IIS site name already begins with it, after first
 * running PreencherSubdominio on the object.
 */
using LordaVio.Shared.Domain.Entities.IIS;
using Microsoft.Web.Administration;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Validations
{
    public static class IISValidation
    {
        /// <summary>
        /// Only the prefix is lowercased and it ends in a dash: "Loja" gives "loja-", which matches
        /// site "loja-01" but not "lojas".
        /// </summary>
        public static bool Existe(Gerenciador obj, ServerManager serverManager)
            => serverManager.Sites.Any(x => x.Name.StartsWith($"{obj.SubdominioSolicitado}-".ToLower()));

        public static void Validar(Gerenciador obj, ServerManager serverManager)
        {
            obj.PreencherSubdominio(obj);

            if (Existe(obj, serverManager))
                throw new Exception("Subdominio já cadastrado");
        }
    }
}
