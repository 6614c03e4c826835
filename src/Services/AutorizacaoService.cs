/*
 * Checks that the store id claimed in a request matches the one carried in its JWT, and rejects
 * the request otherwise.
 */
using System;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class AutorizacaoService : IAutorizacaoService
    {
        private readonly JwtHelper _jwtHelper;

        public AutorizacaoService (JwtHelper jwtHelper)
        {
            _jwtHelper = jwtHelper;
        }

        public void Validar(Autorizacao autorizacaoRequest)
        {
            var storeIdToken = _jwtHelper.ObterMembroClienteId(autorizacaoRequest.JwtToken);
            // A mismatch throws UnauthorizedAccessException; nothing is returned on success, so
            // callers rely on the absence of an exception.
            if (autorizacaoRequest.StoreId != storeIdToken)
            {
                throw new UnauthorizedAccessException("Usuário não encontrado");
            }
        }
    }
}
