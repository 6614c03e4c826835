/*
 * Adapts the Irroba store platform. Only the AdicionarOld customer mapping does work: it turns an
 * Irroba client into a MembroCliente with string ids, while coupons and credits are accepted with
 * no effect. A client with no CPF/CNPJ yields null instead of an error, so the caller has to treat
 * null as "skip". The birthday is parsed defensively and stays null when the text is not a real
 * date.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class IrrobaService : BaseParceiroService, IParceiroService
    {
        private readonly IIrrobaService _irrobaService;
        private readonly IMotorDePontoCreditoService _motorDePontoCreditoService;

        public IrrobaService(IIrrobaService irrobaService,
                             IMotorDePontoCreditoService motorDePontoCreditoService)
        {
            _irrobaService = irrobaService;
            _motorDePontoCreditoService = motorDePontoCreditoService;
        }

        /// <summary>
        /// Group id that identifies Irroba, read from Settings.
        /// </summary>
        public Guid Parceiro { get { return Settings.GrupoParceiroIrrobaId; } }
        /// <summary>
        /// Coupons are not created for Irroba; this method has no effect.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel obj)
        {
        }

        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must be a DatumClientModels; any other type leaves clienteModel null and the
            // next line throws.
            var clienteModel = clienteParceiroViewModel.Data as DatumClientModels;

            if (string.IsNullOrWhiteSpace(clienteModel.CpfCnpj)) return null;

            // Sex maps from the partner's letter: a value whose ToLowerCase result is "m" gives
            // Masculino, "f" gives Feminino, and blank or anything else gives Outros. The result
            // is stored as the enum's integer.
            var sex = !string.IsNullOrWhiteSpace(clienteModel.Sex) && clienteModel.Sex.ToLowerCase() == "m" ? (int)SettingsEnum.Sexo.Masculino : !string.IsNullOrWhiteSpace(clienteModel.Sex) && clienteModel.Sex.ToLowerCase() == "f" ? (int)SettingsEnum.Sexo.Feminino : (int)SettingsEnum.Sexo.Outros;

            var document = ValidationHelper.IsCpf(clienteModel.CpfCnpj) ? clienteModel.CpfCnpj : clienteModel.CpfCnpj;
            if (string.IsNullOrWhiteSpace(document)) return null;

            DateTime? data_nascimento = null;

            if (!string.IsNullOrWhiteSpace(clienteModel.Birthday))
            {
                var data = clienteModel.Birthday;
                var partes = data.Split('-');
                // The text is split on hyphens as year-month-day, and each part must parse and
                // fall in range. The month is checked before DateTime.DaysInMonth runs, because
                // that call throws for months outside 1 to 12. For example, "2001-02-29" fails
                // since February 2001 has 28 days, so the birthday stays null.
                if (partes.Length >= 3
                    && int.TryParse(partes[0], out int ano)
                    && int.TryParse(partes[1], out int mes)
                    && int.TryParse(partes[2], out int dia)
                    && ano >= 1 && ano <= 9999 && mes >= 1 && mes <= 12
                    && dia >= 1 && dia <= DateTime.DaysInMonth(ano, mes))
                    data_nascimento = new DateTime(ano, mes, dia);
            }

            clienteModel.CpfCnpj = clienteModel.CpfCnpj.ToReplaceCpfCnpj();
            var telefone = !string.IsNullOrWhiteSpace(clienteModel.Cellphone) ? clienteModel.Cellphone : null;

            // Name comes from the partner's Firstname only, Lastname from its own Lastname field,
            // and the customer id becomes the single Code.
            var member = new MembroCliente()
            {
                Password = Util.CreatePassword(8),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = clienteModel.Firstname,
                Firstname = Util.GetFirstName(clienteModel.Firstname),
                Lastname = Util.GetAllLastName(clienteModel.Lastname),
                Active = true,
                IAgreeToReceiveEmail = false,
                IAgreeToReceiveSms = false,
                IAcceptRegulation = false,
                Document = document.ToReplaceCpfCnpj(),
                CnpjCompany = clienteModel.CpfCnpj.ToReplaceCpfCnpj(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Birthdate = data_nascimento,
                Sex = sex,
                Email = clienteModel.Email,
                Cellphone = telefone.ToReplaceCpfCnpj(),
                Telephone = clienteModel.Telephone.ToReplaceCpfCnpj(),
                Code = !string.IsNullOrWhiteSpace(clienteModel.CustomerId.ToString()) ? new string[] { clienteModel.CustomerId.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(clienteModel.Email) ? new string[] { clienteModel.Email.ToLowerCase() } : new string[] { },
            };

            // Blank first or last names fall back to Name, so a client with no last name gets Name
            // as its Lastname.
            member.Firstname = string.IsNullOrWhiteSpace(member.Firstname) ? member.Name : member.Firstname;
            member.Lastname = string.IsNullOrWhiteSpace(member.Lastname) ? member.Name : member.Lastname;
            member.Id = Guid.NewGuid().ToString();
            // Birthday key as ddMM digits in an int, so 9 October gives "0910" and then 910. A
            // null birthday gives 0.
            member.BirthdateDayMonth = member.Birthdate != null && member.Birthdate != null ? Convert.ToInt32(member.Birthdate.Value.ToString("ddMM")) : 0;

            return member;
        }
        /// <summary>
        /// Credits are not sent to Irroba; this override has no effect.
        /// </summary>
        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {
        }
    }
}
