/*
 * Exposes a row's ConsistentModifyEnabled flag as a boolean property with a BooleanConverter.
 * Reading it yields false while the adapter is read-only, whatever is stored. Assigning it goes
 * through an undoable transaction, whose description uses the row identity and the localized name.
 * SetValueWithoutCommand writes the flag directly and ignores values that are not bool.
 * ModifyAdapter can also turn the same flag on, so changes to ISimTableRow and IAddress are
 * treated as relevant.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    [UsedImplicitly]
    internal class ModifyEnabledAdapterBlFactory : SimpleBlFactory<ModifyEnabledAdapter>
    { }

    internal class ModifyEnabledAdapter : ModifyAdapterBase
    {
        private readonly ObjectFrameTransaction InTransaction;
        private readonly ModifyEnabledPropertyName LocalizedName;
        private readonly RowIdentityTagOrAddress RowName;
        private readonly ReflectionServiceContainer Services;
        private readonly UndoDescription UndoDescription;

        public ModifyEnabledAdapter(
            UndoDescription undoDescription,
            ObjectFrameTransaction inTransaction,
            RowIdentityTagOrAddress rowName,
            ModifyEnabledPropertyName localizedName)
        {
            UndoDescription = undoDescription;
            InTransaction = inTransaction;
            RowName = rowName;
            LocalizedName = localizedName;
            // Unlike ModifyAdapter, no validator is registered, so the service container offers
            // only the localized name and the adapter itself.
            Services = new ReflectionServiceContainer(localizedName, this);
        }

        public override Type PropertyType => typeof(bool);

        public override TypeConverter TypeConverter => Converter;
        /// <summary>
        /// One converter instance is shared by all adapters.
        /// </summary>
        private static readonly BooleanConverter Converter = new BooleanConverter();

        public override object PropertyValue
        {
            get
            {
                // A read-only row always reports false, even when the stored flag is true.
                if (ReadOnly)
                {
                    return false;
                }
                return CoreObject.GetAttributes<ISimTableRow>().ConsistentModifyEnabled;
            }
            set
            {
                RowIdentityResult rowName = RowName.Get(CoreObject);
                var propertyName = LocalizedName.GetAttributeName(new PETypeDescriptorContext(PropertyAdapter: this));
                // The edit is recorded in the transaction so it can be undone, with input
                // validation marked as not required.
                InTransaction.CanUndo(
                    () => SetValueWithoutCommand(value),
                    c => UndoDescription.Get(rowName.String, propertyName, value, TypeConverter)
                    , " "
                    , null
                    , new NameObjectCollection {{"RequiresInputValidation", "false"}}
                );
            }
        }

        public override string PropertyName => "ModifyEnabled";

        protected override bool IsAttributeChangeRelevant(IAttributeChange a)
        {
            return a.AttributeSetInfo.Name == nameof(ISimTableRow) ||
                   a.AttributeSetInfo.Name == nameof(IAddress);
        }

        protected override void AddressChanged()
        { }

        public override void SetValueWithoutCommand(object value)
        {
            // Null and non-bool values leave the flag unchanged.
            if (!(value is bool))
            {
                return;
            }
            CoreObject.GetAttributes<ISimTableRow>().ConsistentModifyEnabled = (bool) value;
        }

        public static ModifyEnabledAdapter GetBl(ICoreObject coreObject)
        {
            return coreObject.GetBl<ModifyEnabledAdapter>("PlcSim.SimTable.Adapter.ModifyEnabled");
        }

        /// <summary>
        /// Services registered here take precedence, and the base is asked only when they return
        /// null.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            return Services.GetService(serviceType) ?? base.GetService(serviceType);
        }
    }
}
