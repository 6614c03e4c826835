/*
 * Turns customer and credit data from one e-commerce partner into this system's member and
 * point-credit records. Both member builders cast the incoming payload to CustomerModels, reject
 * it when no usable CPF or CNPJ is present, and fill either the newer MembroClientePostgreSql
 * shape or the older MembroCliente shape. The credit path converts points to a money value and
 * hands a new record to the points engine service. Neither member builder saves anything; each
 * returns the object, or null, to its caller.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    /// <summary>
    /// Overrides the base partner service's Adicionar and AdicionarOld members for this partner;
    /// Parceiro tells callers which partner group the instance serves.
    /// </summary>
    public class TrayCorpService : BaseParceiroService, IParceiroService
    {
        private readonly ITrayCorpService _trayCorpService;
        /// <summary>
        /// Receives the credit records built in Adicionar(CreditoParceiroViewModel).
        /// </summary>
        private readonly IMotorDePontoCreditoService _motorDePontoCreditoService;

        public TrayCorpService(ITrayCorpService trayCorpService, IMotorDePontoCreditoService motorDePontoCreditoService)
        {
            _trayCorpService = trayCorpService;
            _motorDePontoCreditoService = motorDePontoCreditoService;
        }

        /// <summary>
        /// Read from Settings on each access rather than stored in the instance.
        /// </summary>
        public Guid Parceiro => Settings.GrupoParceiroTrayCorpId;

        public void Adicionar(CupomParceiroViewModel obj)
        {
        }

        public override MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Precondition: Data must hold a CustomerModels; with any other type the as-cast
            // yields null and the next line's property access throws.
            var customer = clienteParceiroViewModel.Data as CustomerModels;

            // Returns null, not an empty member, when both documents are blank, so callers must
            // check for null.
            if (string.IsNullOrWhiteSpace(customer.Cpf) && string.IsNullOrWhiteSpace(customer.Cnpj))
                return null;

            // Gender text is compared after ToLowerCase, so "FEMININO" maps to Feminino; blank or
            // any other text becomes NaoInformado.
            var tipoSexo = !string.IsNullOrWhiteSpace(customer.TipoSexo) && customer.TipoSexo.ToLowerCase() == "masculino"
                    ? Packages.Common.Enums.SettingsEnum.Sexo.Masculino
                    : !string.IsNullOrWhiteSpace(customer.TipoSexo) && customer.TipoSexo.ToLowerCase() == "feminino"
                        ? Packages.Common.Enums.SettingsEnum.Sexo.Feminino
                        : Packages.Common.Enums.SettingsEnum.Sexo.NaoInformado;

            // The CPF wins only if IsCpf accepts it; otherwise the CNPJ is used. For example, a
            // CPF that fails IsCpf together with a blank CNPJ leaves documento blank and the next
            // check returns null.
            var documento = customer.Cpf.IsCpf() ? customer.Cpf : customer.Cnpj;

            if (string.IsNullOrWhiteSpace(documento))
                return null;

            // Writes the normalized CNPJ back onto the caller's payload object, so the change is
            // visible outside this method.
            customer.Cnpj = customer.Cnpj.ToReplaceCpfCnpj();

            // A blank or whitespace-only cellphone becomes null before it is normalized below.
            var celular = !string.IsNullOrWhiteSpace(customer.TelefoneCelular) ? customer.TelefoneCelular : null;

            // The generated 8-character password passes through Util.EncryptOne. All opt-ins start
            // false. Codigo carries the partner's UsuarioId as text, and Emails holds the
            // lowercased email, or stays empty when there is none.
            var cliente = new MembroClientePostgreSql
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                Nome = customer.Nome,
                PrimeiroNome = Util.GetFirstName(customer.Nome),
                Sobrenome = Util.GetAllLastName(customer.Nome),
                Ativo = true,
                AceitoReceberEmail = false,
                AceitoReceberSMS = false,
                AceitoRegulamento = false,
                Documento = documento.ToReplaceCpfCnpj(),
                Cnpj = customer.Cnpj.ToReplaceCpfCnpj(),
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                DataNascimento = customer.DataNascimento,
                Sexo = tipoSexo,
                Email = customer.Email,
                Celular = celular.ToReplaceCpfCnpj(),
                Telefone = customer.TelefoneResidencial.ToReplaceCpfCnpj(),
                Codigo = !string.IsNullOrWhiteSpace(customer.UsuarioId.ToString()) ? new string[] { customer.UsuarioId.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new string[] { customer.Email.ToLowerCase() } : new string[] { },
                Id = Guid.NewGuid()
            };

            return cliente;
        }

        /// <summary>
        /// Builds the same customer in the older MembroCliente shape, using the same document
        /// checks and null returns as Adicionar.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var customer = clienteParceiroViewModel.Data as CustomerModels;

            if (string.IsNullOrWhiteSpace(customer.Cpf) && string.IsNullOrWhiteSpace(customer.Cnpj))
                return null;

            // Uses the same matching as Adicionar, but yields integer codes: 1 for masculino, 2
            // for feminino, 0 otherwise.
            var tipoSexo = !string.IsNullOrWhiteSpace(customer.TipoSexo) && customer.TipoSexo.ToLowerCase() == "masculino"
                    ? 1
                    : !string.IsNullOrWhiteSpace(customer.TipoSexo) && customer.TipoSexo.ToLowerCase() == "feminino"
                        ? 2
                        : 0;

            var documento = customer.Cpf.IsCpf() ? customer.Cpf : customer.Cnpj;

            if (string.IsNullOrWhiteSpace(documento))
                return null;

            customer.Cnpj = customer.Cnpj.ToReplaceCpfCnpj();

            var celular = !string.IsNullOrWhiteSpace(customer.TelefoneCelular) ? customer.TelefoneCelular : null;

            // StoreId is the parent member id as a string, and Id is a new GUID in string form.
            var cliente = new MembroCliente
            {
                Password = Util.CreatePassword(8),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = customer.Nome,
                Firstname = Util.GetFirstName(customer.Nome),
                Lastname = Util.GetAllLastName(customer.Nome),
                Active = true,
                IAgreeToReceiveEmail = false,
                IAgreeToReceiveSms = false,
                IAcceptRegulation = false,
                Document = documento.ToReplaceCpfCnpj(),
                CnpjCompany = customer.Cnpj.ToReplaceCpfCnpj(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Birthdate = customer.DataNascimento,
                Sex = tipoSexo,
                Email = customer.Email,
                Cellphone = celular.ToReplaceCpfCnpj(),
                Telephone = customer.TelefoneResidencial.ToReplaceCpfCnpj(),
                Code = !string.IsNullOrWhiteSpace(customer.UsuarioId.ToString()) ? new string[] { customer.UsuarioId.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(customer.Email) ? new string[] { customer.Email.ToLowerCase() } : new string[] { },
                Id = Guid.NewGuid().ToString()
            };

            // Stores day and month as a number. For 5 March, "ddMM" gives "0503", which parses to
            // 503. A missing birthdate gives 0.
            cliente.BirthdateDayMonth = !cliente.Birthdate.HasValue ? 0 : Convert.ToInt32(cliente.Birthdate.Value.ToString("ddMM"));

            return cliente;
        }

        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {
            // The money value comes from the base class helper, applied to the conversion percent
            // and the raw points.
            var valor = CalcularValorEmDinheiro(creditoParceiroViewModel.ConversionPercent, creditoParceiroViewModel.Points);

            // The record starts active, not yet credited and not reversed. It keeps both the
            // computed Credit and the original Points and is tagged with this partner's group id.
            var model = new MotorDePontosCreditoViewModel
            {
                AccountManager = creditoParceiroViewModel.AccountManager,
                StoreId = creditoParceiroViewModel.StoreId,
                Credit = valor,
                Points = creditoParceiroViewModel.Points,
                Document = creditoParceiroViewModel.Document,
                Key = creditoParceiroViewModel.Key,
                Type = creditoParceiroViewModel.Type,
            
                Active = true,
                Credited = false,
                Reversed = false,
                Id = Guid.NewGuid(),
                Partner = Settings.GrupoParceiroTrayCorpId
            };

            _motorDePontoCreditoService.Adicionar(model);
        }
    }
}
