using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Cdns.Services;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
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
            var emailSplit = usuario?.Split('@')?.ElementAtOrDefault(1);
            var emailGlobal = emailSplit?.Trim()?.TrimEnd()?.TrimStart()?.ToLower();
            
            return string.Equals(emailGlobal, "lordavio.com.br");
        }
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

        protected static string _versao { get; set; }
        protected static string _applicacao { get; set; }
       
        protected static void _setCallingAssembly()
        {
            var ass = Assembly.GetCallingAssembly();
            _applicacao = ass.GetName().Name.Replace(".", " ").ToLower();
            _versao = ass.GetName().Version.ToString();
        }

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

        public virtual void SetLocalizers(string language)
        {
            Get(language, out _localizers);
            _language = language;
        }

        public virtual void Get(string language, out IDictionary<string, string> result)
        {
            result = RManagerLang.Localizers(language);
        }

        public virtual void Get(string language, string key, out string result)
        {
            Get(language, out IDictionary<string, string> localizers);
            localizers.TryGetValue(key, out result);
        }

        protected string PreencherImagem(string image)
        {
            if (string.IsNullOrWhiteSpace(image))
                return RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/fidelidade/assets/discount/svg/024-promotion.svg";

            return image;
        }
    }
}
