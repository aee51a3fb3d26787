/*
 * Wraps a block pin as an online address whose identity is the pin's domain object. Two wrappers
 * for the same pin are therefore equal and hash alike, which SinamicsOnlineCyclicReader relies on
 * when removing pin addresses. Replacing Pin changes both equality and hash.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
    internal partial class SinamicsOnlinePinAddress : IOnlineAddress
    {
        private UBlockPin pin;

        public SinamicsOnlinePinAddress(UBlockPin pin)
        {
            Pin = pin;
        }

        internal UBlockPin Pin
        {
            get { return pin; }
            set { pin = value; }
        }

        public override bool Equals(Object obj)
        {
            var address = obj as SinamicsOnlinePinAddress;
            return address != null && Pin.DomainObject.Equals(address.Pin.DomainObject);
        }

        public override int GetHashCode()
        {
            return Pin.DomainObject.GetHashCode();
        }
    }
}
