/*
 * Supplies the localized display name of the ModifyEnabled property and ignores the descriptor
 * context.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    internal class ModifyEnabledPropertyName : IPropertyLocalization
    {
        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            return Name;
        }

        /// <summary>
        /// An instance field, so each instance loads the string itself, unlike the static name in
        /// ModifyPropertyName.
        /// </summary>
        private readonly MultiLanguageString Name = MultiLanguage.Load(() => ModifyEnabledPropertyNameResources.Name);
    }
}
