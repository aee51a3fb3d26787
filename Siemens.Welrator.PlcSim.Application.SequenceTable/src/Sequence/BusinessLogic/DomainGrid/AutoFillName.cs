/*
 * Copies a row's Name as display text. It reads the Name property adapter, converts the adapter's
 * value with that adapter's TypeConverter, and passes the resulting string to the setAttribute
 * delegate.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public class AutoFillName
    {
        private readonly Action<string, object> SetAttribute;

        public AutoFillName(Action<string, object> setAttribute)
        {
            SetAttribute = setAttribute;
        }

        public void Fill(IDomainGridObject source)
        {
            // The source must implement IPropertyContainer, or the cast throws.
            var nameAdapter = ((IPropertyContainer)source)["Name"];
            var nameConverter = nameAdapter.TypeConverter;
            var nameObject = nameAdapter.PropertyValue;
            var nameString = nameConverter.ConvertToString(nameObject);
            SetAttribute("Name", nameString);
        }
    }
}
