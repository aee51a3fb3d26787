using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal partial class PropertyAdapterOnlineValue
    {
        /// <summary>The domain object whose online value is shown.</summary>
        public IDomainObject DomainObject => m_OnlineValueIdentifier.DomainObject;

        /// <summary>
        /// Reads the value from the target again while the adapter is online (after its offline
        /// value was set); offline nothing is read.
        /// </summary>
        protected void UpdateOnlineValue()
        {
            var proxy = m_OnlineValue != null ? OnlineProxy : null;
            if (proxy == null || proxy.GetConnectionState() != ConnectionState.Connected)
            {
                return;
            }
            var result = proxy.ReadValue(m_OnlineValueIdentifier);
            if (result.IsOK)
            {
                string value = result.ReturnValue ?? string.Empty;
                ValueFormatter.ConvertDisplayValue(DomainObject, true, ref value);
                m_OnlineValue = value;
            }
        }
    }
}
