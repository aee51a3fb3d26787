/*
 * Implements IPropertyLocalization by returning the Name string from AddressPropertyNameResources
 * as a MultiLanguageString, wrapped by MultiLanguage.Load; the type descriptor context is ignored.
 */
using System.Linq.Expressions;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    public class AddressPropertyName : IPropertyLocalization
    {
        public MultiLanguageString GetAttributeName(System.ComponentModel.ITypeDescriptorContext typeContext)
        {
            return MultiLanguage.Load(() => AddressPropertyNameResources.Name);
        }
    }
}
