/*
 * Exposes a row's address as a bindable property named "Address", formatting values with the
 * converter passed in at construction. Beyond the base class's external subscriptions, it listens
 * to the address service's mnemonic change event and answers each change by raising a property
 * change, so bound views read the address again. Subscribing and unsubscribing both call the base
 * class first and then add or remove the same single handler.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System;
    using System.ComponentModel;

    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.DomainServices;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.VariableService;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Annotations;
    using Siemens.Welrator.PlcSim.Common.Util;
    using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
    using Siemens.Welrator.PlcSim.SimTable.Validators;
    using Siemens.Welrator.PlcSim.VariableService;

    [UsedImplicitly]
    internal class AddressAdapter : AddressAdapterBase
    {
        public AddressAdapter(
            UndoDescription undoDescription,
            AddressTypeConverter addressConverter,
            AddressValidator validator,
            RowIdentityTagOrAddress rowName,
            AddressPropertyName propName,
            NamePropertyName nameField)
            : base(undoDescription, rowName, validator, propName)
        {
            // This assignment runs after the base constructor, so any read of TypeConverter made
            // during base construction returns null.
            TypeConverter = addressConverter;
        }

        public override TypeConverter TypeConverter { get; }

        public override string PropertyName
        {
            get { return "Address"; }
        }

        /// <summary>
        /// Call base first. Each handler added here must be removed in
        /// UnsubscribeFromExternalEvents, or the address service keeps the adapter.
        /// </summary>
        protected override void SubscribeToExternalEvents()
        {
            base.SubscribeToExternalEvents();
            CoreObject.GetDlc<IAddressService>().MnemonicChangedEvent += MnemonicChanged;
        }

        /// <summary>
        /// A mnemonic change alters how the address is shown, so listeners are told to read it
        /// again.
        /// </summary>
        private void MnemonicChanged(object sender, EventArgs e)
        {
            FirePropertyChanged();
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            base.UnsubscribeFromExternalEvents();
            // The service is looked up the same way as when subscribing, so this removes the exact
            // handler added there.
            CoreObject.GetDlc<IAddressService>().MnemonicChangedEvent -= MnemonicChanged;
        }

        public static AddressAdapter GetBl(ICoreObject co)
        {
            // The adapter is fetched from the core object under this fixed key, not built here.
            return co.GetBl<AddressAdapter>("PlcSim.SimTable.Adapter.AddressRedesign");
        }
    }
}
