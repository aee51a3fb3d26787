using System;
using System.Collections.Generic;
using System.ServiceModel;
using Siemens.Welrator.PlcSim.VplcApi;

namespace PlcSim.Interproc.Util
{
    /// <summary>
    /// Publishes service instances on named pipes and records their addresses in ActiveServices.
    /// </summary>
    public class ServiceHoster : IDisposable
    {
        private readonly ActiveServices Services;
        private readonly List<ServiceHost> Hosts = new List<ServiceHost>();

        public ServiceHoster(ActiveServices services)
        {
            Services = services;
        }

        /// <summary>
        /// A pipe base address of this machine; without a name, one that no other process uses.
        /// </summary>
        public static Uri MakeBaseUri(string name)
        {
            return new Uri("net.pipe://localhost/PLCSIM/" + (name ?? Guid.NewGuid().ToString()) + "/");
        }

        internal static NetNamedPipeBinding CreateBinding()
        {
            return new NetNamedPipeBinding
            {
                CloseTimeout = Const.CloseTimeout,
                ReceiveTimeout = Const.ReceiveTimeout,
                SendTimeout = Const.SendTimeout,
                OpenTimeout = Const.OpenTimeout
            };
        }

        /// <summary>
        /// Opens the service at baseUri + name and returns its address.
        /// </summary>
        public Uri Host<T>(T service, Uri baseUri, string name)
        {
            var host = new ServiceHost(service, baseUri);
            host.AddServiceEndpoint(typeof(T), CreateBinding(), name);
            host.Open();
            lock (Hosts)
            {
                Hosts.Add(host);
            }
            var uri = new Uri(baseUri, name);
            Services.Add<T>(uri);
            return uri;
        }

        public void Dispose()
        {
            lock (Hosts)
            {
                foreach (var host in Hosts)
                {
                    try
                    {
                        host.Close();
                    }
                    catch (Exception)
                    {
                        host.Abort();
                    }
                }
                Hosts.Clear();
            }
        }
    }
}
