/*
 * Exercises each shop platform's IParceiroService, which Container resolves by partner id, against
 * PartnerStore. PartnerStore records what each call created, per platform and shop key, and
 * List<T>(platform, key, collection) reads it back. Shop registers a shop and returns the
 * integration a caller holds for it, and Coupon builds a referral coupon request. Repositories are
 * Moq mocks taken from wiring.Repo<T>(), set up to capture added entities and to answer lookups
 * from those captures. That lets a test drive two calls in sequence, such as creating and then
 * deactivating a script, and see the second call find what the first saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;
using Ecommerce = LordaVio.Shared.Data.Partners.Ecommerce;
using Erp = LordaVio.Shared.Data.Partners.ERP;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>A referral coupon, the widget script, a customer or a credit handed to each shop platform's IParceiroService.</summary>
    public class PartnerOnboardingTests
    {
        /// <summary>
        /// Punctuated CPF as platforms send it; every expected document is this value with the dots
        /// and dash removed, "52998224725".
        /// </summary>
        private const string Cpf = "529.982.247-25";
        private const string Email = "Ana.Souza@Example.COM";

        /// <summary>
        /// Platform names used in InlineData rows, mapped to the partner ids that
        /// Container.Parceiro resolves and that the script repository mock filters on.
        /// </summary>
        private static readonly Dictionary<string, Guid> Parceiros = new Dictionary<string, Guid>
        {
            ["Tray"] = Settings.GrupoParceiroTrayId,
            ["NuvemShop"] = Settings.GrupoParceiroNuvemId,
            ["LojaIntegrada"] = Settings.GrupoParceiroLojaIntegradaId,
            ["Dooca"] = Settings.GrupoParceiroDoocaId,
            ["WBuy"] = Settings.GrupoParceiroWBuyId,
            ["WooCommerce"] = Settings.GrupoParceiroWooCommerceId,
            ["Ecom"] = Settings.GrupoParceiroEcomPlusId,
            ["BWCenter"] = Settings.GrupoParceiroBwCenterId,
            ["Betalabs"] = Settings.GrupoParceiroBetalabsId,
            ["Vtex"] = Settings.GrupoParceiroVtexId,
        };

        /// <summary>
        /// Each row gives the platform's label for a fixed and for a percentage coupon, and how a
        /// 12.50 fixed value is written back. The percentage value 10 is expected as "10" on every
        /// platform.
        /// </summary>
        [Theory]
        [InlineData("Tray", "$", "%", "12.50")]
        [InlineData("NuvemShop", "absolute", "percentage", "12.50")]
        [InlineData("LojaIntegrada", "fixo", "porcentagem", "12.50")]
        [InlineData("Dooca", "fixed_amount", "percentage", "12.50")]
        [InlineData("WBuy", "3", "2", "12.50")]
        [InlineData("WooCommerce", "fixed_cart", "percent", "12.50")]
        [InlineData("Ecom", "fixed", "percentage", "12")] // E-Com Plus takes whole reais
        public void Referral_coupons_are_created_on_the_shop_platform(string platform, string fixedType, string percentType, string fixedValue)
        {
            // Each run gets a new shop, so the coupons read back belong only to this test.
            var (integration, key) = Shop(platform);
            var parceiro = new Container().Parceiro(Parceiros[platform]);

            parceiro.Adicionar(Coupon(integration, "ana", SettingsEnum.TipoCupom.Price, 12.50m));
            parceiro.Adicionar(Coupon(integration, "bia", SettingsEnum.TipoCupom.Percent, 10));

            // Compared as an ordered sequence, so the platform must list coupons in creation
            // order: "ana" before "bia".
            Assert.Equal(new[]
            {
                new[] { "ana", fixedType, fixedValue },
                new[] { "bia", percentType, "10" }
            }, Coupons(platform, key));
        }

        [Fact]
        public void BWCenter_coupons_are_made_for_the_members_document()
        {
            var (integration, key) = Shop("BWCenter");
            var parceiro = new Container().Parceiro(Settings.GrupoParceiroBwCenterId);

            parceiro.Adicionar(Coupon(integration, "ana", SettingsEnum.TipoCupom.Price, 15));
            parceiro.Adicionar(Coupon(integration, "bia", SettingsEnum.TipoCupom.Percent, 10));
            // Same request but with no document, used to check the rejection message after the two
            // valid coupons are listed.
            var semDocumento = Coupon(integration, "cris", SettingsEnum.TipoCupom.Price, 5);
            semDocumento.Document = null;

            // Read before the third call; since that call must throw, the listing is expected to
            // hold exactly the two valid coupons.
            var cupons = PartnerStore.List<Ecommerce.BWCenter.Models.CupomAddBWCenterModels>("BWCenter", key, "coupons");
            // A fixed coupon fills only Valor and a percentage coupon fills only Porcentagem, with
            // the other left null.
            Assert.Equal(new decimal?[] { 15, null }, cupons.Select(c => c.Valor));
            Assert.Equal(new decimal?[] { null, 10 }, cupons.Select(c => c.Porcentagem));
            // Each coupon code starts with the first four digits of the CPF without punctuation,
            // so the code is derived from the member's document rather than from the requested
            // code.
            Assert.All(cupons, c => Assert.StartsWith("5299", c.Codigo));
            Assert.Equal("Informe os dados: CPF/CNPJ, para seguir.", Assert.Throws<Exception>(() => parceiro.Adicionar(semDocumento)).Message);
        }

        [Fact]
        public void Betalabs_coupons_carry_the_members_code_and_a_price_group()
        {
            var (integration, key) = Shop("Betalabs");
            var parceiro = new Container().Parceiro(Settings.GrupoParceiroBetalabsId);

            parceiro.Adicionar(Coupon(integration, "ana", SettingsEnum.TipoCupom.Price, 15));
            parceiro.Adicionar(Coupon(integration, "bia", SettingsEnum.TipoCupom.Percent, 10));

            Assert.Equal(new[] { "ana", "bia" }, PartnerStore.List<Ecommerce.Betalabs.Models.DataResultadoCupomModels>("Betalabs", key, "coupons").Select(c => c.code));
            // Each coupon is paired with a price group whose order discount carries the type and
            // amount: "fixed 15" for the price coupon and "percent 10" for the percentage coupon.
            Assert.Equal(new[] { "fixed 15", "percent 10" }, PartnerStore.List<Ecommerce.Betalabs.Models.GrupoPrecoAddBetalabsModels>("Betalabs", key, "price-groups")
                .Select(g => g.order_discount.type + " " + g.order_discount.discount));
        }

        [Fact]
        public void Vtex_coupons_of_one_shop_share_the_promotion_made_for_the_first()
        {
            var (integration, key) = Shop("Vtex");
            var wiring = new Container();
            var promocoes = new List<PromocaoVtexPostgreSql>();
            var repo = wiring.Repo<IPromocaoVtexRepository>();
            // Every promotion the service adds is captured in promocoes, which the lookup below
            // searches.
            repo.Setup(r => r.Adicionar(It.IsAny<PromocaoVtexPostgreSql>())).Callback<PromocaoVtexPostgreSql>(promocoes.Add);
            // The lookup matches on PromocaoId and MembroPaiId over the captured list, so the
            // second coupon finds the promotion stored for the first instead of creating another.
            repo.Setup(r => r.ObterPorPromocao(It.IsAny<PromocaoVtexPostgreSql>()))
                .Returns<PromocaoVtexPostgreSql>(p => promocoes.FirstOrDefault(x => x.PromocaoId == p.PromocaoId && x.MembroPaiId == p.MembroPaiId));
            var parceiro = wiring.Parceiro(Settings.GrupoParceiroVtexId);
            var ana = Coupon(integration, "ana", SettingsEnum.TipoCupom.Price, 15);

            var bia = Coupon(integration, "bia", SettingsEnum.TipoCupom.Price, 15);
            // Coupon gives each request its own StoreId, so bia is moved to ana's store to make
            // both coupons belong to one shop.
            bia.StoreId = ana.StoreId;

            parceiro.Adicionar(ana);
            parceiro.Adicionar(bia);

            // Campaign id built from the coupon kind and the store, e.g. "ind-fid-cli-fixed-"
            // followed by the store's Guid.
            var campanha = $"ind-fid-cli-fixed-{ana.StoreId}";
            // Only one promotion is stored for two coupons, and its value of 15 comes from the
            // first.
            var promocao = Assert.Single(promocoes);
            Assert.Equal(campanha, promocao.PromocaoId);
            Assert.Equal(15, promocao.Valor);
            Assert.Equal(campanha, Assert.Single(PartnerStore.List<Ecommerce.Vtex.Models.PromocaoModels>("Vtex", key, "promotions")).UtmCampaign);
            // Both coupons on the platform point at that single campaign.
            Assert.Equal(new[] { "ana " + campanha, "bia " + campanha }, PartnerStore.List<Ecommerce.Vtex.Models.CupomModels>("Vtex", key, "coupons").Select(c => c.CouponCode + " " + c.UtmCampaign));
        }

        [Theory]
        [InlineData("Tray")]
        [InlineData("NuvemShop")]
        [InlineData("LojaIntegrada")]
        [InlineData("WBuy")]
        public void The_widget_script_is_put_on_the_shop_then_switched_off(string platform)
        {
            var (integration, key) = Shop(platform);
            var wiring = new Container();
            // One store id across both calls, so the second call finds the record saved by the
            // first.
            var storeId = Guid.NewGuid();
            // The last LojaScript the service saved; it is overwritten on every save.
            LojaScriptPostgreSql salvo = null;
            var lojaScripts = wiring.Repo<ILojaScriptRepository>();
            lojaScripts.Setup(r => r.Adicionar(It.IsAny<LojaScriptPostgreSql>())).Callback<LojaScriptPostgreSql>(s => salvo = s);
            // The lookup answers only for this store and platform, and it reads salvo when called.
            // The first call therefore sees null and takes the create path, while the second sees
            // the saved record and takes the update path.
            lojaScripts.Setup(r => r.Obter(It.Is<LojaScriptPostgreSql>(s => s.MembroPaiId == storeId && s.ParceiroId == Parceiros[platform]))).Returns(() => salvo);
            // With plan "basic-2" the published content is expected to reference sdk-basic.js.
            Regras(wiring, "basic-2");
            var parceiro = wiring.Parceiro(Parceiros[platform]);

            parceiro.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = true, Integration = integration, UserAgent = "testes" });
            // A snapshot of the platform's scripts taken between the activate and deactivate
            // calls.
            var scripts = Scripts(platform, key);
            parceiro.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = false, Integration = integration, UserAgent = "testes" });

            Assert.NotEmpty(scripts);
            // Each script loads the store- and partner-specific basic SDK path.
            Assert.All(scripts, s => Assert.Contains($"files/production/{storeId}/{Parceiros[platform]}/fidelidade/v2/js/sdk-basic.js", s.Conteudo));
            // The stored ScriptId is the platform ids joined by commas; with a single script that
            // is just its id.
            Assert.Equal(string.Join(",", scripts.Select(s => s.Id)), salvo.ScriptId);
            Assert.Equal(storeId, salvo.MembroPaiId);
            var depois = Scripts(platform, key);
            // Deactivation keeps the same script ids, which shows content was replaced in place
            // and no new script was added.
            Assert.Equal(scripts.Select(s => s.Id), depois.Select(s => s.Id));
            // After deactivation each script loads the shared empty SDK instead of the store's
            // widget.
            Assert.All(depois, s => Assert.Contains("files/production/full/fidelidade/js/sdk-empty.js", s.Conteudo));
        }

        /// <summary>
        /// Credit equals points times ConversionPercent over 100, kept at two decimals: 250 × 4 /
        /// 100 = 10.00 and 333 × 3 / 100 = 9.99.
        /// </summary>
        [Fact]
        public void A_TrayCorp_credit_is_the_points_converted_to_money()
        {
            var wiring = new Container();
            var creditos = new List<MotorDePontoCreditoPostgreSql>();
            wiring.Repo<IMotorDePontoCreditoRepository>().Setup(r => r.Adicionar(It.IsAny<MotorDePontoCreditoPostgreSql>())).Callback<MotorDePontoCreditoPostgreSql>(creditos.Add);
            var parceiro = wiring.Parceiro(Settings.GrupoParceiroTrayCorpId);
            var storeId = Guid.NewGuid();

            parceiro.Adicionar(new CreditoParceiroViewModel { StoreId = storeId, Points = 250, ConversionPercent = 4, Document = "52998224725", Key = "k1", AccountManager = "motor", Type = SettingsEnum.TipoPontucacao.Compra });
            parceiro.Adicionar(new CreditoParceiroViewModel { StoreId = storeId, Points = 333, ConversionPercent = 3, Document = "52998224725", Key = "k2", AccountManager = "motor", Type = SettingsEnum.TipoPontucacao.Compra });

            Assert.Equal(new[] { "k1 250 10.00", "k2 333 9.99" }, creditos.Select(c => FormattableString.Invariant($"{c.Chave} {c.Pontos} {c.Credito:0.00}")));
            Assert.All(creditos, c =>
            {
                Assert.Equal(Settings.GrupoParceiroTrayCorpId, c.Parceiro);
                Assert.Equal(storeId, c.MembroPaiId);
                // Every new credit is recorded as not yet credited, for this partner and store.
                Assert.False(c.Creditado);
            });
        }

        /// <summary>
        /// One customer per platform in that platform's own model, with the document and full name
        /// each mapping must produce. Names are assembled from split fields where the platform
        /// splits them; Ecom includes the middle name. Shopify sends no document, so its expected
        /// document comes from Settings.GetClientVtexId with the email.
        /// </summary>
        public static TheoryData<Guid, object, string, string> Clientes => new TheoryData<Guid, object, string, string>
        {
            { Settings.GrupoParceiroTrayId, new Ecommerce.Tray.Models.DataCustomerModels { Id = "7001", Name = "Ana Souza", Email = Email, Cpf = Cpf, BirthDate = "1990-05-17", Gender = "2" }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroTrayCorpId, new Ecommerce.TrayCorp.Models.CustomerModels { UsuarioId = 7001, Nome = "Ana Souza", Email = Email, Cpf = Cpf, TipoSexo = "Feminino", DataNascimento = new DateTime(1990, 5, 17) }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroNuvemId, new Ecommerce.NuvemShop.Models.CustomerModels { Id = 7001, Name = "Ana Souza", Email = Email, Identification = Cpf }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroLojaIntegradaId, new Ecommerce.LojaIntegrada.Models.ObjectClienteModels { Id = 7001, Nome = "Ana Souza", Email = Email, Cpf = Cpf, Sexo = "f", DataNascimento = "17/05/1990" }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroDoocaId, new Ecommerce.Dooca.Models.DatumCustomerModels { Id = 7001, Name = "Ana Souza", Email = Email, Cgc = Cpf, Birthday = "1990-05-17" }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroWBuyId, new Ecommerce.WBuy.Models.DatumClienteModels { Id = "7001", Nome = "Ana Souza", Email = Email, Doc1 = Cpf, Nascimento = "17/05/1990", Enderecos = new List<Ecommerce.WBuy.Models.EnderecoClienteModels> { new Ecommerce.WBuy.Models.EnderecoClienteModels { Cidade = "Recife" } } }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroWooCommerceId, new Ecommerce.WooCommerce.Models.CustomerModels { Id = 7001, FirstName = "Ana", LastName = "Souza", Email = Email, Billing = new Ecommerce.WooCommerce.Models.BillingCustomerModels { Cpf = Cpf, Birthdate = "17/05/1990" } }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroVtexId, new Ecommerce.Vtex.Models.DataClienteModels { id = "perfil-1", userId = "7001", firstName = "Ana", lastName = "Souza", email = Email, document = Cpf, birthDate = new DateTime(1990, 5, 17) }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroBwCenterId, new Ecommerce.BWCenter.Models.RegistroClienteBWCenterModels { Id = 7001, Nome = "Ana Souza", Email = Email, CpfCnpj = Cpf, Nascimento = new DateTime(1990, 5, 17) }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroEcomPlusId, new Ecommerce.Ecom.Models.ResultClienteModels { Id = "7001", Name = new Ecommerce.Ecom.Models.NameResultClienteModels { GivenName = "Ana", MiddleName = "Maria", FamilyName = "Souza" }, Email = Email, DocNumber = Cpf }, "52998224725", "Ana Maria Souza" },
            { Settings.GrupoParceiroShopifyId, new Ecommerce.Shopify.Models.ClienteModels { Id = "7001", FirstName = "Ana", LastName = "Souza", Email = Email }, Settings.GetClientVtexId(Email, 11, '0'), "Ana Souza" },
            { Settings.GrupoParceiroSimplo7Id, new Ecommerce.Simplo7.Models.ResultClienteModels { Clientes = new Ecommerce.Simplo7.Models.ClientesResultClienteModels { Id = "7001", RazaoSocial = "Ana Souza", Email = Email, Cpfcnpj = Cpf } }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroYampiId, new Ecommerce.Yampi.Models.ClienteModelsDatum { Id = "7001", FirstName = "Ana", LastName = "Souza", Email = Email, Cpf = Cpf, Phone = new Ecommerce.Yampi.Models.ClienteModelsPhone { AreaCode = "81", Number = "999990000" } }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroCartPandaId, new Ecommerce.CartPanda.Models.ClienteDataModels { Id = "7001", FirstName = "Ana", LastName = "Souza", Email = Email, Cpf = Cpf }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroTinyId, new Erp.Tiny.Models.ContatoDetalheTinyClienteModels { Id = "7001", Nome = "Ana Souza", Email = Email, CpfCnpj = Cpf, DataNascimento = "17/05/1990" }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroJetNeoId, new Ecommerce.JetNeo.Models.CustomerModels { Entity = new Ecommerce.JetNeo.Models.EntityCustomerModels { IdCustomer = 7001, Name = "Ana Souza", Email = Email, CpfCnpj = Cpf, Gender = 2, DateBirth = new DateTime(1990, 5, 17) } }, "52998224725", "Ana Souza" },
            { Settings.GrupoParceiroBlingId, new Erp.Bling.Models.ContatoClienteResultModels { Id = "7001", Nome = "Ana Souza", Email = Email, Cnpj = Cpf, DataNascimento = "17/05/1990" }, "52998224725", "Ana Souza" },
        };

        /// <summary>
        /// Runs each platform's PostgreSql mapping on its sample customer with store id, registrant
        /// and data.
        /// </summary>
        [Theory]
        [MemberData(nameof(Clientes))]
        public void A_platform_customer_becomes_a_member_of_the_shop(Guid parceiro, object cliente, string documento, string nome)
        {
            var storeId = Guid.NewGuid();

            var membro = new Container().Parceiro(parceiro).Adicionar(new ClienteParceiroViewModel { MembroPaiId = storeId, ResponsavelCadastro = "importacao", Data = cliente });

            // Fields are compared as one string array so that a failure shows all mismatches at
            // once.
            Assert.Equal(new[] { storeId.ToString(), documento, nome, "importacao", "True" }, new[] { membro.MembroPaiId.ToString(), membro.Documento, membro.Nome, membro.ResponsavelCadastro, membro.Ativo.ToString() });
            Assert.Equal(new[] { "ana.souza@example.com" }, membro.Emails);
            Assert.Contains("7001", membro.Codigo);
            Assert.NotEqual(Guid.Empty, membro.Id);
            // The stored password decrypts to 8 characters, so only the encrypted form is kept.
            Assert.Equal(8, Util.DecryptOne(membro.Senha).Length);
        }

        /// <summary>
        /// Customers for the MembroCliente mapping; most carry a birth date of 17 May 1990.
        /// </summary>
        public static TheoryData<Guid, object> ClientesAntigos => new TheoryData<Guid, object>
        {
            { Settings.GrupoParceiroTrayId, new Ecommerce.Tray.Models.DataCustomerModels { Id = "7001", Name = "Ana Souza", Email = Email, Cpf = Cpf, BirthDate = "1990-05-17" } },
            { Settings.GrupoParceiroTrayCorpId, new Ecommerce.TrayCorp.Models.CustomerModels { UsuarioId = 7001, Nome = "Ana Souza", Email = Email, Cpf = Cpf, DataNascimento = new DateTime(1990, 5, 17) } },
            { Settings.GrupoParceiroLojaIntegradaId, new Ecommerce.LojaIntegrada.Models.ObjectClienteModels { Id = 7001, Nome = "Ana Souza", Email = Email, Cpf = Cpf, DataNascimento = "17/05/1990" } },
            { Settings.GrupoParceiroDoocaId, new Ecommerce.Dooca.Models.DatumCustomerModels { Id = 7001, Name = "Ana Souza", Email = Email, Cgc = Cpf, Birthday = "1990-05-17" } },
            { Settings.GrupoParceiroWBuyId, new Ecommerce.WBuy.Models.DatumClienteModels { Id = "7001", Nome = "Ana Souza", Email = Email, Doc1 = Cpf, Nascimento = "17/05/1990" } },
            { Settings.GrupoParceiroWooCommerceId, new Ecommerce.WooCommerce.Models.CustomerModels { Id = 7001, FirstName = "Ana", LastName = "Souza", Email = Email, Billing = new Ecommerce.WooCommerce.Models.BillingCustomerModels { Cpf = Cpf, Birthdate = "17/05/1990" } } },
            { Settings.GrupoParceiroVtexId, new Ecommerce.Vtex.Models.DataClienteModels { id = "perfil-1", userId = "7001", firstName = "Ana", lastName = "Souza", email = Email, document = Cpf, birthDate = new DateTime(1990, 5, 17) } },
            { Settings.GrupoParceiroBwCenterId, new Ecommerce.BWCenter.Models.RegistroClienteBWCenterModels { Id = 7001, Nome = "Ana Souza", Email = Email, CpfCnpj = Cpf, Nascimento = new DateTime(1990, 5, 17) } },
            { Settings.GrupoParceiroTinyId, new Erp.Tiny.Models.ContatoDetalheTinyClienteModels { Id = "7001", Nome = "Ana Souza", Email = Email, CpfCnpj = Cpf, DataNascimento = "17/05/1990" } },
            { Settings.GrupoParceiroJetNeoId, new Ecommerce.JetNeo.Models.CustomerModels { Entity = new Ecommerce.JetNeo.Models.EntityCustomerModels { IdCustomer = 7001, Name = "Ana Souza", Email = Email, CpfCnpj = Cpf, DateBirth = new DateTime(1990, 5, 17) } } },
            { Settings.GrupoParceiroIrrobaId, new Ecommerce.Irroba.Models.DatumClientModels { CustomerId = 7001, Firstname = "Ana Souza", Lastname = "Souza", Email = Email, CpfCnpj = Cpf, Birthday = "1990-05-17" } },
            { Settings.GrupoParceiroBlingId, new Erp.Bling.Models.ContatoClienteResultModels { Id = "7001", Nome = "Ana Souza", Email = Email, Cnpj = Cpf, DataNascimento = "17/05/1990" } },
        };

        [Theory]
        [MemberData(nameof(ClientesAntigos))]
        public void A_platform_customer_becomes_a_legacy_member_with_the_birthday_key(Guid parceiro, object cliente)
        {
            var storeId = Guid.NewGuid();

            var membro = new Container().Parceiro(parceiro).AdicionarOld(new ClienteParceiroViewModel { MembroPaiId = storeId, ResponsavelCadastro = "importacao", Data = cliente });

            // The birthday key for 17 May is 1705, the "ddMM" digits read as an integer.
            Assert.Equal(new[] { storeId.ToString(), "52998224725", "Ana Souza", "importacao", "1705" }, new[] { membro.StoreId, membro.Document, membro.Name, membro.AccountManager, membro.BirthdateDayMonth.ToString() });
            Assert.Equal(new[] { "ana.souza@example.com" }, membro.Emails);
            Assert.Contains("7001", membro.Code);
        }

        /// <summary>
        /// Customers without any document. A null message means the platform returns no member;
        /// otherwise the exact exception message is expected, and it differs by platform.
        /// </summary>
        public static TheoryData<Guid, object, string> ClientesSemDocumento => new TheoryData<Guid, object, string>
        {
            { Settings.GrupoParceiroTrayId, new Ecommerce.Tray.Models.DataCustomerModels { Name = "Ana", Email = Email }, "Informe o CPF/CNPJ." },
            { Settings.GrupoParceiroTrayCorpId, new Ecommerce.TrayCorp.Models.CustomerModels { Nome = "Ana", Email = Email }, null },
            { Settings.GrupoParceiroNuvemId, new Ecommerce.NuvemShop.Models.CustomerModels { Name = "Ana", Email = Email }, null },
            { Settings.GrupoParceiroLojaIntegradaId, new Ecommerce.LojaIntegrada.Models.ObjectClienteModels { Nome = "Ana", Email = Email }, "Informe o CPF/CNPJ." },
            { Settings.GrupoParceiroDoocaId, new Ecommerce.Dooca.Models.DatumCustomerModels { Name = "Ana", Email = Email }, "Documento inválido ou não informado (CPF e/ou CNPJ)." },
            { Settings.GrupoParceiroWBuyId, new Ecommerce.WBuy.Models.DatumClienteModels { Nome = "Ana", Email = Email }, null },
            { Settings.GrupoParceiroWooCommerceId, new Ecommerce.WooCommerce.Models.CustomerModels { FirstName = "Ana", Email = Email, Billing = new Ecommerce.WooCommerce.Models.BillingCustomerModels() }, "Informe o CPF" },
            { Settings.GrupoParceiroVtexId, new Ecommerce.Vtex.Models.DataClienteModels { firstName = "Ana", email = Email }, "Informe o CPF/CNPJ." },
            { Settings.GrupoParceiroBwCenterId, new Ecommerce.BWCenter.Models.RegistroClienteBWCenterModels { Nome = "Ana", Email = Email }, "Informe o CPF" },
            { Settings.GrupoParceiroEcomPlusId, new Ecommerce.Ecom.Models.ResultClienteModels { Email = Email }, "Informe o documento." },
            { Settings.GrupoParceiroShopifyId, new Ecommerce.Shopify.Models.ClienteModels { FirstName = "Ana" }, "Informe o CPF/CNPJ." },
            { Settings.GrupoParceiroSimplo7Id, new Ecommerce.Simplo7.Models.ResultClienteModels { Clientes = new Ecommerce.Simplo7.Models.ClientesResultClienteModels { RazaoSocial = "Ana", Email = Email } }, "Informe o documento." },
            { Settings.GrupoParceiroYampiId, new Ecommerce.Yampi.Models.ClienteModelsDatum { FirstName = "Ana", Email = Email, Phone = new Ecommerce.Yampi.Models.ClienteModelsPhone() }, "Informe o documento." },
            { Settings.GrupoParceiroCartPandaId, new Ecommerce.CartPanda.Models.ClienteDataModels { FirstName = "Ana", Email = Email }, "Informe o documento." },
            { Settings.GrupoParceiroTinyId, new Erp.Tiny.Models.ContatoDetalheTinyClienteModels { Nome = "Ana", Email = Email }, "Documento inválido ou não informado (CPF e/ou CNPJ)." },
            { Settings.GrupoParceiroJetNeoId, new Ecommerce.JetNeo.Models.CustomerModels { Entity = new Ecommerce.JetNeo.Models.EntityCustomerModels { Name = "Ana", Email = Email } }, "Informe o CPF" },
            { Settings.GrupoParceiroBlingId, new Erp.Bling.Models.ContatoClienteResultModels { Nome = "Ana", Email = Email }, "Documento inválido ou não informado (CPF e/ou CNPJ)." },
        };

        [Theory]
        [MemberData(nameof(ClientesSemDocumento))]
        public void A_customer_without_CPF_or_CNPJ_is_not_onboarded(Guid parceiro, object cliente, string mensagem)
        {
            var servico = new Container().Parceiro(parceiro);
            var dados = new ClienteParceiroViewModel { MembroPaiId = Guid.NewGuid(), ResponsavelCadastro = "importacao", Data = cliente };

            // The two outcomes are exclusive: TrayCorp, NuvemShop and WBuy return null, and every
            // other platform here throws.
            if (mensagem == null)
                Assert.Null(servico.Adicionar(dados));
            else
                Assert.Equal(mensagem, Assert.Throws<Exception>(() => servico.Adicionar(dados)).Message);
        }

        /// <summary>A shop registered on the platform, and the integration the caller holds for it (each platform reads its key from some of its fields).</summary>
        private static (IntegracaoPostgreSql Integration, string Key) Shop(string platform)
        {
            // A unique suffix keeps each shop's subdomain, key and secret apart across tests.
            var id = Guid.NewGuid().ToString("N");
            var i = new IntegracaoPostgreSql { SubdominioParceiro = "loja-" + id, ApiKey = "key-" + id, ChaveSeguranca = "secret-" + id, Acumulativo = false };
            // The shop key is built from the same integration fields that platform's client sends.
            // For example, WBuy joins ApiKey and ChaveSeguranca with ":", and Tray joins subdomain
            // and ApiKey with "|". Platforms not listed use the ApiKey alone.
            var key = platform switch
            {
                "Tray" => i.SubdominioParceiro + "|" + i.ApiKey,
                "NuvemShop" => i.ApiKey + "|" + i.ChaveSeguranca,
                "WBuy" => i.ApiKey + ":" + i.ChaveSeguranca,
                "WooCommerce" or "Vtex" => i.SubdominioParceiro + "|" + i.ApiKey + "|" + i.ChaveSeguranca,
                "BWCenter" => i.SubdominioParceiro + "|" + i.ChaveSeguranca,
                "Betalabs" => i.SubdominioParceiro + "|" + i.ApiKey,
                _ => i.ApiKey
            };
            // The shop must be registered under that key before the service calls the platform, or
            // its listings stay empty.
            PartnerStore.RegisterShop(platform, key);
            return (i, key);
        }

        private static CupomParceiroViewModel Coupon(IntegracaoPostgreSql integration, string code, SettingsEnum.TipoCupom tipo, decimal valor)
        {
            // Each coupon gets a new StoreId and carries the CPF as its document. TipoCupom is the
            // enum's int value, which the services map to their platform labels.
            return new CupomParceiroViewModel
            {
                Coupon = code,
                Description = "Indique e Ganhe",
                Document = Cpf,
                StoreId = Guid.NewGuid(),
                Integration = integration,
                Store = new LojaIndicacaoPostgreSql { Resultado = new ConfiguracaoLojaIndicacaoPostgreSql { TipoCupom = (int)tipo, ValorCupom = valor } }
            };
        }

        /// <summary>Each coupon the platform now holds: code, type, value.</summary>
        private static IEnumerable<string[]> Coupons(string platform, string key)
        {
            // Reads the shop's "coupons" collection as the given model and projects each entry to
            // code, type and value.
            IEnumerable<string[]> Read<T>(Func<T, string[]> fields) => PartnerStore.List<T>(platform, key, "coupons").Select(fields);
            // Any platform not named, which in these tests is Ecom, is read as E-Com Plus coupons,
            // with the value converted via ToString.
            return platform switch
            {
                "Tray" => Read<Ecommerce.Tray.Models.ObjectCouponModels>(c => new[] { c.DiscountCoupon.code, c.DiscountCoupon.type, c.DiscountCoupon.value }),
                "NuvemShop" => Read<Ecommerce.NuvemShop.Models.CouponModels>(c => new[] { c.Code, c.Type, c.Value }),
                "LojaIntegrada" => Read<Ecommerce.LojaIntegrada.Models.ObjectCupomModels>(c => new[] { c.Codigo, c.Tipo, c.Valor }),
                "Dooca" => Read<Ecommerce.Dooca.Models.DatumCouponModels>(c => new[] { c.Codes.Single().Code, c.ValueType, c.Value }),
                "WBuy" => Read<Ecommerce.WBuy.Models.DatumCupomModels>(c => new[] { c.Cupom, c.Tipo, c.Valor }),
                "WooCommerce" => Read<Ecommerce.WooCommerce.Models.CouponModels>(c => new[] { c.code, c.type, c.amount }),
                _ => Read<Ecommerce.Ecom.Models.CupomModels>(c => new[] { c.ValueName, c.Coupon.Discount.Type, c.Coupon.Discount.Value.ToString() }),
            };
        }

        /// <summary>Each script the platform now shows: its id (as the shop's LojaScript keeps it) and its content.</summary>
        private static List<(string Id, string Conteudo)> Scripts(string platform, string key)
        {
            // Reads the shop's "scripts" collection as id and content pairs, materialised so later
            // calls cannot change the snapshot.
            List<(string, string)> Read<T>(Func<T, (string, string)> fields) => PartnerStore.List<T>(platform, key, "scripts").Select(fields).ToList();
            return platform switch
            {
                "Tray" => Read<Ecommerce.Tray.Entities.ExternalScript>(s => (s.Id, s.Source)),
                "NuvemShop" => Read<Ecommerce.NuvemShop.Models.ScriptsModels>(s => (s.Id.ToString(), s.Src)),
                "LojaIntegrada" => Read<Ecommerce.LojaIntegrada.Models.HtmlResultModels>(s => (s.resource_uri.Replace("/api/v1/codigo_html/", ""), s.conteudo)),
                _ => Read<Ecommerce.WBuy.Models.DatumScriptModels>(s => (s.Id, s.codigo)),
            };
        }

        /// <summary>The shop's loyalty rules, on the given plan.</summary>
        internal static void Regras(Container wiring, string plano)
        {
            // Any rules query returns fresh rules whose configuration holds the given plan, filled
            // through PreencherConfiguracao.
            wiring.Repo<IRegrasRepository>().Setup(r => r.Obter(It.IsAny<RegrasPostgreSql>())).Returns(() =>
            {
                var regras = new RegrasPostgreSql();
                regras.PreencherConfiguracao(new RegrasFidelidadePostgreSql { Config = new RegrasConfigFidelidadePostgreSql { Plano = plano } });
                return regras;
            });
        }
    }
}
