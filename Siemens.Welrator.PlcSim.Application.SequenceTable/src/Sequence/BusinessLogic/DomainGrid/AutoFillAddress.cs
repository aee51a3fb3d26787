/*
 * Copies the source row's Address attribute object unchanged to the fill target through the
 * setAttribute delegate. The repetition count does not shift the address.
 */
using System;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public class AutoFillAddress
    {
        private readonly Action<string, object> SetAttribute;
        private readonly AddressAndTagParser TagParser;

		public AutoFillAddress(Action<string, object> setAttribute, AddressAndTagParser tagParser) 
		{
			SetAttribute = setAttribute;
			TagParser = tagParser;
		}

        public void Fill(IDomainGridObject source, int repetitionCount) 
        {
            // A null attribute passes through the cast, but any non-IAddress object throws
            // InvalidCastException.
            var address = (IAddress)source.GetAttribute("Address");
            SetAttribute("Address", address);
        }
    }
}
