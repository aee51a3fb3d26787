/*
 * Specializes the address adapter for sequence table rows. After an address is written directly,
 * it asks the row's action adapter to revert to a value row if needed. Unless the rows are
 * suppressing object-added events, it then makes sure the table still has an empty row for new
 * input.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters.Common
{
    using Application.SequenceTable.DomainGrid;
    using global::Siemens.Automation.Basics.DataBinding;
    using global::Siemens.Welrator.PlcSim.Common;
    using global::Siemens.Welrator.PlcSim.Common.PropertyAdapters;
    using global::Siemens.Welrator.PlcSim.Sequence.DomainGrid;
    using SimTable.Adapters.Common;

    internal abstract class SequenceAddressAdapterBase : AddressAdapterBase
    {
        #region Construction

        protected SequenceAddressAdapterBase(
            UndoDescription undoDescription, 
            SequenceRowIdentity rowIdentity,  
            IPropertyValidateValue validator,
            IPropertyLocalization localizedPropertyName)
            : base(undoDescription, rowIdentity, validator, localizedPropertyName)
        {
        }

        #endregion Construction

        #region IPropertyAdapter Members

        public override void SetValueWithoutCommand(object value)
        {
            // The base write runs first, so the revert check and the empty-row check both see the
            // new address.
            base.SetValueWithoutCommand(value);

            ActionAdapter.GetBl(this.CoreObject).RevertToValueRowIfNeeded();

            SequenceRows rows = SequenceGridRowBase.GetRows(this.CoreObject);
            if (!rows.SuppressObjectAddedEvent)
            {
                rows.EnsureEmptyRowExists();
            }
        }

        #endregion IPropertyAdapter Members
    }
}
