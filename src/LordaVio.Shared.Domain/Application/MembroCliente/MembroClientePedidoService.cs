using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.MembrosCliente
{
    public class MembroClientePedidoService : IMembroClienteTipoService
    {
        private readonly IMembroClienteRepository _membroClienteRepository;

        public MembroClientePedidoService(IMembroClienteRepository membroClienteRepository)
        {
            _membroClienteRepository = membroClienteRepository;
        }

        #region IMembroClienteTipoService

        public string Tipo => SettingsEnum.MembroClienteTipo.Pedido.ToDescription();

        #endregion

        #region Métodos Privados

        private MembroClientePostgreSql Obter(MembroClientePostgreSql request)
        {
            request.Documento = !string.IsNullOrWhiteSpace(request.Documento) ? request.Documento.ToReplaceCpfCnpj() : null;
            return _membroClienteRepository.ObterPor(request);
        }

        #endregion
    }
}
