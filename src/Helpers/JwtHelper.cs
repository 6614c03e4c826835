/*
 * Issues and validates HMAC-SHA256 signed JWTs using a secret, issuer, audience and lifetime read
 * through RManager.GetEnvironmentVariable when the helper is constructed. CriarToken produces a
 * token carrying an extra _Expired claim, while IsAuthenticated and ObterMembroClienteId strip a
 * scheme prefix, validate the token against GetValidationParameters and read claims back.
 * Base64Encode and Base64Decode are standalone UTF-8 conversions.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;

namespace LordaVio.Shared.Domain.Helpers
{
    public class JwtHelper
    {
        private readonly string _chaveSecreta;
        private readonly string _emissorDoToken;
        private readonly string _destinatarioDoToken;
        public readonly int _diasParaExpirar;

        public JwtHelper()
        {
            _chaveSecreta = RManager.GetEnvironmentVariable("Jwt-ChaveSecreta");
            _emissorDoToken = RManager.GetEnvironmentVariable("Jwt-EmissorDoToken");
            _destinatarioDoToken = RManager.GetEnvironmentVariable("Jwt-DestinatarioDoToken");
            var diasParaExpirar = RManager.GetEnvironmentVariable("Jwt-DiasParaExpirar");
            // A non-numeric setting falls back to one day; for example "7" gives tokens that
            // expire seven days after issue, while "abc" gives one day.
            var dias = diasParaExpirar.IsNumber() ? diasParaExpirar.ToInt() : 1;
            _diasParaExpirar = Convert.ToInt32(dias);
        }

        public KeyValuePair<string, DateTime> CriarToken(ClaimsIdentity claimsIdentity)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            var dataExpiracao = DateTime.Now.AddDays(_diasParaExpirar);

            // Adds the expiry as a second-precision local time string that IsAuthenticated later
            // parses; this changes the caller's identity object, so reusing it for a second token
            // adds another _Expired claim.
            claimsIdentity.AddClaim(new Claim("_Expired", dataExpiracao.ToString("yyyy-MM-ddTHH:mm:ss")));

            var credenciais = new SigningCredentials(
                    new SymmetricSecurityKey(System.Text.Encoding.Default.GetBytes(_chaveSecreta)),
                    SecurityAlgorithms.HmacSha256Signature);

            var securityToken = tokenHandler.CreateJwtSecurityToken(
                issuer: _emissorDoToken,
                audience: _destinatarioDoToken,
                subject: claimsIdentity,
                notBefore: DateTime.Now,
                expires: dataExpiracao,
                signingCredentials: credenciais);

            // Returns the serialized compact token as the key and its expiry time as the value.
            return new KeyValuePair<string, DateTime>(tokenHandler.WriteToken(securityToken), dataExpiracao);
        }

        public string ObterMembroClienteId(string token)
        {
            var tokenManipulador = new JwtSecurityTokenHandler();
            var validationParameters = GetValidationParameters();
            // Removes every occurrence of the scheme words in these casings plus surrounding
            // spaces, so "Bearer abc" and "JWT abc" both become "abc".
            token = token.Replace("bearer", "").Replace("Bearer", "").Replace("BEARER", "").TrimEnd().TrimStart().Trim();
            token = token.Replace("jwt", "").Replace("Jwt", "").Replace("JWT", "").TrimEnd().TrimStart().Trim();
            // ValidateToken throws when the signature, issuer, audience or lifetime check fails,
            // so this method returns only for a token that passes them.
            var claims = tokenManipulador.ValidateToken(token, validationParameters, out var securityToken);

            return claims.Identity.Name;
        }

        public bool IsAuthenticated(string token)
        {
            var authType = token?.Split(' ')?[0];
            authType = string.IsNullOrWhiteSpace(authType) ? "" : authType.Trim().TrimEnd().TrimStart().ToLowerCase();
            // A null token, or one whose first word after ToLowerCase is not jwt, returns false
            // without validation; "Bearer abc" is rejected here.
            if (string.IsNullOrWhiteSpace(authType) || authType != "jwt") return false;

            var tokenManipulador = new JwtSecurityTokenHandler();
            var validationParameters = GetValidationParameters();
            token = token.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last().Trim();
            var claims = tokenManipulador.ValidateToken(token, validationParameters, out var securityToken);

            // If the _Expired claim is absent or unparsable, TryParse leaves DateTime.MinValue, so
            // the comparison below fails and the result is false.
            DateTime.TryParse(claims.Claims.FirstOrDefault(x => x.Type == "_Expired")?.Value, out var dataExpiracao);
            return claims.Identity.IsAuthenticated && dataExpiracao > DateTime.Now;
        }

        private TokenValidationParameters GetValidationParameters()
        {
            // Issuer and audience are only checked when their settings are non-empty, while the
            // lifetime is always checked.
            return new TokenValidationParameters
            {
                ValidateLifetime = true,
                ValidateAudience = !string.IsNullOrEmpty(_destinatarioDoToken),
                ValidateIssuer = !string.IsNullOrEmpty(_emissorDoToken),
                ValidIssuer = _emissorDoToken,
                ValidAudience = _destinatarioDoToken,

                IssuerSigningKey = new SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes(_chaveSecreta))
            };
        }

        public string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        public string Base64Decode(string base64EncodedData)
        {
            // FromBase64String throws FormatException for input that is not valid Base64.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
