// Stand-in for the client of Nibo's API (no Nibo server here): keeps the account's customers in PartnerStore (kind "customers").
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Services
{
    public class ClienteService
    {
        private const string Tipo = "customers";

        public ClienteModels Listar()
        {
            return new ClienteModels { Items = NiboConta.Conta.Listar<ItemClienteModels>(Tipo) };
        }

        public ItemClienteModels Adicionar(ClienteAddModels model)
        {
            var numero = Documento.Digitos(model.Document?.Number);

            return NiboConta.Conta.Adicionar(Tipo, new ItemClienteModels
            {
                Id = PartnerStore.NextId().ToString(),
                Name = model.Name,
                Email = model.Email,
                Phone = model.Phone,
                Document = new DocumentClienteAddModels
                {
                    Number = numero,
                    Type = model.Document?.Type ?? TipoDocumento(numero)
                }
            });
        }

        private static string TipoDocumento(string numero)
        {
            switch (numero?.Length)
            {
                case 11: return "Cpf";
                case 14: return "Cnpj";
                default: return null;
            }
        }
    }
}
