using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Moq;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    /// <summary>
    /// Wires the library as its caller's DI container does: each service interface gets the library's class that
    /// implements it (one instance per container), a list of an interface gets every implementation, and the
    /// repository interfaces (Interfaces.Repositories.*) — the caller's — get Moq fakes, reachable by Repo&lt;T&gt;().
    /// </summary>
    internal sealed class ShopsContainer
    {
        private static readonly Type[] Tipos = typeof(Application.BaseService).Assembly.GetTypes()
            .Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition).ToArray();

        private readonly Dictionary<Type, object> _instancias = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Mock> _fakes = new Dictionary<Type, Mock>();
        private readonly HashSet<Type> _emCurso = new HashSet<Type>();

        /// <summary>The api key the outside clients (billing...) are made with.</summary>
        public string ChaveApi { get; } = "api-" + Guid.NewGuid().ToString("N");

        /// <summary>An instance the caller hands in itself (e.g. its RabbitMQ repositories).</summary>
        public ShopsContainer Add<T>(T instancia)
        {
            _instancias[typeof(T)] = instancia;
            return this;
        }

        public T Get<T>() => (T)Resolver(typeof(T));

        public object Get(Type tipo) => Resolver(tipo);

        public Mock<T> Repo<T>() where T : class
        {
            Resolver(typeof(T));
            return (Mock<T>)_fakes[typeof(T)];
        }

        private object Resolver(Type tipo)
        {
            if (_instancias.TryGetValue(tipo, out var pronto))
                return pronto;
            if (tipo == typeof(string))
                return ChaveApi;

            if (!_emCurso.Add(tipo))
                throw new InvalidOperationException("Circular dependency on " + tipo.Name);

            object instancia;
            if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var item = tipo.GetGenericArguments()[0];
                var lista = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (var classe in Tipos.Where(item.IsAssignableFrom))
                    lista.Add(Resolver(classe));
                instancia = lista;
            }
            else if (tipo.IsInterface && (tipo.Namespace ?? "").Contains(".Interfaces.Repositories"))
            {
                var fake = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(tipo));
                _fakes[tipo] = fake;
                instancia = fake.Object;
            }
            else if (tipo.IsInterface)
            {
                var classes = Tipos.Where(tipo.IsAssignableFrom).ToList();
                if (classes.Count != 1)
                    throw new InvalidOperationException($"{tipo.Name}: {classes.Count} implementations, ask for the class");
                instancia = Resolver(classes[0]);
            }
            else
            {
                var construtor = tipo.GetConstructors().OrderByDescending(x => x.GetParameters().Length).FirstOrDefault()
                    ?? throw new InvalidOperationException(tipo.FullName + ": no public constructor");
                try { instancia = construtor.Invoke(construtor.GetParameters().Select(x => Resolver(x.ParameterType)).ToArray()); }
                catch (InvalidOperationException e) { throw new InvalidOperationException(tipo.Name + " <- " + e.Message); }
            }

            _emCurso.Remove(tipo);
            _instancias[tipo] = instancia;
            return instancia;
        }
    }
}
