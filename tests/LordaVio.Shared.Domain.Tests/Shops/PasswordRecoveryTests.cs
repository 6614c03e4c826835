/*
 * Covers password recovery and panel tokens. A shop or attendant asks for a token, the test reads
 * it back from the e-mail body that ShopMail captured, and then sets a new password with it. Other
 * tests check token validity in ILojaRecuperarSenhaService and JWT handling in JwtHelper and the
 * authorization service. CdnArquivos.Publicar runs in the constructor, so before each test.
 * ShopAccounts holds the shops, attendants and issued tokens that the services read and change.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Text.RegularExpressions;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Xunit;
using IAutorizacaoService = LordaVio.Shared.Domain.Interfaces.Services.IAutorizacaoService;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class PasswordRecoveryTests
    {
        private readonly ShopAccounts _contas = new ShopAccounts();

        public PasswordRecoveryTests()
        {
            CdnArquivos.Publicar();
        }

        private IRecuperarSenhaService Recuperar => _contas.Container.Get<IRecuperarSenhaService>();

        /// <summary>
        /// Takes the token query value from the mail's link, stopping at a quote or an ampersand.
        /// </summary>
        private static string TokenDoEmail(string endereco) => Regex.Match(ShopMail.Corpo(endereco), "token=([^\"&]+)").Groups[1].Value;

        /// <summary>
        /// The confirmation defaults to the new password itself.
        /// </summary>
        private RecuperarSenhaViewModel NovaSenha(Guid lojaId, string token, string senha, string confirmacao = null)
            => new RecuperarSenhaViewModel { StoreId = lojaId, Token = token, NewPassword = senha, ConfirmNewPassword = confirmacao ?? senha, AccountManager = "site" };

        [Fact]
        public void A_shop_gets_a_token_link_by_email_and_sets_a_new_password_with_it_once()
        {
            var loja = _contas.NovaLoja("antiga1");

            // Requesting a token sends the mail that the next line reads the token from.
            Recuperar.ObterToken(loja.Usuario);
            var token = TokenDoEmail(loja.Email);
            Recuperar.AlterarSenha(NovaSenha(loja.Id, token, "nova-senha-2"));

            Assert.Contains("Olá Marta", ShopMail.Corpo(loja.Email));
            Assert.Equal(Util.EncryptOne("nova-senha-2"), loja.Senha);
            // Exactly one token was issued, for this shop, and it is inactive after use. That is
            // why reusing it below fails with "Token inválido".
            Assert.Equal((loja.Id, false), (_contas.Tokens.Single().MembroPaiId, _contas.Tokens.Single().Ativo));
            Assert.Equal("Token inválido", Assert.Throws<Exception>(() => Recuperar.AlterarSenha(NovaSenha(loja.Id, token, "outra-3"))).Message);
        }

        [Fact]
        public void An_attendant_gets_a_token_link_by_email_and_sets_a_new_password_with_it()
        {
            var loja = _contas.NovaLoja("loja1");
            var atendente = _contas.NovoAtendente(loja.Id, "antiga1");

            Recuperar.ObterToken(atendente.Email);
            _contas.Container.Get<IAtendenteService>().AtualizarSenhaPorToken(new RecuperarSenhaViewModel
            {
                Email = atendente.Email, Token = TokenDoEmail(atendente.Email), NewPassword = "nova-senha-2", ConfirmNewPassword = "nova-senha-2", AccountManager = atendente.Email
            });

            // The greeting uses the attendant's name upper-cased.
            Assert.Contains("Olá PEDRO", ShopMail.Corpo(atendente.Email));
            Assert.Equal(Util.EncryptOne("nova-senha-2"), atendente.Senha);
            // The shop's own password is left untouched.
            Assert.Equal(Util.EncryptOne("loja1"), loja.Senha);
            Assert.False(_contas.Tokens.Single().Ativo);
        }

        [Theory]
        [InlineData("expired")]
        [InlineData("garbage")]
        [InlineData("never-issued")]
        public void A_recovery_token_is_valid_only_while_issued_and_not_expired(string caso)
        {
            var tokens = _contas.Container.Get<ILojaRecuperarSenhaService>();
            var lojaId = Guid.NewGuid();
            // Builds a token the same way the service encodes one: the JSON of a date and shop id,
            // then EncryptOne, then Base64.
            string Emitir(DateTime data) => JsonConvert.SerializeObject(new RecuperarSenhaTokenViewModel { Data = data, MembroPaiId = lojaId }).EncryptOne().ToBase64();
            var emitido = tokens.GerarToken(new LojaRecuperarSenhaPostgreSql { MembroPaiId = lojaId, ResponsavelCadastro = "site" });
            // "expired" is dated one minute ago. "garbage" is a Base64 string not produced by
            // Emitir. "never-issued" is well formed and dated two days ahead, but was never made
            // by GerarToken, so it is still invalid.
            var token = caso == "expired" ? Emitir(Util.DataHoraBrasilia.AddMinutes(-1)) : caso == "garbage" ? "bm90LWEtdG9rZW4=" : Emitir(Util.DataHoraBrasilia.AddDays(2));

            Assert.True(tokens.TokenValido(new LojaRecuperarSenhaPostgreSql { Token = emitido }));
            Assert.False(tokens.TokenValido(new LojaRecuperarSenhaPostgreSql { Token = token }));
        }

        [Theory]
        [InlineData(false, "nova-1", "nova-1", "Desculpe, sua conta está inativa.")]
        [InlineData(true, "nova-1", "nova-2", "Nova senha não confere com a confirmação")]
        public void A_password_change_is_refused_for_an_inactive_shop_or_a_confirmation_that_differs(bool ativa, string senha, string confirmacao, string mensagem)
        {
            var loja = _contas.NovaLoja("antiga1");
            Recuperar.ObterToken(loja.Usuario);
            // The active flag changes after the token is issued, so the check happens when the
            // password is changed.
            loja.Ativo = ativa;

            var erro = Assert.Throws<Exception>(() => Recuperar.AlterarSenha(NovaSenha(loja.Id, TokenDoEmail(loja.Email), senha, confirmacao)));

            Assert.Contains(mensagem, erro.Message);
            // Both refusals leave the old password in place.
            Assert.Equal(Util.EncryptOne("antiga1"), loja.Senha);
        }

        [Fact]
        public void A_user_that_is_both_a_shop_and_an_attendant_gets_no_token()
        {
            var loja = _contas.NovaLoja("antiga1");
            // An attendant with the shop's email makes the user ambiguous, so no token is stored.
            _contas.NovoAtendente(loja.Id, "x").Email = loja.Usuario;

            Assert.Contains("duplicado", Assert.Throws<Exception>(() => Recuperar.ObterToken(loja.Usuario)).Message);
            Assert.Empty(_contas.Tokens);
        }

        [Fact]
        public void A_panel_token_opens_only_its_own_shop_and_only_with_the_library_signature()
        {
            var lojaId = Guid.NewGuid().ToString();
            var jwt = new JwtHelper();
            // The Name claim carries the shop id, and Key holds the token string.
            var token = jwt.CriarToken(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, lojaId), new Claim(ClaimTypes.Email, "a@loja.test") })).Key;
            // Same issuer and audience from the environment, but signed with a different key, so
            // validation fails with a SecurityTokenException.
            var alheio = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityTokenHandler().CreateJwtSecurityToken(
                issuer: Environment.GetEnvironmentVariable("Jwt-EmissorDoToken"), audience: Environment.GetEnvironmentVariable("Jwt-DestinatarioDoToken"),
                subject: new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, lojaId) }), expires: DateTime.UtcNow.AddDays(1),
                signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes("outra-chave-qualquer-com-mais-de-32-caracteres")), SecurityAlgorithms.HmacSha256Signature)));
            var autorizacao = _contas.Container.Get<IAutorizacaoService>();

            autorizacao.Validar(new Autorizacao { JwtToken = token, StoreId = lojaId });

            // Reading the shop id accepts a "Bearer " header, while IsAuthenticated accepts only
            // the "Jwt " prefix.
            Assert.Equal(lojaId, jwt.ObterMembroClienteId("Bearer " + token));
            Assert.True(jwt.IsAuthenticated("Jwt " + token));
            Assert.False(jwt.IsAuthenticated("Bearer " + token));
            // A valid token presented for another store gives UnauthorizedAccessException.
            Assert.Throws<UnauthorizedAccessException>(() => autorizacao.Validar(new Autorizacao { JwtToken = token, StoreId = Guid.NewGuid().ToString() }));
            Assert.ThrowsAny<SecurityTokenException>(() => autorizacao.Validar(new Autorizacao { JwtToken = alheio, StoreId = lojaId }));
            // The Base64 round trip keeps a non-ASCII character intact.
            Assert.Equal("loja:ç", jwt.Base64Decode(jwt.Base64Encode("loja:ç")));
        }
    }
}
