/*
 * Keeps shops, attendants, internal users, apps and password tokens in lists, and answers the Moq
 * repositories in Container from them. Lookups go through Copia, so an edit the service makes to a
 * returned row changes the stored row only when it comes back through a write such as Adicionar or
 * AtualizarSenha. NovaLoja, NovoAtendente and NovoInterno add rows holding the password as
 * Util.EncryptOne returns it, and they return the stored instance itself, so a test's later edits
 * to it show in lookups. ShopMail reads the sent mails back and decodes their base64 bodies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Tests.Support;
using LordaVio.Shared.Packages.Common.Cdns.Services;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using Moq;
using ILojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    /// <summary>
    /// The caller's account tables behind the repository fakes: shops, attendants, internal users, the shops' apps and
    /// the password tokens. Each lookup answers a copy, as a database would.
    /// </summary>
    internal sealed class ShopAccounts
    {
        /// <summary>
        /// Test classes add or replace fakes of their own in this same container.
        /// </summary>
        public Container Container { get; } = new Container();
        public List<LojaPostgreSql> Lojas { get; } = new List<LojaPostgreSql>();
        public List<AtendentePostgreSql> Atendentes { get; } = new List<AtendentePostgreSql>();
        public List<UsuarioInternoPostgreSql> Internos { get; } = new List<UsuarioInternoPostgreSql>();
        public List<MeusAplicativosPostgreSql> Apps { get; } = new List<MeusAplicativosPostgreSql>();
        public List<LojaRecuperarSenhaPostgreSql> Tokens { get; } = new List<LojaRecuperarSenhaPostgreSql>();

        public ShopAccounts()
        {
            var loja = Container.Repo<ILojaRepository>();
            loja.Setup(x => x.ObterPorUsuario(It.IsAny<string>())).Returns<string>(u => Copia(Lojas.FirstOrDefault(x => x.Usuario == u)));
            // Senha is compared exactly as stored, which is the Util.EncryptOne output of the
            // factory's password.
            loja.Setup(x => x.Login(It.IsAny<LojaPostgreSql>())).Returns<LojaPostgreSql>(r => Copia(Lojas.FirstOrDefault(x => x.Usuario == r.Usuario && x.Senha == r.Senha)));
            loja.Setup(x => x.ObterPorId(It.IsAny<LojaPostgreSql>())).Returns<LojaPostgreSql>(r => Copia(Lojas.FirstOrDefault(x => x.Id == r.Id)));
            // Writes only the password into the stored row; Single throws when the id is not
            // stored exactly once.
            loja.Setup(x => x.AtualizarSenha(It.IsAny<LojaPostgreSql>())).Callback<LojaPostgreSql>(l => Lojas.Single(x => x.Id == l.Id).Senha = l.Senha);

            var atendente = Container.Repo<IAtendenteRepository>();
            // Answers every attendant with the same e-mail and Ativo flag as the filter, not just
            // the first one.
            atendente.Setup(x => x.ObterPorUsuario(It.IsAny<AtendentePostgreSql>())).Returns<AtendentePostgreSql>(a => Atendentes.Where(x => x.Email == a.Email && x.Ativo == a.Ativo).Select(Copia).ToList());
            atendente.Setup(x => x.Login(It.IsAny<AtendentePostgreSql>())).Returns<AtendentePostgreSql>(a => Copia(Atendentes.FirstOrDefault(x => x.Email == a.Email && x.Senha == a.Senha)));
            atendente.Setup(x => x.Obter(It.IsAny<Guid>())).Returns<Guid>(id => Copia(Atendentes.FirstOrDefault(x => x.Id == id)));
            atendente.Setup(x => x.Obter(It.IsAny<AtendentePostgreSql>())).Returns<AtendentePostgreSql>(a => Copia(Atendentes.FirstOrDefault(x => x.Email == a.Email && x.MembroPaiId == a.MembroPaiId)));
            // Uses the same match as Obter by e-mail and shop.
            atendente.Setup(x => x.ObterMenu(It.IsAny<AtendentePostgreSql>())).Returns<AtendentePostgreSql>(a => Copia(Atendentes.FirstOrDefault(x => x.Email == a.Email && x.MembroPaiId == a.MembroPaiId)));
            // An empty filter e-mail lists every attendant of the shop with that Ativo flag; a
            // null filter e-mail matches only rows whose e-mail is null.
            atendente.Setup(x => x.Listar(It.IsAny<AtendentePostgreSql>())).Returns<AtendentePostgreSql>(a => Atendentes.Where(x => x.MembroPaiId == a.MembroPaiId && x.Ativo == a.Ativo && (a.Email == "" || x.Email == a.Email)).Select(Copia).ToList());
            // Works as an upsert: any row with the same Id is replaced by a copy of the new one.
            atendente.Setup(x => x.Adicionar(It.IsAny<AtendentePostgreSql>())).Callback<AtendentePostgreSql>(a => { Atendentes.RemoveAll(x => x.Id == a.Id); Atendentes.Add(Copia(a)); });
            atendente.Setup(x => x.AtualizarSenha(It.IsAny<AtendentePostgreSql>())).Callback<AtendentePostgreSql>(a => Atendentes.Single(x => x.Id == a.Id).Senha = a.Senha);

            // Only rows whose Ativo is true can log in.
            Container.Repo<IUsuarioInternoRepository>().Setup(x => x.Login(It.IsAny<UsuarioInternoPostgreSql>()))
                .Returns<UsuarioInternoPostgreSql>(u => Copia(Internos.FirstOrDefault(x => x.Email == u.Email && x.Senha == u.Senha && x.Ativo)));

            var apps = Container.Repo<IMeusAplicativosRepository>();
            apps.Setup(x => x.Obter(It.IsAny<MeusAplicativosPostgreSql>())).Returns<MeusAplicativosPostgreSql>(a => Copia(Apps.FirstOrDefault(x => x.MembroPaiId == a.MembroPaiId && x.Tipo == a.Tipo)));
            // Appends without replacing, so after a duplicate, Obter keeps answering the earliest
            // row for that shop and type.
            apps.Setup(x => x.Adicionar(It.IsAny<MeusAplicativosPostgreSql>())).Callback<MeusAplicativosPostgreSql>(a => Apps.Add(Copia(a)));

            var tokens = Container.Repo<ILojaRecuperarSenhaRepository>();
            // Upsert by Id; Obter then matches on both the token and Ativo.
            tokens.Setup(x => x.AdicionarOuAtualizar(It.IsAny<LojaRecuperarSenhaPostgreSql>())).Callback<LojaRecuperarSenhaPostgreSql>(t => { Tokens.RemoveAll(x => x.Id == t.Id); Tokens.Add(Copia(t)); });
            tokens.Setup(x => x.Obter(It.IsAny<LojaRecuperarSenhaPostgreSql>())).Returns<LojaRecuperarSenhaPostgreSql>(t => Copia(Tokens.FirstOrDefault(x => x.Token == t.Token && x.Ativo == t.Ativo)));
        }

        /// <summary>
        /// The e-mail is unique per call and doubles as the login user; perfil defaults to the shop
        /// profile.
        /// </summary>
        public LojaPostgreSql NovaLoja(string senha, SettingsEnum.Perfil perfil = SettingsEnum.Perfil.Loja)
        {
            var email = $"loja-{Guid.NewGuid():N}@loja.test";
            var loja = new LojaPostgreSql { Usuario = email, Email = email, PrimeiroNome = "Marta", RazaoSocial = "Casa da Marta", Perfil = perfil, Senha = Util.EncryptOne(senha) };
            Lojas.Add(loja);
            return loja;
        }

        public AtendentePostgreSql NovoAtendente(Guid lojaId, string senha)
        {
            var atendente = new AtendentePostgreSql { MembroPaiId = lojaId, Email = $"atendente-{Guid.NewGuid():N}@loja.test", Nome = "PEDRO", Senha = Util.EncryptOne(senha) };
            Atendentes.Add(atendente);
            return atendente;
        }

        public UsuarioInternoPostgreSql NovoInterno(string senha)
        {
            var interno = new UsuarioInternoPostgreSql { Email = $"suporte-{Guid.NewGuid():N}@lordavio.com.br", Nome = "Rita Souza Lima", Senha = Util.EncryptOne(senha) };
            Internos.Add(interno);
            return interno;
        }

        /// <summary>
        /// MemberwiseClone is protected on object, so it is reached by reflection to copy rows of
        /// any type.
        /// </summary>
        private static readonly MethodInfo Clonar = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Null stays null. The copy is shallow, so nested objects are shared with the stored row.
        /// </summary>
        private static T Copia<T>(T item) where T : class => item == null ? null : (T)Clonar.Invoke(item, null);
    }

    /// <summary>E-mail templates put on the CDN stand-in and the e-mails read back from the pickup folder.</summary>
    internal static class ShopMail
    {
        /// <summary>The decoded HTML bodies of the e-mails sent to the address (the library writes UTF-8 bodies as base64).</summary>
        public static List<string> Corpos(string endereco)
            => TestEnvironment.MailsTo(endereco)
                .Select(eml => Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(eml.Substring(eml.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4), "\\s", ""))))
                .ToList();

        /// <summary>
        /// Throws when the address got no mail or more than one.
        /// </summary>
        public static string Corpo(string endereco) => Corpos(endereco).Single();
    }
}
