/*
 * Serves objects by type: GetService returns a stored object assignable to the requested type,
 * including base classes and interfaces, or null when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Common
{
    public class ReflectionServiceContainer : IServiceProvider
    {
        private readonly HashSet<Object> Services;
        
        public ReflectionServiceContainer(params object[] services)
        {
            Services = new HashSet<Object>();
            foreach (var service in services)
            {
                Services.Add(service);
            }
        }

        public Object GetService(Type serviceType)
        {
            // With several matches, the result depends on HashSet enumeration order, which is not
            // defined.
            return Services.FirstOrDefault(serviceType.IsInstanceOfType);
        }
        public void Add(Object service)
        {
            if (Services.Contains(service)) return;
            Services.Add(service);
        }
    }
}
