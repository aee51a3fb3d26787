using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PlcSim.Interproc.Util
{
    /// <summary>
    /// Keeps one duplex session to a service hosted by ServiceHoster. When the session ends, by
    /// Disconnect or because the other side went away, the handler given to Connect is called.
    /// </summary>
    public class ServiceConnector<T> where T : class
    {
        /// <summary>
        /// Services of this process by address: a client of the same process joins them without a channel (Mono's
        /// named pipes carry no calls), and its callback is InProcessCallback.
        /// </summary>
        public static readonly Dictionary<string, T> InProcess = new Dictionary<string, T>();

        /// <summary>The callback of the client that joined a service in process (its calls have no operation context).</summary>
        public static object InProcessCallback { get; private set; }

        private DuplexChannelFactory<T> Factory;
        private T Channel;
        private Action InProcessDisconnect;

        public T Connect(object callback, string uri, Action<T> onDisconnect)
        {
            if (InProcess.TryGetValue(uri, out T service))
            {
                InProcessCallback = callback;
                InProcessDisconnect = () => onDisconnect?.Invoke(service);
                return service;
            }
            var factory = new DuplexChannelFactory<T>(new InstanceContext(callback), ServiceHoster.CreateBinding(), new EndpointAddress(uri));
            var channel = factory.CreateChannel();
            var communication = (ICommunicationObject)channel;
            communication.Faulted += (sender, e) => communication.Abort();
            communication.Closed += (sender, e) =>
            {
                factory.Abort();
                onDisconnect?.Invoke(channel);
            };
            communication.Open();
            Factory = factory;
            Channel = channel;
            return channel;
        }

        public void Disconnect()
        {
            var inProcess = InProcessDisconnect;
            InProcessDisconnect = null;
            inProcess?.Invoke();
            var communication = Channel as ICommunicationObject;
            Channel = null;
            Factory = null;
            if (communication == null) return;
            try
            {
                communication.Close();
            }
            catch (Exception)
            {
                communication.Abort();
            }
        }
    }
}
