/*
 * Adapts the Dooca store platform. It installs or disables the loyalty script on the store,
 * creates fixed-value or percentage coupons through the Dooca API, and maps a Dooca customer into
 * a member record. The script call first reads the store's points rules through _regrasService to
 * pick the plan embedded in the script. Customer mapping comes in two shapes: Adicionar for
 * MembroClientePostgreSql with a Guid id, and AdicionarOld for MembroCliente with string ids and a
 * ddMM birthday key. Both validate, stamp the registration time and return the member without
 * saving it.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class DoocaService : BaseParceiroService, IParceiroService
    {
        private readonly IDoocaService _doocaService;
        private readonly IRegrasService _regrasService;

        public DoocaService(IDoocaService doocaService,
                            IRegrasService regrasService)
        {
            _doocaService = doocaService;
            _regrasService = regrasService;
        }

        /// <summary>
        /// Group id for Dooca from Settings. It is also passed to the script builder, so the script
        /// carries this partner's id.
        /// </summary>
        public Guid Parceiro { get { return Settings.GrupoParceiroDoocaId; } }
        public override void Adicionar(ScriptParceiroViewModel obj)
        {
            // Looks up the store's rules for the points app. When none exist, an empty rules
            // object with an empty Config stands in, so result.Regras.Config.Plano can be read
            // without a null check and yields whatever default Plano has.
            var result = _regrasService.Obter(new RegraViewModel()
            {
                StoreId = obj.StoreId,
                App = App.Ponto
            }) ?? new RegrasPostgreSql()
            {
                Regras = new RegrasFidelidadePostgreSql()
                {
                    Config = new RegrasConfigFidelidadePostgreSql()
                }
            };

            // An inactive request still calls the API, with an empty body and Active false; this
            // is how the script is turned off on the store.
            var script = obj.Active ? _scriptDooca(obj.StoreId, Parceiro, result.Regras.Config.Plano) : string.Empty;

            _doocaService.AdicionarScript(obj.Integration.ApiKey, new AddScriptDoocaViewModel()
            {
                Body = script,
                Active = obj.Active
            });
        }
        /// <summary>
        /// One request model serves both coupon kinds. The store's TipoCupom picks the endpoint,
        /// and obj.Coupon is passed alongside the model.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel obj)
        {
            var cupomModel = new AddCouponDoocaModels()
            {
                Value = obj.Store.Resultado.ValorCupom,
                Document = obj.Document,
                Description = obj.Description,
            };

            // The two checks are independent, so a TipoCupom that is neither Price nor Percent
            // creates no coupon and raises no error.
            if (obj.Store.Resultado.TipoCupom == (int)SettingsEnum.TipoCupom.Price)
            {
                _doocaService.AdicionarCupomValorFixo(obj.Integration.ApiKey, cupomModel, obj.Coupon);
            }

            if (obj.Store.Resultado.TipoCupom == (int)SettingsEnum.TipoCupom.Percent)
            {
                _doocaService.AdicionarCupomPorcentagem(obj.Integration.ApiKey, cupomModel, obj.Coupon);
            }
        }
        /// <summary>
        /// Credits are not sent to Dooca; this override has no effect.
        /// </summary>
        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel)
        {
        }
        public override Domain.Entities.PostgreSql.MembroClientePostgreSql Adicionar(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            // Data must be a DatumCustomerModels; any other type leaves data null and the next
            // line throws.
            var data = clienteParceiroViewModel.Data as DatumCustomerModels;

            var birthday = !string.IsNullOrWhiteSpace(data.Birthday) ? data.Birthday : null;

            var document = Util.ToReplaceCpfCnpj(data.Cgc);

            // Dooca sends one phone, which fills both Celular and Telefone. Sex is always Outros,
            // all consent flags start false, and the Dooca customer Id is the only Codigo.
            MembroClientePostgreSql member = new Domain.Entities.PostgreSql.MembroClientePostgreSql()
            {
                Senha = Util.EncryptOne(Util.CreatePassword(8)),
                MembroPaiId = clienteParceiroViewModel.MembroPaiId,
                Nome = data.Name,
                PrimeiroNome = Util.GetFirstName(data.Name),
                Sobrenome = Util.GetAllLastName(data.Name),
                Ativo = true,
                AceitoReceberEmail = false,
                AceitoReceberSMS = false,
                AceitoRegulamento = false,
                Documento = document,
                ResponsavelCadastro = clienteParceiroViewModel.ResponsavelCadastro,
                Celular = data.Phone,
                Telefone = data.Phone,
                Sexo = Sexo.Outros,
                Email = data.Email,
                Codigo = new string[] { data.Id.ToString() },
                Logradouro = data.Address?.Street,
                Numero = data.Address?.Number,
                Bairro = data.Address?.District,
                Cep = data.Address?.Zipcode,
                Cidade = data.Address?.City,
                Uf = data.Address?.State,
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { data.Email.ToLowerCase() } : new string[] { },
            };

            // A customer without a name is registered under its document number.
            member.Nome = string.IsNullOrWhiteSpace(member.Nome) ? member.Documento : member.Nome;
            // DateTime.MinValue marks an unknown birthday and stays unless a valid date is parsed
            // below.
            member.DataNascimento = DateTime.MinValue;

            if (birthday != null)
            {
                // The birthday is read as year-month-day split on hyphens, so "1990-05-17" gives
                // ano 1990, mes 5 and dia 17. The date is applied only when Util.IsDate also
                // returns true for the whole string.
                var splitData = birthday?.Split('-');

                var ano = int.Parse(splitData?[0]);
                var mes = int.Parse(splitData?[1]);
                var dia = int.Parse(splitData?[2]);

                if (Util.IsDate(birthday))
                {
                    member.DataNascimento = new DateTime(ano, mes, dia);
                }
            }

            if (member.MembroPaiId == default)
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            // Unlike the BWCenter mapping, a blank e-mail is rejected here rather than replaced.
            if (string.IsNullOrWhiteSpace(member.Email))
            {
                throw new Exception("E-mail inválido.");
            }

            if (string.IsNullOrWhiteSpace(member.ResponsavelCadastro))
            {
                throw new Exception("Informe o responsável pelo cadastro");
            }

            if (string.IsNullOrWhiteSpace(member.Documento))
            {
                throw new Exception("Documento inválido ou não informado (CPF e/ou CNPJ).");
            }

            if (string.IsNullOrWhiteSpace(member.Nome))
            {
                member.Nome = member.PrimeiroNome + " " + member.Sobrenome;
            }

            if (string.IsNullOrWhiteSpace(member.Nome))
            {
                throw new Exception("Informe seu nome");
            }

            // Normalization runs after validation. DataCadastro takes the Brasília date and time
            // from Util, and the Id is a fresh Guid.
            member.Documento = member.Documento.ToReplaceCpfCnpj();
            member.Cnpj = member.Cnpj.ToReplaceCpfCnpj();
            member.Email = member.Email.ToLowerCase();
            member.DataCadastro = Util.DataHoraBrasilia;
            member.Id = Guid.NewGuid();

            return member;
        }
        /// <summary>
        /// Same Dooca mapping as Adicionar in the MembroCliente shape, with string Id and StoreId
        /// and Sex stored as the enum's integer.
        /// </summary>
        public override MembroCliente AdicionarOld(ClienteParceiroViewModel clienteParceiroViewModel)
        {
            var data = clienteParceiroViewModel.Data as DatumCustomerModels;

            var birthday = !string.IsNullOrWhiteSpace(data.Birthday) ? data.Birthday : null;

            var document = Util.ToReplaceCpfCnpj(data.Cgc);

            var member = new MembroCliente()
            {
                Password = Util.EncryptOne(Util.CreatePassword(8)),
                StoreId = clienteParceiroViewModel.MembroPaiId.ToString(),
                Name = data.Name,
                Firstname = Util.GetFirstName(data.Name),
                Lastname = Util.GetAllLastName(data.Name),
                Active = true,
                IAgreeToReceiveEmail = false,
                IAgreeToReceiveSms = false,
                IAcceptRegulation = false,
                Document = document,
                AccountManager = clienteParceiroViewModel.ResponsavelCadastro,
                Cellphone = data.Phone,
                Telephone = data.Phone,
                Sex = (int)Sexo.Outros,
                Email = data.Email,
                Code = new string[] { data.Id.ToString() },
                Address = data.Address?.Street,
                Number = data.Address?.Number,
                District = data.Address?.District,
                ZipCode = data.Address?.Zipcode,
                City = data.Address?.City,
                State = data.Address?.State,
                Emails = !string.IsNullOrWhiteSpace(data.Email) ? new string[] { data.Email.ToLowerCase() } : new string[] { },
            };

            member.Name = string.IsNullOrWhiteSpace(member.Name) ? member.Document : member.Name;
            member.Birthdate = DateTime.MinValue;

            if (birthday != null)
            {
                var splitData = birthday?.Split('-');

                var ano = int.Parse(splitData?[0]);
                var mes = int.Parse(splitData?[1]);
                var dia = int.Parse(splitData?[2]);

                if (Util.IsDate(birthday))
                {
                    member.Birthdate = new DateTime(ano, mes, dia);
                }
            }

            // StoreId is already a string, so the store check reads MembroPaiId from the view
            // model.
            if (clienteParceiroViewModel.MembroPaiId == default)
            {
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");
            }

            if (string.IsNullOrWhiteSpace(member.Email))
            {
                throw new Exception("E-mail inválido.");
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
            member.DateRegister = Util.DataHoraBrasilia;
            member.Id = Guid.NewGuid().ToString();
            // BirthdateDayMonth is the ddMM value as an int, so 17 May gives "1705" and then 1705.
            // The value 101 is excluded because the DateTime.MinValue placeholder formats as
            // "0101"; an unknown birthday therefore stores 0.
            member.BirthdateDayMonth = member.Birthdate != null && member.Birthdate != null && Convert.ToInt32(member.Birthdate.Value.ToString("ddMM")) != 101 ? Convert.ToInt32(member.Birthdate.Value.ToString("ddMM")) : 0;

            return member;
        }
    }
}
