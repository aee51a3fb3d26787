/*
 * Builds the undo text for a property change by filling the resource template with the row name,
 * the property name and the new value.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common.Resources;

namespace Siemens.Welrator.PlcSim.Common
{
    public class UndoDescription
    {
        public UndoDescription()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }
        public MultiLanguageString Get(
            MultiLanguageString rowName,
            MultiLanguageString propertyName,
            object newValue,
            TypeConverter typeConverter = null)
        {
            // Without a converter, or when it returns null, the raw object is passed on, e.g. the
            // integer 5 rather than converted text.
            var newValueString = typeConverter?.ConvertToString(newValue) ?? newValue;

            return new MultiLanguageString(Resource.ChangeAddrPropnameToNewValue, rowName, propertyName, newValueString);
        }
    }
}
