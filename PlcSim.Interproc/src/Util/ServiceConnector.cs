using System;
using System.ServiceModel;

namespace PlcSim.Interproc.Util
{
    /// <summary>
    /// Keeps one duplex session to a service hosted by ServiceHoster. When the session ends, by
    /// Disconnect or because the other side went away, the handler given to Connect is called.
    /// </summary>
    public class ServiceConnector<T> where T : class
    {
        private DuplexChannelFactory<T> Factory;
        private T Channel;

        public T Connect(object callback, string uri, Action<T> onDisconnect)
        {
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
