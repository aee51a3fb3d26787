namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
    using Siemens.Welrator.ES.Interfaces;

    /// <summary>
    /// Represents the pin property container.
    /// </summary>
    [Serializable]
    internal abstract class PinPropertyContainer : IPropertyContainerExtender, IPropertyContainer
    {
        /// <summary>
        /// The object type id of a block pin.
        /// </summary>
        private const int UBlockPinTypeId = 27;

        /// <summary>
        /// The domain object field
        /// </summary>
        protected readonly IDomainObject m_DomainObject;

        /// <summary>
        /// The pin field
        /// </summary>
        [NonSerialized]
        protected IPin m_Pin;

        /// <summary>
        /// hold a instance of type IParameterNameFormatter.
        /// </summary>
        [NonSerialized]
        protected IParameterNameFormatter m_ParameterNameFormatter;

        /// <summary>
        /// hold a instance of type ITextProvider.
        /// </summary>
        [NonSerialized]
        protected ITextProvider m_TextProvider;

        /// <summary>
        /// The m_ event
        /// </summary>
        [NonSerialized]
        private EventHandler m_Event;

        /// <summary>
        /// The adapters dictionary
        /// </summary>
        [NonSerialized]
        private readonly Dictionary<string, IPropertyAdapter> m_Adapters;

        /// <summary>
        /// The property names
        /// </summary>
        [NonSerialized]
        private WeakReference m_PropertyNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="PinPropertyContainer"/> class.
        /// </summary>
        /// <param name="payload">The payload.</param>
        protected PinPropertyContainer(IDomainObject payload)
        {
            // Every key starts with a null adapter so that Properties lists all eight names before
            // any adapter exists; the indexer builds the real adapter on first access.
            m_DomainObject = payload;
            WorkingContext = Utilities.GetWorkingContext(payload);
            // Dictionary enumeration order decides the order in which Properties returns these
            // names.
            m_Adapters = new Dictionary<string, IPropertyAdapter>
                                {
                                    { "Target.ParameterNumber", default(IPropertyAdapter) },
                                    { "Target.ParameterText", default(IPropertyAdapter) },
                                    { "Target.ObjectTooltip", default(IPropertyAdapter) },
                                    { "Target.PublishedStatusRadio", default(IPropertyAdapter) },
                                    { "Target.PublishedStatusCombo", default(IPropertyAdapter) },
                                    { "Target.DefaultValue", default(IPropertyAdapter) },
                                    { "Target.MinimumValue", default(IPropertyAdapter) },
                                    { "Target.MaximumValue", default(IPropertyAdapter) },
                                };
        }

        /// <summary>
        /// Gets the working context.
        /// </summary>
        /// <value>
        /// The working context.
        /// </value>
        public IWorkingContext WorkingContext { get; }

        /// <summary>
        /// Gets the properties properties.
        /// </summary>
        /// <returns>
        /// List that contains all properties names.
        /// </returns>
        public System.Collections.Generic.IList<System.String> Properties
        {
            get
            {
                // The name array is held only through a WeakReference, so it is rebuilt from the
                // keys once it has been collected.
                string[] propertyNames = null;
                if (m_PropertyNames != null)
                {
                    // Target becomes null once the array has been collected.
                    propertyNames = (string[])m_PropertyNames.Target;
                }

                // A name added later through the indexer shows up here only when the array is
                // rebuilt.
                if (propertyNames == null)
                {
                    propertyNames = new string[m_Adapters.Keys.Count];
                    m_Adapters.Keys.CopyTo(propertyNames, 0);
                    m_PropertyNames = new WeakReference(propertyNames);
                }

                return propertyNames;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PropertyAdapterBase"/> with the specified name.
        /// </summary>
        /// <value>
        /// The <see cref="PropertyAdapterBase"/>.
        /// </value>
        /// <param name="name">The name.</param>
        /// <returns>
        /// The code container.
        /// </returns>
        public virtual IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter result;
                // The result stays null both for unknown names and for registered names whose
                // adapter has not been built yet.
                m_Adapters.TryGetValue(name, out result);

                if (result == null)
                {
                    // Adapters are only built when the domain object is a block pin; for any other
                    // object type the indexer returns null.
                    if (m_DomainObject.GetObjectType().Id == UBlockPinTypeId)
                    {
                        // The pin wrapper and formatter are made on each build, but every built
                        // adapter is stored below, so each name is built once.
                        var pin = new UBlockPin(m_DomainObject);
                        var pinNameFormatter = new PinNameFormatter(pin, m_ParameterNameFormatter);

                        switch (name)
                        {
                            case "Target.ParameterNumber":
                                // forceAlwaysReadonly false lets the pin's own status decide
                                // whether the value can be edited.
                                result = this.CreatePinPropertyAdapter("Target.ParameterNumber", "ParameterNumber", typeof(string), false, pinNameFormatter);
                                break;
                            case "Target.ParameterText":
                                result = this.CreatePinPropertyAdapter("Target.ParameterText", "ParameterText", typeof(string), false, pinNameFormatter);
                                break;
                            case "Target.ObjectTooltip":
                                // The tooltip, the default value and the name entries are always
                                // read only.
                                result = this.CreatePinPropertyAdapter("Target.ObjectTooltip", null, typeof(string), true, pinNameFormatter);
                                break;
                            case "Target.PublishedStatusRadio":
                                // The radio and combo adapters differ only in their converter;
                                // both pick the Published text from pin.IsOutput.
                                result = new PinPublishedStatusPropertyAdapter(this, m_Pin, "Target.PublishedStatusRadio", new PublishedStatusConverterRadioButton(pin.IsOutput, m_TextProvider), m_TextProvider);
                                break;
                            case "Target.PublishedStatusCombo":
                                result = new PinPublishedStatusPropertyAdapter(this, m_Pin, "Target.PublishedStatusCombo", new PublishedStatusConverterComboBox(pin.IsOutput, m_TextProvider), m_TextProvider);
                                break;
                            case "Target.DefaultValue":
                                result = this.CreatePinPropertyAdapter("Target.DefaultValue", "DefaultValue", typeof(string), true, pinNameFormatter);
                                break;
                            case "Target.MinimumValue":
                                result = this.CreatePinPropertyAdapter("Target.MinimumValue", "ParamMinValue", typeof(string), false, pinNameFormatter);
                                break;
                            case "Target.MaximumValue":
                                result = this.CreatePinPropertyAdapter("Target.MaximumValue", "ParamMaxValue", typeof(string), false, pinNameFormatter);
                                break;
                            // These three names are not registered in the constructor; they are
                            // built on request and then added to the dictionary by the store
                            // below.
                            case "FunctionCharts.Name":
                                result = this.CreatePinPropertyAdapter("FunctionCharts.Name", null, typeof(string), true, pinNameFormatter);
                                break;
                            case "Target.OriginalName":
                                result = this.CreatePinPropertyAdapter("Target.OriginalName", null, typeof(string), true, pinNameFormatter);
                                break;
                            case "Target.PinTypeComment":
                                result = this.CreatePinPropertyAdapter(name, null, typeof(string), true, pinNameFormatter);
                                break;
                        }

                        if (result != null && m_Event != null)
                        {
                            result.PropertyChanged += this.OnPropertyChanged;
                        }
                    }
                }

                // Null is never stored, so a name that found no adapter is looked up again on the
                // next call.
                if (result != null)
                {
                    m_Adapters[name] = result;
                }

                return result;
            }

            set
            {
                // Any value is stored, including null or a new name, and it replaces an adapter
                // that was already built.
                m_Adapters[name] = value;
            }
        }

        /// <summary>
        /// Occurs when [object changed].
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add
            {
                // Adapters are hooked only when EventHelper.AddListener reports true; null entries
                // are skipped. Adapters built later are hooked by the indexer.
                if (EventHelper.AddListener(ref m_Event, value))
                {
                    foreach (var adapter in m_Adapters.Values)
                    {
                        if (adapter != null)
                        {
                            adapter.PropertyChanged += this.OnPropertyChanged;
                        }
                    }
                }
            }

            remove
            {
                // Unhooks only when EventHelper.RemoveListener reports true, mirroring the add
                // accessor.
                if (EventHelper.RemoveListener(ref m_Event, value))
                {
                    foreach (var adapter in m_Adapters.Values)
                    {
                        if (adapter != null)
                        {
                            adapter.PropertyChanged -= this.OnPropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the pin property adapter.
        /// </summary>
        /// <param name="propertyNameId">The property name id.</param>
        /// <param name="targetAttributeName">Name of the target attribute.</param>
        /// <param name="type">The type.</param>
        /// <param name="forceAlwaysReadonly">if set to <c>true</c> the status of the pin property will be ignored and a read only property adapter will be created.</param>
        /// <returns>
        /// A pin property adapter.
        /// </returns>
        protected abstract IPropertyAdapter CreatePinPropertyAdapter(string propertyNameId, string targetAttributeName, Type type, bool forceAlwaysReadonly, PinNameFormatter pinNameFormatter);

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs" /> instance containing the event data.</param>
        private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs eventArgs)
        {
            // The delegate is copied first so that a listener removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler listener = m_Event;
            if (listener != null)
            {
                // The adapter's property name is dropped; listeners receive only a generic change
                // of this container.
                listener(this, EventArgs.Empty);
            }
        }
    }
}
