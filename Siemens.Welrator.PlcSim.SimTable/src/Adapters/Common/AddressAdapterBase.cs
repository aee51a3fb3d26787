namespace Siemens.Welrator.PlcSim.SimTable.Adapters.Common
{
    using System;
    using System.Linq;
    using System.ComponentModel;

    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;

    using Siemens.Welrator.PlcSim.Common;
    using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.BL.VariableService;
    using Siemens.Welrator.PlcSim.VariableService;
    using Siemens.Welrator.PlcSim.SimTable.Variable.BusinessLogic;

    /// <summary>
    /// Base class for all address related adapters.
    /// </summary>
    public abstract class AddressAdapterBase : ModelPropertyAdapterBase, IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// This field provides information about the name of the used address property.
        /// </summary>
        private readonly AddressPropertyName AddressField;

        /// <summary>
        /// This field provides information about the name of the used name property.
        /// </summary>
        private readonly NamePropertyName NameField;

        /// <summary>
        /// This field takes information about the used row identity and assigns it to the correspondig property.
        /// </summary>
        private readonly IRowIdentity RowIdentity;

        /// <summary>
        /// This field reserves a container for different services.
        /// </summary>
        private readonly ReflectionServiceContainer Services;

        /// <summary>
        /// This field serves as a reservation for the row identity.
        /// </summary>
        private readonly RowIdentityTagOrAddress TagOrAddressIdentity;

        /// <summary>
        /// This field takes information about the undo description.
        /// </summary>
        private readonly UndoDescription UndoDescription;

        /// <summary>
        /// This field is used to access a specific validation instance.
        /// </summary>
        private readonly IPropertyValidateValue Validator;

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        public abstract TypeConverter TypeConverter { get; }

        /// <summary>
        /// Gets the specific name of any property adapter.
        /// </summary>
        public abstract string PropertyName { get; }

        /// <summary>
        /// Constructor of the address adapter base.
        /// </summary>
        /// <param name="undoDescription">A multi-language string value animating a property change in the undo list and any related command being executed.</param>
        /// <param name="rowIdentity">A specific identifier of a row within a simulation table.</param>
        /// <param name="validator">A localization for validation on a property adapter.</param>
        /// <param name="localizedPropertyName">A localization for one property name.</param>
        protected AddressAdapterBase(UndoDescription undoDescription, IRowIdentity rowIdentity, IPropertyValidateValue validator, IPropertyLocalization localizedPropertyName)
        {
            // The validator and localized name go into the services container below; GetService
            // asks that container first and falls back to the base class.
            this.UndoDescription = undoDescription;
            this.Validator = validator;
            this.TagOrAddressIdentity = Ioc.Resolve<RowIdentityTagOrAddress>();
            this.RowIdentity = rowIdentity;
            this.NameField = Ioc.Resolve<NamePropertyName>();
            this.AddressField = Ioc.Resolve<AddressPropertyName>();
            this.Services = new ReflectionServiceContainer(validator, localizedPropertyName, this);
        }

        /// <summary>
        /// Gets or replaces the value after using data binding on a property adapter.
        /// </summary>
        public object PropertyValue
        {
            get
            {
                // Returns the row's IAddress attribute set as read from the core object, typed as
                // object for data binding.
                return this.CoreObject.GetAttributes<IAddress>();
            }

            set
            {
                // Read before the transaction, so the undo text names the row as it stood before
                // the new address was applied.
                var rowName = this.RowIdentity.Get(this.CoreObject);
                // The change runs in a transaction flagged with RequiresInputValidation "false".
                // The undo description is produced by the callback rather than passed as a fixed
                // string.
                this.CoreObject.InTransaction(
                    () =>
                        this.SetValueWithoutCommand(value),
                        TargetUndoBehavior.None,
                        null,
                        new NameObjectCollection
                        {
                            { "RequiresInputValidation", "false" },
                        },
                        " ",
                        c =>
                            this.GetUndoDescription(rowName.String));
            }
        }

        /// <summary>
        /// Gets the value of the type editor.
        /// </summary>
        public object TypeEditor => null;

        /// <summary>
        /// Gets or sets the value of the read only property obtained from a property adapter.
        /// </summary>
        /// <value>
        /// <c>true</c> if read only property is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets the value of browsable as part of a property adapter.
        /// </summary>
        /// <value>
        /// <c>true</c> if browsable is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Browsable => false;

        /// <summary>
        /// Gets the value of enable based on the property adapter.
        /// </summary>
        /// <value>
        /// <c>true</c> if enable; otherwise, <c>false</c>.
        /// </value>
        public bool Enable => true;

        /// <summary>
        /// Gets the value of the owner from any property adapter at the core object level.
        /// </summary>
        public object PropertyOwner => this.CoreObject;

        /// <summary>
        /// Gets the type of any address property adapter as such.
        /// </summary>
        public Type PropertyType => typeof(IAddress);

        /// <summary>
        /// Gets a service for a specific service type representing any object.
        /// </summary>
        /// <param name="serviceType">A specification of the type of service to be asked for as provided by a service container.</param>
        /// <returns>The value of a specific service of interest, if available.</returns>
        public override object GetService(Type serviceType) =>
            this.Services.GetService(serviceType) ?? base.GetService(serviceType);

        /// <summary>
        /// Setting the value without a specific command.
        /// </summary>
        /// <param name="value">A generic parameter used as an argument for several purposes.</param>
        public virtual void SetValueWithoutCommand(object value)
        {
            // A value that is not an IAddress throws InvalidCastException here. A null value
            // passes the cast, and RestrictAddress leaves it untouched.
            var inAddress = (IAddress)value;
            RestrictAddress(inAddress);
            this.CoreObject.GetAttributes<IAddress>().CopyFrom(inAddress);
            // Updated after the copy, when the row already holds the new address.
            DefaultFormat.GetBl(this.CoreObject).Update();
        }

        /// <summary>
        /// Gets the undo description based on the row name of interest.
        /// </summary>
        /// <param name="rowName">A specification for the name of a row.</param>
        /// <returns>The value/generator for an undo description.</returns>
        private MultiLanguageString GetUndoDescription(MultiLanguageString rowName)
        {
            // Rows identified by a tag, or created with one, label the undo entry with the name
            // property; all other rows use the address property.
            var rowIdentityResult = this.TagOrAddressIdentity.Get(this.CoreObject);
            var attributeName = rowIdentityResult.Type is
                RowIdentityType.Tag or
                RowIdentityType.Tag2 ?
                    (IPropertyLocalization)this.NameField :
                    this.AddressField;

            var propName = attributeName.GetAttributeName(new PETypeDescriptorContext(null, this));

            return this.UndoDescription.Get(rowName, propName, rowIdentityResult.String, null);
        }

        /// <summary>
        /// Restricting an address.
        /// </summary>
        /// <param name="address">The address to be restricted.</param>
        private static void RestrictAddress(IAddress address)
        {
            // The property pattern matches only a non-null address in area I; null and every other
            // area pass through unchanged.
            if (address is { Area: Area.Input })
            {
                address.IsPeripheral = true;
            }
        }

        /// <summary>
        /// Direct transfer of (inner) notice.
        /// </summary>
        /// <param name="notice">The specification of the notice to be handled.</param>
        public override void OnNext(Notice notice)
        {
            // Only modifications are relevant here; creation and deletion notices are ignored.
            if (notice.NotificationType != NotificationType.Modified)
            {
                return;
            }

            // Only attribute changes can alter the address, so other change kinds stop here.
            if ((notice.ChangeType & ModelChangeTypes.Attribute) != ModelChangeTypes.Attribute)
            {
                return;
            }

            // Only a change to this row's IAddress attribute set raises an update; changes to
            // other rows or attributes do not.
            if (notice.Changes.GetObjectChanges(this.CoreObject.Id).GetChangedAttributes().Any(a => a.AttributeSetInfo.Name == nameof(IAddress)))
            {
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Triggers another property change as such.
        /// </summary>
        protected void FirePropertyChanged()
        {
            // A new ErrorInfo is used on each call, so errors from an earlier validation do not
            // carry into this update.
            IErrorInfo errorInfo = new ErrorInfo();
            this.Validator.ValidateValue(this.PropertyValue, null, null, errorInfo);
            // The reason is Validation so that listeners receive the error info together with the
            // refresh.
            this.FirePropertyChanged(
                this,
                new PropertyAdapterUpdateEventArgs(
                    errorInfo,
                    PropertyChangedReason.Validation));
        }
    }
}
