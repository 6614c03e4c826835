/*
 * Base for application services. Each instance holds mail settings, a localization dictionary and
 * a CDN client. It also provides helpers that several services use: assembly name and version,
 * internal-user detection, property filtering of responses, JWT access responses for shops,
 * localization lookup, and a default image. An instance starts in pt-br with the matching
 * localizer dictionary, and SetLocalizers swaps both.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Cdns.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;

namespace LordaVio.Shared.Domain.Application
{
    public abstract class BaseService
    {
        protected FileSettingsModels _fileSetings = SendMais.GetFileSetings;
        protected static CultureInfo _cultureInfo = new CultureInfo("pt-BR");
        protected static CultureInfo _cultureInfoUsa = new CultureInfo("en-US");
        protected static string _linguagem = "pt-br";
        protected static string _linguagemUsa = "en-us";
        protected string _language = _linguagem;
        protected IDictionary<string, string> _localizers = RManagerLang.Localizers(_linguagem);

        protected CdnsClient _cdnsClient = new CdnsClient();

        /// <summary>
        /// GetCallingAssembly names the assembly whose code read the property; the name is
        /// lowercased with dots turned to spaces, so Foo.Bar becomes foo bar.
        /// </summary>
        protected static string NomeProjeto
        {
            get { return Assembly.GetCallingAssembly().GetName().Name.Replace(".", " ").ToLower(); }
        }
        protected static string _version
        {
            get { return Assembly.GetCallingAssembly().GetName().Version.ToString(); }
        }
        protected bool UsuarioInterno(string usuario)
        {
            // The second '@'-separated part is trimmed, lowercased and compared with the fixed
            // domain. A null user, a value without '@', or any other domain gives false.
            var emailSplit = usuario?.Split('@')?.ElementAtOrDefault(1);
            var emailGlobal = emailSplit?.Trim()?.TrimEnd()?.TrimStart()?.ToLower();
            
            return string.Equals(emailGlobal, "lordavio.com.br");
        }
        /// <summary>
        /// With no property names, the same instance is returned. Otherwise a new T from its
        /// parameterless constructor receives only the listed properties, matched by name against
        /// data's runtime type, and every other property keeps its default.
        /// </summary>
        protected T CreateResponse<T>(T data, List<string> props) where T : class
        {
            if (props == null || props.Count == 0) return data;

            var ret = (T)Activator.CreateInstance(typeof(T));
            var propers = data.GetType().GetProperties();

            foreach (var propertyInfo in propers)
            {
                if (props.Any(x => x == propertyInfo.Name))
                {
                    var pointObj = Array.Find(ret.GetType().GetProperties(), x => x.Name.Equals(propertyInfo.Name));

                    pointObj?.SetValue(ret, propertyInfo.GetValue(data));
                }
            }

            return ret;
        }

        /// <summary>
        /// The panel's access for a shop: a JWT with the shop's id, profile and e-mail, and the shop's look.
        /// </summary>
        protected Autenticacao AutenticacaoResponse(JwtHelper jwtHelper, LojaPostgreSql loja, bool usuarioInterno)
        {
            // Name carries the shop id and Role its profile number; the returned pair's Key is the
            // token string and its Value the expiry copied into Expired.
            var token = jwtHelper.CriarToken(new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.Name, loja.Id.ToString()),
                new Claim(ClaimTypes.Role, ((int)loja.Perfil).ToString()),
                new Claim(ClaimTypes.Email, loja.Email)
            }));

            loja.JwtToken = token.Key;

            return new Autenticacao
            {
                AccessToken = loja.JwtToken,
                TokenType = "Jwt",
                Expired = token.Value,
                ExpiresIn = (long)new TimeSpan(jwtHelper._diasParaExpirar, 0, 0, 0).TotalMinutes,
                MemberId = loja.Id,
                StoreId = loja.Id,
                Username = loja.Usuario?.ToLowerCase(),
                ProfileId = (int)loja.Perfil,
                CompanyName = loja.RazaoSocial,
                Background = string.IsNullOrWhiteSpace(loja.BackgroundClient) ? "" : loja.BackgroundClient,
                BackgroundSecond = string.IsNullOrWhiteSpace(loja.BackgroundClient) ? "" : loja.BackgroundClient,
                Color = string.IsNullOrWhiteSpace(loja.Color) ? "" : loja.Color,
                ReportValue = loja.InformarValor,
                CashBack = loja.CashBack,
                FirstAccess = loja.PrimeiroAcesso,
                Logo = !string.IsNullOrWhiteSpace(loja.Logo) ? loja.Logo : Settings.UrlLogoPadrao,
                LogoImage = loja.Logo,
                Cnpj = loja.Cnpj,
                PaymentOk = false,
                Internal = usuarioInterno
            };
        }

        /// <summary>
        /// The panel's access of an internal user into a shop: the shop's access, as the internal user.
        /// </summary>
        protected Autenticacao AutenticacaoResponse(JwtHelper jwtHelper, UsuarioInternoPostgreSql usuarioInterno, LojaPostgreSql loja)
        {
            // The JWT still names the shop id, but MemberId and Username are replaced with the
            // internal user's, and Internal is true.
            var autenticacao = AutenticacaoResponse(jwtHelper, loja, true);

            autenticacao.MemberId = usuarioInterno.Id;
            autenticacao.Username = usuarioInterno.Email?.ToLowerCase();

            return autenticacao;
        }

        protected static string _versao { get; set; }
        protected static string _applicacao { get; set; }
       
        /// <summary>
        /// Stores the caller's assembly name and version in static properties, so every BaseService
        /// subclass shares them and the last call wins.
        /// </summary>
        protected static void _setCallingAssembly()
        {
            var ass = Assembly.GetCallingAssembly();
            _applicacao = ass.GetName().Name.Replace(".", " ").ToLower();
            _versao = ass.GetName().Version.ToString();
        }

        /// <summary>
        /// Names of T's public properties, sorted with string.CompareTo, in the list form that
        /// CreateResponse takes.
        /// </summary>
        protected IList<string> GetPropertys<T>() where T : class
        {
            var props = typeof(T).GetProperties();
            Array.Sort(props, (propertyInfo1, propertyInfo2) => propertyInfo1.Name.CompareTo(propertyInfo2.Name));
            List<string> filterProcessProps = new List<string>(0);

            foreach (var propertyInfo in props)
            {
                filterProcessProps.Add(propertyInfo.Name);
            }
            return filterProcessProps;
        }

        /// <summary>
        /// Loads the dictionary for the language before recording it, so _localizers and _language
        /// change together.
        /// </summary>
        public virtual void SetLocalizers(string language)
        {
            Get(language, out _localizers);
            _language = language;
        }

        public virtual void Get(string language, out IDictionary<string, string> result)
        {
            result = RManagerLang.Localizers(language);
        }

        /// <summary>
        /// Loads the whole dictionary for the language on each call; a missing key leaves result at
        /// TryGetValue's default.
        /// </summary>
        public virtual void Get(string language, string key, out string result)
        {
            Get(language, out IDictionary<string, string> localizers);
            localizers.TryGetValue(key, out result);
        }

        protected string PreencherImagem(string image)
        {
            // A blank image becomes a fixed promotion icon under the url_cdn environment value.
            // The two are joined without a separator, so that value needs a trailing slash.
            if (string.IsNullOrWhiteSpace(image))
                return RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/fidelidade/assets/discount/svg/024-promotion.svg";

            return image;
        }
    }
}
