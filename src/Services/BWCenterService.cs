/*
 * Wraps the BWCenter client, order and coupon services for one store's credentials, which travel
 * in FiltroModels. Listing calls pass the filter through. ValidarApi probes the token by listing
 * statuses. AdicionarCupom checks required fields, builds a coupon from the filter's type and
 * value, sends it, and raises the partner's errors as one exception.
 */
using System;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Services;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class BWCenterService : IBWCenterService
    {
        private ClienteBWCenterService _clienteBWCenterService;
        private PedidoBWCenterService _pedidoBWCenterService;
        private CupomBWCenterService _cupomBWCenterService;

        public BWCenterService(ClienteBWCenterService clienteBWCenterService,
            PedidoBWCenterService pedidoBWCenterService,
            CupomBWCenterService cupomBWCenterService)
        {
            _clienteBWCenterService = clienteBWCenterService;
            _pedidoBWCenterService = pedidoBWCenterService;
            _cupomBWCenterService = cupomBWCenterService;
        }

        public bool ValidarApi(FiltroModels filtro)
        {
            var result = ListarStatus(filtro);
            // The token counts as invalid when no result comes back or any error text equals
            // "token invalido!" ignoring case; other errors still return true.
            if (result == null || result.Erros.Any(x => x?.ToLower() == "token invalido!")) return false;
            return true;
        }

        public PedidoBWCenterModels ListarPedidos(FiltroModels filtro)
        {
            return _pedidoBWCenterService.Listar(filtro);
        }

        public StatusBWCenterModels ListarStatus(FiltroModels filtro)
        {
            return _pedidoBWCenterService.StatusListarTodos(filtro);
        }

        public CupomBWCenterModels ListarCupons(FiltroModels filtro)
        {
            return _cupomBWCenterService.ListarTodos(filtro);
        }

        public CupomAddBWCenterModels AdicionarCupom(FiltroModels filtro, string codigoProduto = null)
        {
            // Validar throws before anything is built, so a coupon is never sent with a blank
            // document, token, domain or type.
            Validar(filtro);
            var cupom = new CupomAddBWCenterModels {
                Codigo = Util.GenerateCoupon(filtro.Documento),
                Token = filtro.Token,
                Status = 1
            };

            if(!string.IsNullOrWhiteSpace(codigoProduto)) cupom.IdProduto = codigoProduto;

            // Tipo selects which field carries the discount: "fixo" puts Valor in Valor,
            // "porcentagem" puts it in Porcentagem, and "frete" sets FreteGratis; any other value
            // sends the coupon with none of these set.
            if (filtro.Tipo == "fixo")
                cupom.Valor = filtro.Valor;
            else if (filtro.Tipo == "porcentagem")
                cupom.Porcentagem = filtro.Valor;
            else if (filtro.Tipo == "frete")
                cupom.FreteGratis = 2;

            var retCupomBWCenter = _cupomBWCenterService.Adicionar(filtro, cupom);
            // Any partner error aborts with all messages joined; on success the locally built
            // coupon, with its generated code, is returned rather than the partner's reply.
            if (retCupomBWCenter.Erros.Any()) throw new Exception("Desculpe, ocorreu algum erro: " + string.Join(", ", retCupomBWCenter.Erros) + ".");
            return cupom;
        }

        public ClienteBWCenterModels ListarClientes(FiltroModels filtro)
        {
            return _clienteBWCenterService.Listar(filtro);
        }

        private void Validar(FiltroModels filtro)
        {
            var camposNaoPreenchidos = new List<string>(0);

            if (string.IsNullOrWhiteSpace(filtro.Documento)) camposNaoPreenchidos.Add("CPF/CNPJ");
            if (string.IsNullOrWhiteSpace(filtro.Token)) camposNaoPreenchidos.Add("Token");
            if (string.IsNullOrWhiteSpace(filtro.Dominio)) camposNaoPreenchidos.Add("Dominio");
            if (string.IsNullOrWhiteSpace(filtro.Tipo)) camposNaoPreenchidos.Add("Tipo");

            // For example, a blank document and token gives "Informe os dados: CPF/CNPJ, Token,
            // para seguir."
            if (camposNaoPreenchidos.Any()) throw new Exception("Informe os dados: " + String.Join(", ", camposNaoPreenchidos) + ", para seguir.");
        }
    }
}
