/*
 * Turns a partner's customer payload into a new, active member-client entity, checks the required
 * fields and fills in defaults, then returns it without saving it. The class plugs into the shared
 * partner-service contract and is identified by a group id read from Settings. Adding partner
 * coupons is rejected outright.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class CartPandaService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Identifies this service among partner services by the group id held in Settings.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroCartPandaId;

        /// <summary>
        /// Método usado para adiconar o cupom do parceiro
        /// </summary>
        /// <param name="cupomParceiroViewModel"></param>
        public void Adicionar(CupomParceiroViewModel cupomParceiroViewModel)
        {
            // Coupons cannot be added through this partner; any call fails.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Método usado para adiconar o cliente do parceiro
        /// </summary>
        /// <param name="clienteParceiroViewModel"></param>
        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // With "as", a payload of another type becomes null, and reading Cpf on the next step
            // then throws.
            var clienteParceiro = clienteParceiroViewModel.Data as ClienteDataModels;
            var sexo = SettingsEnum.Sexo.NaoInformado;

            // The document is normalized first, so a CPF that is empty after normalization is
            // rejected before any entity is built.
            var documento = Util.ToReplaceCpfCnpj(clienteParceiro.Cpf);
            if (string.IsNullOrWhiteSpace(documento))
            {
                throw new Exception(_localizers["lbinformeodocumento"]);
            }

            // Sex is always NaoInformado and birth date is null. The password comes from
            // Util.CreatePassword(8) passed through Util.EncryptOne. Codigo and Emails hold the
            // partner id and the lower-cased email as one-element arrays, or are empty when the
            // value is blank.
            var entity = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                PrimeiroNome = Util.GetFirstName(clienteParceiro.FirstName),
                Sobrenome = Util.GetLastName(clienteParceiro.LastName),
                Documento = documento,
                Celular = clienteParceiro.Phone,
                Sexo = sexo,
                Email = Util.ToLowerCase(clienteParceiro.Email),
                Codigo = !string.IsNullOrWhiteSpace(clienteParceiro.Id) ? new[] { clienteParceiro.Id } : new string[0],
                Emails = !string.IsNullOrWhiteSpace(clienteParceiro.Email) ? new[] { Util.ToLowerCase(clienteParceiro.Email) } : new string[0],
                Ativo = true,
                DataNascimento = null
            };

            // A missing parent member (Guid.Empty) fails the import.
            if (entity.MembroPaiId == default(Guid))
            {
                throw new Exception(_localizers["desculpenenhumalojaencontrada"]);
            }

            // A blank email is replaced with a fixed placeholder instead of failing.
            if (string.IsNullOrWhiteSpace(entity.Email))
            {
                entity.Email = $"cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(entity.ResponsavelCadastro))
            {
                throw new Exception(_localizers["informeoresponsavelcadastro"]);
            }

            if (string.IsNullOrWhiteSpace(entity.Documento))
            {
                throw new Exception(_localizers["lbdocumentoinvalido"]);
            }

            if (string.IsNullOrWhiteSpace(entity.Nome))
            {
                // Nome is not set in the initializer, so it is always built from the first and
                // last names.
                entity.Nome = $"{entity.PrimeiroNome} {entity.Sobrenome}";
            }

            if (string.IsNullOrWhiteSpace(entity.Nome))
            {
                // If both name parts are null, the name built above is " ", which is whitespace,
                // so the check fails here.
                throw new Exception(_localizers["lbnome"]);
            }

            entity.Documento = Util.ToReplaceCpfCnpj(entity.Documento);
            entity.Email = Util.ToLowerCase(entity.Email);
            // Each call creates a fresh Id, so importing the same customer twice gives two
            // distinct entities.
            entity.Id = Guid.NewGuid();

            return entity;
        }
    }
}
