using System;
using Siemens.Automation.OMSPlus.Managed;

namespace Siemens.Welrator.PlcSim.Common.Oms
{
    /// <summary>
    /// The add-in's one session to the simulated controller's object model. Connect opens a client session for the
    /// controller's address, inside the bracket PrepareForConnection gives, and raises Connected; Abort raises
    /// Disconnecting, closes the session and raises Disconnected.
    /// </summary>
    public class OmsSession
    {
        public OmsSession()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public ClientSession Current { get; private set; }

        public string Address { get; private set; }

        public event Action Connected = () => { };

        public event Action Disconnecting = () => { };

        public event Action Disconnected = () => { };

        public Func<IDisposable> PrepareForConnection { get; set; } = () => null;

        public bool IsConnected()
        {
            return Current != null;
        }

        public void Connect(string address)
        {
            Abort();
            Address = address;
            using (PrepareForConnection())
            {
                Current = new ClientSession();
            }
            Connected();
        }

        public void Abort()
        {
            if (Current == null)
            {
                return;
            }
            Disconnecting();
            Current.Dispose();
            Current = null;
            Disconnected();
        }
    }

    /// <summary>
    /// An object-model call that did not succeed.
    /// </summary>
    public class OmsException : Exception
    {
        public OmsException(Error error) : base("The controller's object model answered " + (error?.Code.ToString() ?? "an error") + ".")
        {
            Error = error;
        }

        public Error Error { get; }
    }

    public static class OmsErrorChecker
    {
        /// <summary>
        /// Throws an OmsException when the call failed.
        /// </summary>
        public static void Check(Error error)
        {
            if (error == null || error.Failed)
            {
                throw new OmsException(error);
            }
        }
    }
}
