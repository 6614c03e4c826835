/*
 * Registers or updates a customer at Vindi and then mirrors that customer's data into the internal
 * LojaDadosFinanceiro table. AdicionarOuAtualizar first fills the Vindi payload from the view
 * model, then uses Listar to decide between creating and updating. After either one, it writes the
 * local copy. The customer Code is also parsed as the Guid of the owning store, so it links the
 * Vindi customer to the local MembroPaiId.
 */
using System.Linq;
using System.Linq.Expressions;
using LordaVio.Shared.Data.Messages;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Extensions;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiClienteService : BaseService, IVindiClienteService
    {           
        private readonly ClienteVindiService _clienteVindiService;
        private readonly ILojaDadosFinanceiroRepository _lojaDadosFinanceiroRepository;
        
        public VindiClienteService(ClienteVindiService clienteVindiService, ILojaDadosFinanceiroRepository lojaDadosFinanceiroRepository)
        {
            _clienteVindiService = clienteVindiService;
            _lojaDadosFinanceiroRepository = lojaDadosFinanceiroRepository;
        }

        /// <summary>
        /// Preencher must run first, because it builds the ClientAdd payload that both the Vindi
        /// call and the local copy read from.
        /// </summary>
        public void AdicionarOuAtualizar(ClienteAddVindiViewModel model)
        {
            model.Preencher(model);

            // Looks up Vindi customers by Code. A non-empty result means the customer exists, so
            // it is updated rather than created.
            var clientes = Listar(new FiltroClienteViewModel { Code = model.Code });
            if (!clientes.IsNull() && clientes.Customers.Any())
            {
                var cliente = clientes.Customers.FirstOrDefault(x=>x.Code == model.Code);
                // Copies the Vindi ids of the matching customer into the payload, so the update
                // targets that customer.
                model.PreencherIds(cliente);
                _clienteVindiService.Atualizar(model.ClientAdd);
                
            }
            else
            {
                _clienteVindiService.Adicionar(model.ClientAdd);
                
            }
            // The local copy is written after either branch, so it follows what was just sent to
            // Vindi.
            AdicionarClienteNoBancoInterno(model);
        }

        /// <summary>
        /// Loads the financial data for the store whose MembroPaiId is Code parsed as a Guid,
        /// creating a new object when none exists. Both cases then get the name, document, contact
        /// and address fields overwritten from the model, and the audit fields are stamped with
        /// Brasília time. The same Adicionar call is used whether the record was found or built
        /// here.
        /// </summary>
        private void AdicionarClienteNoBancoInterno(ClienteAddVindiViewModel model)
            {
                var lojaFinanceiro =
                    _lojaDadosFinanceiroRepository.Obter(new LojaDadosFinanceiroPostgreSql { MembroPaiId = model.Code.ToGuid() });


                // MembroPaiId and Ativo are set only on a new record. A record that already exists
                // keeps its own Ativo value.
                lojaFinanceiro = lojaFinanceiro ?? new LojaDadosFinanceiroPostgreSql
                {
                    MembroPaiId = model.Code.ToGuid(),
                    NomeRazaoSocial = model.Name,
                    CpfCnpj = model.Cnpj,
                    Email = model.Email,
                    Telefone = model.Phone,
                    Ativo = true,
                    Cep = model.ClientAdd.Address.Zipcode,
                    Logradouro = model.ClientAdd.Address.Street,
                    Numero = model.ClientAdd.Address.Number,
                    Complemento = model.ClientAdd.Address.AdditionalDetails,
                    Cidade = model.ClientAdd.Address.City,
                    Bairro = model.ClientAdd.Address.Neighborhood,
                    Uf = model.ClientAdd.Address.State,
                    ResponsavelCadastro = model.Name,
                    Aplicativo = model.Application
                };

                lojaFinanceiro.NomeRazaoSocial = model.Name;
                lojaFinanceiro.CpfCnpj = model.Cnpj;
                lojaFinanceiro.Email = model.Email;
                lojaFinanceiro.Telefone = model.Phone;
                lojaFinanceiro.Cep = model.ClientAdd.Address.Zipcode;
                lojaFinanceiro.Logradouro = model.ClientAdd.Address.Street;
                lojaFinanceiro.Numero = model.ClientAdd.Address.Number;
                lojaFinanceiro.Complemento = model.ClientAdd.Address.AdditionalDetails;
                lojaFinanceiro.Cidade = model.ClientAdd.Address.City;
                lojaFinanceiro.Bairro = model.ClientAdd.Address.Neighborhood;
                lojaFinanceiro.Uf = model.ClientAdd.Address.State;
                lojaFinanceiro.ResponsavelCadastro = model.Name;
                lojaFinanceiro.ResponsavelAlteracao = model.Name;
                lojaFinanceiro.DataAlteracao = Util.DataHoraBrasilia;
                lojaFinanceiro.Aplicativo = model.Application;

                _lojaDadosFinanceiroRepository.Adicionar(lojaFinanceiro); 

            }

            /// <summary>
            /// Converts the view filter into the Vindi filter through Preencher's out parameter and
            /// returns Vindi's customer list unchanged.
            /// </summary>
            public ClienteVindiModel Listar(FiltroClienteViewModel filtro)
            {
                filtro.Preencher(filtro, out FiltroClienteVindiModel filtroModel);

                return _clienteVindiService.Listar(filtroModel);
            }

            /// <summary>
            /// Fetches a single customer's detail from Vindi, using the same filter conversion as
            /// Listar.
            /// </summary>
            public ClienteDetalheVindiModel Obter(FiltroClienteViewModel filtro)
            {
                filtro.Preencher(filtro, out FiltroClienteVindiModel filtroModel);

                return _clienteVindiService.Obter(filtroModel);
            }

      


    }
}
