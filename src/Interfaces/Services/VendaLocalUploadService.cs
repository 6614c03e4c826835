/*
 * Declares two operations over VendaLocalUpload: unfiltered listing and removal of one given
 * object.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IVendaLocalUploadService
    {
        IList<VendaLocalUpload> Listar();

        void Remover(VendaLocalUpload obj);
    }
}
