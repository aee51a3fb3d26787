using System;
using System.Collections.Generic;

namespace PlcSim.Interproc.Util
{
    /// <summary>
    /// The addresses of the services this process hosts, by contract.
    /// </summary>
    public class ActiveServices
    {
        private readonly Dictionary<Type, Uri> Uris = new Dictionary<Type, Uri>();

        public void Add<T>(Uri uri)
        {
            lock (Uris)
            {
                Uris[typeof(T)] = uri;
            }
        }

        /// <summary>
        /// Null while no service of that contract is hosted.
        /// </summary>
        public Uri GetUri<T>()
        {
            lock (Uris)
            {
                return Uris.TryGetValue(typeof(T), out var uri) ? uri : null;
            }
        }
    }
}
