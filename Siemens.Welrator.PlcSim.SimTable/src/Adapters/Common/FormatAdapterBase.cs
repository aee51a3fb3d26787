namespace Siemens.Welrator.PlcSim.SimTable.Adapters.Common
{
    using System;
    using System.Linq;
    using System.ComponentModel;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.ObjectFrame.Notification;

    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

    /// <summary>
    /// Base class for all format related adapters.
    /// </summary>
    public abstract class FormatAdapterBase : IBusinessLogicObject, IPropertyAdapter, IServiceProvider, IBusinessLogicNotification
    {
        /// <summary>
        /// Using object frame transaction.
        /// </summary>
        private readonly ObjectFrameTransaction InTransaction;

        /// <summary>
        /// Using property localization.
        /// </summary>
        private readonly IPropertyLocalization LocalizedName;

        /// <summary>
        /// Using row identity.
        /// </summary>
        private readonly IRowIdentity RowIdentity;

        /// <summary>
        /// This field reserves a container for different services.
        /// </summary>
        private readonly ReflectionServiceContainer Services;

        /// <summary>
        /// Using undo description.
        /// </summary>
        private readonly UndoDescription UndoDescription;

        /// <summary>
        /// List dealing with a property adapter.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = new((_, _) => { });

        /// <summary>
        /// Constructor of the format adapter base.
        /// </summary>
        /// <param name="inTransaction">A marker function for a transaction by the simulation table framework.</param>
        /// <param name="undoDescription">A multi-language string value animating a property change in the undo list and any related command being executed.</param>
        /// <param name="rowIdentity">A specific identifier of a row within a simulation table.</param>
        /// <param name="propertyName">The nominal value for a property name.</param>
        protected FormatAdapterBase(ObjectFrameTransaction inTransaction, UndoDescription undoDescription, IRowIdentity rowIdentity, FormatPropertyName propertyName)
        {
            // The transaction helper is kept so PropertyValue can route every set through an
            // undoable command.
            this.InTransaction = inTransaction;
            this.UndoDescription = undoDescription;
            this.RowIdentity = rowIdentity;
            this.LocalizedName = propertyName;
            // ReadOnly has no setter and derived classes cannot assign it, so this adapter never
            // reports the format as read-only.
            this.ReadOnly = false;
            // Unlike the address adapter, no validator is registered, and GetService has no
            // fallback beyond this container.
            this.Services = new ReflectionServiceContainer(this.LocalizedName, this);
        }

        /// <summary>
        /// An event handler for dealing with a modified model.
        /// </summary>
        /// <param name="notificationType">The type of the notification being of interest.</param>
        /// <param name="modelChangeTypes">The types of the changes within the model.</param>
        /// <param name="modelChanges">Used as a reference to a specific object addressing changes within a model.</param>
        public void OnModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Only a FormatSelection change on this row raises an update. The notification and
            // change types are not checked here.
            if (modelChanges.GetObjectChanges(CoreObject.Id).GetChangedAttributes().Any(a => a.AttributeName == nameof(IFormattableRow.FormatSelection)))
            {
                // The Validation reason is sent without error info.
                this.PropertyChanged(this, new PropertyAdapterUpdateEventArgs(PropertyChangedReason.Validation));
            }
        }

        #region Implementation of the IBusinessLogicObject
        /// <summary>
        /// A specification for a core object.
        /// </summary>
        public ICoreObject CoreObject { get; set; }
        #endregion

        /// <summary>
        /// Gets a service for a specific service type representing any object.
        /// </summary>
        /// <param name="serviceType">A specification of the type of service to be asked for as provided by a service container.</param>
        /// <returns>The value of a specific service of interest, if available.</returns>
        public Object GetService(Type serviceType) =>
            Services.GetService(serviceType);

        /// <summary>
        /// Setting the value without a specific command.
        /// </summary>
        /// <param name="value">A generic parameter used as an argument for several purposes.</param>
        public virtual void SetValueWithoutCommand(Object value) =>
            this.CoreObject.GetAttributes<IFormattableRow>().FormatSelection = (Format)value;

        /// <summary>
        /// Getting or setting the value after using data binding on a property adapter.
        /// </summary>
        public object PropertyValue
        {
            get
            {
                return CoreObject.GetAttributes<IFormattableRow>().FormatSelection;
            }

            set
            {
                // The row name and the label are captured before the change, so the undo text
                // refers to the row before the new format is applied.
                var rowName = RowIdentity.Get(this.CoreObject);
                var propName = LocalizedName.GetAttributeName(new PETypeDescriptorContext(null, this));
                // CanUndo makes the set undoable. Its description formats the new value through
                // TypeConverter.
                InTransaction.CanUndo(
                    () => { SetValueWithoutCommand(value); },
                    (c) => UndoDescription.Get(rowName.String, propName, value, TypeConverter),
                    " ",
                    null,
                    new NameObjectCollection { { "RequiresInputValidation", "false" } });
            }
        }

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        public virtual TypeConverter TypeConverter
        {
            get
            {
                // The converter is looked up by a fixed business-logic name on each access and is
                // not cached.
                return this.CoreObject.GetBl<TypeConverter>("PlcSim.SimTable.TypeConverters.Format");
            }
        }

        /// <summary>
        /// Gets the type editor based on the property adapter.
        /// </summary>
        public object TypeEditor => null;

        /// <summary>
        /// Gets the read only property.
        /// </summary>
        public bool ReadOnly { get; }

        /// <summary>
        /// Gets the value of browsable.
        /// </summary>
        public bool Browsable => false;

        /// <summary>
        /// Gets the value based on the enable property.
        /// </summary>
        public bool Enable => true;

        /// <summary>
        /// Gets the name of the property based on the underlying format.
        /// </summary>
        public string PropertyName => nameof(Format);

        /// <summary>
        /// Gets the property owner.
        /// </summary>
        public object PropertyOwner { get => throw new NotSupportedException(); }

        /// <summary>
        /// Gets the property type based on the type of format in use.
        /// </summary>
        public Type PropertyType => typeof(Format);
    }
}
