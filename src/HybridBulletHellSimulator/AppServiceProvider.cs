/*
 * Keeps one service object per registered type in a dictionary and returns it through the standard
 * IServiceProvider lookup. Lookups match only the exact type used at registration, so an object
 * added under an interface is found by that interface, not by its concrete class.
 */
using System;
using System.Collections.Generic;


namespace HybridBulletHellSimulator
{
    public class AppServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        public void AddService(Type serviceType, object service)
        {
            if (null == serviceType)
            {
                throw new ArgumentNullException("serviceType");
            }
            if (null == service)
            {
                throw new ArgumentNullException("service");
            }
            // The instance must be usable as the key type; for example, a concrete class may be
            // registered under an interface it implements.
            if (!serviceType.IsAssignableFrom(service.GetType()))
            {
                throw new ArgumentException("service does not match the specified serviceType");
            }
            // Dictionary.Add throws ArgumentException if the type is already registered, so remove
            // the old entry before replacing it.
            services.Add(serviceType, service);
        }

        public object GetService(Type serviceType)
        {
            if (null == serviceType)
            {
                throw new ArgumentNullException("serviceType");
            }

            // An unregistered type gives null, as IServiceProvider asks.
            object service;
            services.TryGetValue(serviceType, out service);
            return service;
        }

        public void RemoveService(Type serviceType)
        {
            if (null == serviceType)
            {
                throw new ArgumentNullException("serviceType");
            }

            services.Remove(serviceType);
        }

    }
}
