/*
 * Supplies the localized display name of the format property, which the format adapter uses when
 * building its undo description.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters.Common
{
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics;

    using Siemens.Welrator.PlcSim.Common;
    using System.ComponentModel;

    public class FormatPropertyName : IPropertyLocalization
    {
        #region IPropertyLocalization Members

        /// <inheritdoc />
        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            // The type descriptor context is ignored; the name always comes from the Name resource
            // entry.
            return MultiLanguage.Load(() => FormatPropertyNameResources.Name);
        }

        #endregion
    }
}
