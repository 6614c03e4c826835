using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application.Parceiro;
using Moq;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>
    /// Builds the library's services as the caller's DI container does: each interface by the one class of the library
    /// that implements it, IEnumerable&lt;T&gt; by all of them, and each repository interface (the caller's part) by a Moq fake.
    /// One instance of each type per Wiring.
    /// </summary>
    internal sealed class Wiring
    {
        private const string Repositories = "LordaVio.Shared.Domain.Interfaces.Repositories";
        private static readonly Type[] Classes = typeof(BaseParceiroService).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).ToArray();
        private readonly Dictionary<Type, object> _made = new Dictionary<Type, object>();
        private readonly HashSet<Type> _building = new HashSet<Type>();
        private readonly string _apiKey = "billing-" + Guid.NewGuid(); // the billing clients are registered with the company's api key

        public T Get<T>() => (T)Get(typeof(T));

        public Mock<T> Repo<T>() where T : class => Mock.Get(Get<T>());

        /// <summary>The platform's IParceiroService, picked from the keyed list by its partner id as the callers do.</summary>
        public Interfaces.Application.IParceiroService Parceiro(Guid parceiro)
            => Get<IEnumerable<Interfaces.Application.IParceiroService>>().Single(x => x.Parceiro == parceiro);

        private object Get(Type type)
        {
            if (_made.TryGetValue(type, out var made))
                return made;
            if (!_building.Add(type))
                throw new InvalidOperationException("Dependency cycle at " + type);

            object result;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var item = type.GetGenericArguments()[0];
                var all = Classes.Where(item.IsAssignableFrom).Select(Get).ToArray();
                var array = Array.CreateInstance(item, all.Length);
                Array.Copy(all, array, all.Length);
                result = array;
            }
            else if (type.IsInterface && type.Namespace.StartsWith(Repositories))
                result = ((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(type))).Object;
            else if (type.IsInterface)
            {
                var classes = Classes.Where(type.IsAssignableFrom).ToList();
                if (classes.Count != 1)
                    throw new InvalidOperationException(type + " has " + classes.Count + " implementations");
                result = Get(classes[0]);
            }
            else
            {
                var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                    ?? throw new InvalidOperationException(type + " has no public constructor");
                try
                {
                    result = constructor.Invoke(constructor.GetParameters().Select(p => p.Name == "apiKey" ? _apiKey : Get(p.ParameterType)).ToArray());
                }
                catch (InvalidOperationException e)
                {
                    throw new InvalidOperationException(type.Name + " <- " + e.Message);
                }
            }

            _building.Remove(type);
            _made[type] = result;
            return result;
        }
    }
}
