/*
 * Adapts the BWCenter e-commerce partner to the shared partner contract. It forwards store coupons
 * to the partner's API and turns a BWCenter customer registration into a member record, while
 * credit notifications do nothing. Both customer mappings read a RegistroClienteBWCenterModels
 * from the view model's Data. Adicionar builds a MembroClientePostgreSql with a Guid id, and
 * AdicionarOld builds the MembroCliente shape with string ids and a day-month birthday key.
 * Neither mapping saves anything; each validates, fills defaults and returns the member for the
 * caller to store.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class BWCenterService : BaseParceiroService, IParceiroService
    {
        /// <summary>
        /// Client for the partner API, used here only by the coupon method.
        /// </summary>
        private readonly IBWCenterService _bWCenterService;
        private readonly IMotorDePontoCreditoService _motorDePontoCreditoService;

        public BWCenterService(IBWCenterService bWCenterService,
                               IMotorDePontoCreditoService motorDePontoCreditoService)
        {
            _bWCenterService = bWCenterService;
            _motorDePontoCreditoService = motorDePontoCreditoService;
        }

        /// <summary>
        /// Group id that identifies this partner, read from Settings.
        /// </summary>
        public Guid Parceiro { get { return Settings.GrupoParceiroBwCenterId; } }
        public void Adicionar(CupomParceiroViewModel obj)
        {
            // Maps the integration credentials and the store's coupon settings into the partner
            // request. A Price coupon is sent as "fixo" and every other TipoCupom value as
            // "porcentagem", so a percent coupon of 10 goes out as Tipo "porcentagem", Valor 10.
            var cupomModel = new Data.Partners.Ecommerce.BWCenter.Models.FiltroModels()
            {
                Token = obj.Integration.ChaveSeguranca,
                Dominio = obj.Integration.SubdominioParceiro,
                Documento = obj.Document,
                Tipo = (obj.Store.Resultado.TipoCupom == (int)SettingsEnum.TipoCupom.Price) ? "fixo" : "porcentagem",
                Valor = obj.Store.Resultado.ValorCupom
            };

            _bWCenterService.AdicionarCupom(cupomModel);
        }
        /// <summary>
        /// Credits are not sent to BWCenter; this override has no effect.
        /// </summary>
        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {

        }
        public override Domain.Entities.PostgreSql.MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var sex = SettingsEnum.Sexo.NaoInformado;

            // Data must be a RegistroClienteBWCenterModels; with any other type the as-cast yields
            // null and the next line throws a NullReferenceException.
            var data = clienteParceiroViewModel.Data as RegistroClienteBWCenterModels;

            data.CpfCnpj = data.CpfCnpj.ToReplaceCpfCnpj();
            var document = !string.IsNullOrWhiteSpace(data.CpfCnpj) ? data.CpfCnpj.ToReplaceCpfCnpj() : data.CpfCnpj;

            // An empty document stops registration here, before any member is built.
            if (string.IsNullOrWhiteSpace(document))
            {
                throw new Exception("Informe o CPF");
            }

            // Each new member gets a generated password passed through Util.EncryptOne and is
            // active. The partner's customer Id becomes the single Codigo, and the e-mail is
            // listed in Emails only when one was given. Whatsapp fills Celular, and the partner's
            // Celular fills Telefone.
            MembroClientePostgreSql member = new Domain.Entities.PostgreSql.MembroClientePostgreSql()
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Ativo = true,
                DataNascimento = data.Nascimento,
                Nome = data.Nome,
                PrimeiroNome = Util.GetFirstName(data.Nome),
                Sobrenome = Util.GetAllLastName(data.Nome),
                Documento = document,
                Cnpj = data.CpfCnpj.ToReplaceCpfCnpj(),
                RazaoSocial = !string.IsNullOrWhiteSpace(data.NomeFantasia?.ToString()) ? data.NomeFantasia?.ToString() : null,
                Celular = data.Whatsapp?.ToString(),
                Telefone = data.Celular?.ToString(),
                Sexo = sex,
                Email = data.Email,
                Codigo = !string.IsNullOrWhiteSpace(data.Id.ToString()) ? new string[] { data.Id.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { data.Email.ToLowerCase() } : new string[] { },
            };

            // A default MembroPaiId means no store was resolved for the request, so registration
            // is refused.
            if (member.MembroPaiId == default)
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            // A missing e-mail is not an error for this partner: a fixed placeholder is stored
            // instead, so Email always holds a value before the lowercasing step.
            if (string.IsNullOrWhiteSpace(member.Email))
            {
                member.Email = $"cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(member.ResponsavelCadastro))
            {
                throw new Exception("Informe o responsável pelo cadastro");
            }

            if (string.IsNullOrWhiteSpace(member.Documento))
            {
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            }

            // When Nome is blank it is rebuilt from first and last name. If both of those are
            // blank too, the result is a single space, which the next check still treats as blank
            // and rejects.
            if (string.IsNullOrWhiteSpace(member.Nome))
            {
                member.Nome = member.PrimeiroNome + " " + member.Sobrenome;
            }

            if (string.IsNullOrWhiteSpace(member.Nome))
            {
                throw new Exception("Informe seu nome");
            }

            // Normalization runs after validation, so the stored document, CNPJ and e-mail share
            // one format however the partner sent them.
            member.Documento = member.Documento.ToReplaceCpfCnpj();
            member.Cnpj = member.Cnpj.ToReplaceCpfCnpj();
            member.Email = member.Email.ToLowerCase();
            member.Id = Guid.NewGuid();

            // Only the first address is copied. City name and state code come from the nested
            // Cidade; when Cidade is absent, those two fields stay null.
            if (data.Enderecos.Any())
            {
                var endereco = data.Enderecos.FirstOrDefault();
                member.Logradouro = endereco.Endereco;
                member.Numero = endereco.Numero;
                member.Complemento = endereco.Complemento;
                member.Bairro = endereco.Bairro;
                member.Cidade = endereco?.Cidade?.Descricao;
                member.Uf = endereco?.Cidade?.SiglaEstado;
                member.Cep = endereco.Cep;
            }

            return member;
        }
        /// <summary>
        /// Builds the same BWCenter customer as Adicionar but in the MembroCliente shape: StoreId
        /// and Id are strings, and Sex holds the enum's integer value.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var sex = SettingsEnum.Sexo.NaoInformado;

            var data = clienteParceiroViewModel.Data as RegistroClienteBWCenterModels;

            data.CpfCnpj = data.CpfCnpj.ToReplaceCpfCnpj();
            var document = !string.IsNullOrWhiteSpace(data.CpfCnpj) ? data.CpfCnpj.ToReplaceCpfCnpj() : data.CpfCnpj;

            if (string.IsNullOrWhiteSpace(document))
            {
                throw new Exception("Informe o CPF");
            }

            var member = new MembroCliente()
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Active = true,
                Birthdate = data.Nascimento,
                Name = data.Nome,
                Firstname = Util.GetFirstName(data.Nome),
                Lastname = Util.GetAllLastName(data.Nome),
                Document = document,
                CnpjCompany = data.CpfCnpj.ToReplaceCpfCnpj(),
                CompanyName = !string.IsNullOrWhiteSpace(data.NomeFantasia?.ToString()) ? data.NomeFantasia?.ToString() : null,
                Cellphone = data.Whatsapp?.ToString(),
                Telephone = data.Celular?.ToString(),
                Sex = (int)sex,
                Email = data.Email,
                Code = !string.IsNullOrWhiteSpace(data.Id.ToString()) ? new string[] { data.Id.ToString() } : new string[] { },
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { data.Email.ToLowerCase() } : new string[] { },
            };

            // The store check reads MembroPaiId from the view model because StoreId is already a
            // string here.
            if (clienteParceiroViewModel.MembroPaiId == default)
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            if (string.IsNullOrWhiteSpace(member.Email))
            {
                member.Email = $"cpf@cpf.com";
            }

            if (string.IsNullOrWhiteSpace(member.AccountManager))
            {
                throw new Exception("Informe o responsável pelo cadastro");
            }

            if (string.IsNullOrWhiteSpace(member.Document))
            {
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            }

            if (string.IsNullOrWhiteSpace(member.Name))
            {
                member.Name = member.Firstname + " " + member.Lastname;
            }

            if (string.IsNullOrWhiteSpace(member.Name))
            {
                throw new Exception("Informe seu nome");
            }

            member.Document = member.Document.ToReplaceCpfCnpj();
            member.CnpjCompany = member.CnpjCompany.ToReplaceCpfCnpj();
            member.Email = member.Email.ToLowerCase();
            member.Id = Guid.NewGuid().ToString();
            // BirthdateDayMonth packs the day and month as ddMM digits into an int, so 3 February
            // becomes "0302" and then 302. A missing birthdate gives 0.
            member.BirthdateDayMonth = member.Birthdate != null && member.Birthdate != null ? Convert.ToInt32(member.Birthdate.Value.ToString("ddMM")) : 0;

            // Address mapping matches Adicionar and copies only the first entry.
            if (data.Enderecos.Any())
            {
                var endereco = data.Enderecos.FirstOrDefault();
                member.Address = endereco.Endereco;
                member.Number = endereco.Numero;
                member.Complement = endereco.Complemento;
                member.District = endereco.Bairro;
                member.City = endereco?.Cidade?.Descricao;
                member.State = endereco?.Cidade?.SiglaEstado;
                member.ZipCode = endereco.Cep;
            }

            return member;
        }
    }
}
