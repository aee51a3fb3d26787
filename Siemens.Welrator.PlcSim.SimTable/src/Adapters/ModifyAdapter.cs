/*
 * Lets a table row's modify value be edited. ModifyPropertyName gives the localized display name,
 * and the factory creates the adapter. Assigning PropertyValue runs SetValueWithoutCommand inside
 * an undoable transaction, whose description is built from the row identity and that name.
 * SetValueWithoutCommand copies the invalid input text and the value onto the row's existing
 * IModify attribute. It turns the row's ConsistentModifyEnabled flag on when the input is valid.
 * GetService first offers the localized name and the modify-value validator, then falls back to
 * the base.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using Siemens.Welrator.PlcSim.SimTable.Validators;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    public class ModifyPropertyName : IPropertyLocalization
    {
        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            return Name;
        }

        /// <summary>
        /// Static, so the resource string is loaded once and shared by every instance.
        /// </summary>
        private static readonly MultiLanguageString Name = MultiLanguage.Load(() => ModifyPropertyNameResources.Name);
    }

    [UsedImplicitly]
    internal class ModifyAdapterBlFactory : SimpleBlFactory<ModifyAdapter>
    { }

    internal class ModifyAdapter : ModifyAdapterBase
    {
        private readonly ObjectFrameTransaction InTransaction;
        private readonly ModifyPropertyName LocalizedName;
        private readonly RowIdentityTagOrAddress RowName;
        private readonly ReflectionServiceContainer Services;
        private readonly UndoDescription UndoDescription;
        /// <summary>
        /// Field initializers run before the constructor body, so the validator is already set when
        /// Services is built from it.
        /// </summary>
        private readonly IPropertyValidateValue Validator = ModifyValueValidator.Instance;

        public ModifyAdapter(
            UndoDescription undoDescription,
            ObjectFrameTransaction inTransaction,
            ModifyPropertyName localizedName,
            RowIdentityTagOrAddress rowName
        )
        {
            UndoDescription = undoDescription;
            InTransaction = inTransaction;
            LocalizedName = localizedName;
            RowName = rowName;
            Services = new ReflectionServiceContainer(LocalizedName, Validator, this);
        }


        public override object PropertyValue
        {
            get { return CoreObject.GetAttributes<IModify>(); }
            set
            {
                // Row identity and localized name are read at assignment time, and the undo
                // description lambda captures these values.
                RowIdentityResult addressString = RowName.Get(CoreObject);
                MultiLanguageString propName = LocalizedName.GetAttributeName(new PETypeDescriptorContext(PropertyAdapter: this));
                // The change runs through the transaction so it can be undone; the extra
                // collection passes RequiresInputValidation as "false".
                InTransaction.CanUndo(
                    () => SetValueWithoutCommand(value),
                    c => UndoDescription.Get(addressString.String, propName, value, TypeConverter)
                    , " "
                    , null
                    , new NameObjectCollection { { "RequiresInputValidation", "false" } }
                );
            }
        }

        public override string PropertyName => "Modify";

        public override Type PropertyType => typeof(IModify);

        public override object GetService(Type serviceType)
        {
            return Services.GetService(serviceType) ?? base.GetService(serviceType);
        }

        /// <summary>
        /// The adapter reacts only to changes of the IModify or IAddress attribute sets; all other
        /// attribute changes are ignored.
        /// </summary>
        protected override bool IsAttributeChangeRelevant(Automation.ObjectFrame.Notification.IAttributeChange a)
        {
            return a.AttributeSetInfo.Name == nameof(IModify) ||
                a.AttributeSetInfo.Name == nameof(IAddress);
        }

        /// <summary>
        /// An address change needs no work here, because the value is always read fresh from the
        /// IModify attribute.
        /// </summary>
        protected override void AddressChanged()
        { }

        public override void SetValueWithoutCommand(object value)
        {
            // A null value or any non-IModify value is ignored silently, with no change and no
            // error.
            if (!(value is IModify modify))
            {
                return;
            }
            IModify oldValue = CoreObject.GetAttributes<IModify>();

            // The existing attribute object is updated in place rather than replaced; the invalid
            // input text is copied before the value.
            oldValue.InvalidInput = modify.InvalidInput;
            oldValue.Value = modify.Value;

            // Only valid input (null or empty InvalidInput) turns the flag on; invalid input
            // leaves the flag as it was.
            if (oldValue.InvalidInput.IsNullOrEmpty())
            {
                CoreObject.GetAttributes<ISimTableRow>().ConsistentModifyEnabled = true;
            }
        }

        public static ModifyAdapter GetBl(ICoreObject co)
        {
            return co.GetBl<ModifyAdapter>("PlcSim.SimTable.Adapter.Modify");
        }
    }
}
