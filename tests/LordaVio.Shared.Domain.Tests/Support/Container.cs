using Moq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Tests.Support
{
    /// <summary>
    /// Builds the library's services as the caller's DI container does: every service interface gets the library's
    /// class that implements it (or the one chosen with Use), an IEnumerable gets all of them (the keyed lists),
    /// one instance per type; the caller's repositories (Interfaces.Repositories.*) are Moq fakes.
    /// </summary>
    public sealed class Container
    {
        /// <summary>
        /// Only public, concrete, non-generic classes from the assembly holding MotorDePontoService
        /// can be built.
        /// </summary>
        private static readonly Type[] Classes = typeof(Application.MotorDePontoService).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsPublic).ToArray();

        private readonly Dictionary<Type, object> _made = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Type> _choices = new Dictionary<Type, Type>();
        /// <summary>
        /// Types whose constructor is being resolved, to report a cycle instead of recursing
        /// forever.
        /// </summary>
        private readonly HashSet<Type> _building = new HashSet<Type>();

        /// <summary>The key the outside services' clients (stubs/) are made with, as the caller reads it from its settings.</summary>
        public string ApiKey { get; set; } = "chave-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Must come before the first Get of TService, because resolved instances are cached.
        /// </summary>
        public Container Use<TService, TClass>() where TClass : TService
        {
            _choices[typeof(TService)] = typeof(TClass);
            return this;
        }

        /// <summary>
        /// Keyed by the exact T: a Put for a class does not answer its interface.
        /// </summary>
        public Container Put<T>(T instance)
        {
            _made[typeof(T)] = instance;
            return this;
        }

        public T Get<T>() => (T)Resolve(typeof(T));

        public object Get(Type type) => Resolve(type);

        public Mock<T> Repo<T>() where T : class
        {
            if (!_made.TryGetValue(typeof(Mock<T>), out var mock))
                _made[typeof(Mock<T>)] = mock = new Mock<T> { DefaultValue = DefaultValue.Empty };
            return (Mock<T>)mock;
        }

        private static bool IsRepository(Type t) => t.Namespace != null && t.Namespace.StartsWith("LordaVio.Shared.Domain.Interfaces.Repositories");

        /// <summary>
        /// Ordering by FullName keeps the IEnumerable order stable between runs.
        /// </summary>
        private static IEnumerable<Type> Implementations(Type service) => Classes.Where(service.IsAssignableFrom).OrderBy(t => t.FullName);

        private object Resolve(Type t)
        {
            if (_made.TryGetValue(t, out var made))
                return made;

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var item = t.GetGenericArguments()[0];
                var all = Implementations(item).Select(Resolve).ToArray();
                var list = Array.CreateInstance(item, all.Length);
                Array.Copy(all, list, all.Length);
                // A typed array of the item type, built once and cached.
                return _made[t] = list;
            }

            // Every string constructor parameter gets ApiKey.
            if (t == typeof(string))
                return ApiKey;

            if (t.IsInterface && IsRepository(t))
            {
                // Goes through Repo so Get and Repo<T> share one mock.
                var mock = (Mock)typeof(Container).GetMethod(nameof(Repo)).MakeGenericMethod(t).Invoke(this, null);
                return _made[t] = mock.Object;
            }

            if (t.IsInterface || t.IsAbstract)
            {
                // A Use choice wins; otherwise exactly one implementing class must exist.
                if (!_choices.TryGetValue(t, out var chosen))
                {
                    var found = Implementations(t).ToList();
                    if (found.Count != 1)
                        throw new InvalidOperationException($"{t.Name}: {found.Count} classes, choose one with Use.");
                    chosen = found[0];
                }
                // Cached under the interface too, so the interface and the class resolve to one
                // instance.
                return _made[t] = Resolve(chosen);
            }

            if (!_building.Add(t))
                throw new InvalidOperationException("Cycle at " + t.Name);
            // The constructor with the most parameters is used.
            var ctor = t.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException("No public constructor: " + t.FullName);
            object obj;
            try
            {
                obj = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
            catch (InvalidOperationException e)
            {
                // Prefixes the chain of types so the message reads "Outer > Inner > cause".
                throw new InvalidOperationException(t.Name + " > " + e.Message);
            }
            _building.Remove(t);
            return _made[t] = obj;
        }
    }
}
