// Shared by the stand-ins of the company's own accounts (Agendor, Nibo, Discourse): the account's key comes from an environment variable.
using LordaVio.Shared.Packages.ResourceManager;
using System.Collections.Generic;

namespace LordaVio.Shared.Data
{
    /// <summary>
    /// The account the product keeps at one outside service: its key is read from an environment variable,
    /// and its records live in PartnerStore under that platform and key.
    /// </summary>
    internal sealed class ContaParceiro
    {
        private readonly string _plataforma;
        private readonly string _variavel;

        public ContaParceiro(string plataforma, string variavel)
        {
            _plataforma = plataforma;
            _variavel = variavel;
        }

        public string Chave => RManager.GetEnvironmentVariable(_variavel);

        public T Adicionar<T>(string tipo, T registro)
        {
            return PartnerStore.Add(_plataforma, Chave, tipo, registro);
        }

        public List<T> Listar<T>(string tipo)
        {
            return PartnerStore.List<T>(_plataforma, Chave, tipo);
        }
    }
}
