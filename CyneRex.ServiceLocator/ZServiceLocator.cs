using System;
using System.Collections.Concurrent;

namespace CyneRex.ServiceLocator
{
    /// <summary>
    /// Process-wide registry of services: the host registers an implementation, the parts resolve it by its type
    /// </summary>
    public static class ZServiceLocator
    {
        private static readonly ConcurrentDictionary<Type, object> Services = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Registers (or replaces) the service of type <typeparamref name="T"/>
        /// </summary>
        public static void Register<T>(T service) where T : class
        {
            Services[typeof(T)] = service ?? throw new ArgumentNullException(nameof(service));
        }

        /// <summary>
        /// The registered service of type <typeparamref name="T"/>, or null when none is registered
        /// </summary>
        public static T Resolve<T>() where T : class
        {
            return Services.TryGetValue(typeof(T), out var service) ? (T)service : null;
        }
    }
}
