/*
 * Creates or updates the partner customer for a store and returns the partner's customer record.
 * The request is built from the view model. Util.GetPhone splits the phone, and the prefix and
 * number come from its first entry. The document and zip code go through ToReplaceCpfCnpj, the
 * notification emails come from Settings, and the custom variables carry the store id and the
 * lowercased company name. A blank SubscriptionStoreId means creation; otherwise the customer with
 * that id is updated.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Assinatura
{
    public class ClienteAssinaturaServie : IAssinaturaParceiroService
    {
        private ClienteService _clienteService;

        public ClienteAssinaturaServie(ClienteService clienteService)
        {
            _clienteService = clienteService;
        }

        public string Tipo { get => "cliente"; }

        public object Obter(LojaDadosFinanceiroViewModel viewModel)
        {
            var celular = Util.GetPhone(viewModel.Telephone);

            ClienteAdicionarModels cliente = new ClienteAdicionarModels
            {
                id = viewModel.SubscriptionStoreId,
                name = viewModel.NameCompany,
                email = viewModel.Email,
                cpf_cnpj = viewModel.Document?.ToReplaceCpfCnpj(),
                cc_emails = Settings.EmailsNotificacao,
                phone_prefix = celular.FirstOrDefault().Key,
                phone = celular.FirstOrDefault().Value,
                street = viewModel.Address,
                number = viewModel.Number,
                complement = viewModel.Complement,
                city = viewModel.City,
                district = viewModel.District,
                state = viewModel.State,
                zip_code = viewModel.ZipCode.ToReplaceCpfCnpj(),
                custom_variables = new List<VariavelClienteAdicionarModels>
                {
                    new VariavelClienteAdicionarModels
                    {
                        name = "storeId",
                        value = viewModel.StoreId.ToString()
                    },
                    new VariavelClienteAdicionarModels
                    {
                        name = "store",
                        value = viewModel.NameCompany.ToLowerCase()
                    }
                }
            };

            var result = new ItemClienteModels();

            if (string.IsNullOrWhiteSpace(viewModel.SubscriptionStoreId))
            {
                result = _clienteService.Adicionar(cliente);

                // Any non-null Errors from the partner aborts with an exception whose message
                // includes them.
                if (result.Errors != null)
                {
                    throw new Exception("Erro ao cadastrar o cliente." + Environment.NewLine + result.Errors);
                }

                // Writing the returned customer id back onto the view model lets later readers of
                // SubscriptionStoreId on the same object, such as the subscription and payment
                // services, work with this customer.
                viewModel.SubscriptionStoreId = result.Id;
            }
            else
            {
                result = _clienteService.Atualizar(cliente);

                if (result.Errors != null)
                {
                    throw new Exception("Erro ao cadastrar o cliente." + Environment.NewLine + result.Errors);
                }

                viewModel.SubscriptionStoreId = result.Id;
            }

            return result;
        }
    }
}
