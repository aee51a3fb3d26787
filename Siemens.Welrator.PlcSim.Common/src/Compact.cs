/*
 * Holds the single live ICompact connection and the current CPU name as values that raise
 * PropertyChanged. Connect gets the proxy from the ServiceConnector, registers the full view and
 * puts the proxy into the Unity container under an externally controlled lifetime.
 * HandleDisconnect, passed to the connector as a callback, clears the proxy and removes that
 * registration again. The OmsSession gets PrepareForConnection, which wraps an OMS connection
 * between PrepareForOmsConnection and FinishOmsConnection on the current proxy.
 */
using System;
using System.ComponentModel;
using PlcSim.Interproc;
using PlcSim.Interproc.Util;
using PropertyChanged;
using Siemens.Welrator.PlcSim.Common.Oms;
using Unity;
using Unity.Lifetime;


namespace Siemens.Welrator.PlcSim.Common
{
    public class Compact : INotifyPropertyChanged
    {
        private readonly ServiceConnector<ICompact> Connector;
        private readonly OmsSession Oms;
        /// <summary>
        /// Set by Connect and used by HandleDisconnect to remove the container registration; null
        /// while no proxy is held.
        /// </summary>
        private ExternallyControlledLifetimeManager CompactLifetime;
        private ICompact current;

        public Compact(ServiceConnector<ICompact> connector, OmsSession oms)
        {
            Connector = connector;
            Oms = oms;
            Oms.PrepareForConnection = PrepareForConnection;

            UnitySingletonExtension.RegisterSingleton(this);
        }

        private IDisposable PrepareForConnection()
        {
            Current?.PrepareForOmsConnection();
            // FinishOmsConnection runs when the caller disposes the returned object. Current is
            // read again at that moment, and both calls are skipped when no proxy is held.
            return new DisposeWrapper(() => Current?.FinishOmsConnection());
        }

        public ICompact Current
        {
            get { return current; }
            private set
            {
                if (Equals(current, value)) return;
                current = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Current)));
            }
        }

        public void Connect(IFull callback, string uri)
        {
            // While a proxy is held, a second Connect does nothing and ignores its callback and
            // uri.
            if (Current != null) return;

            Current = Connector.Connect(callback, uri, HandleDisconnect);
            Current.RegisterFullView();

            Ioc.Container.RegisterInstance(Current, CompactLifetime = new ExternallyControlledLifetimeManager());
        }

        public void Disconnect()
        {
            // This call does not clear Current; only HandleDisconnect does that.
            Connector.Disconnect();
        }

        private void HandleDisconnect(ICompact compact)
        {
            Current = null;
            CompactLifetime?.RemoveValue();
            CompactLifetime = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }

    public class CpuName : INotifyPropertyChanged                           
    {
        private string current;

        public CpuName()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public string Current
        {
            get { return current; }
            set
            {
                if (string.Equals(current, value, StringComparison.Ordinal)) return;
                current = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Current)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
