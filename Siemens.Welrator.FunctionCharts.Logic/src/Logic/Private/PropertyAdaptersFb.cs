/*
 * Property adapters that bind a named property to a domain object and change notifications back to
 * listeners. PropertyAdapterDomain reads and writes one attribute, and takes visibility and
 * writability from the flags of a null-value validation. PropertyAdapterDomainConv only swaps in
 * its own type converter. PropertyAdapterMainMember forwards to another adapter, chosen again
 * whenever the variable's data type, its linked member or its provider changes.
 * PropertyAdapterInstanceOrType pairs an instance adapter with a type adapter: it reads from the
 * type while the instance value is empty, and it always writes to the instance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Attributes;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.ES;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Base class for all domain object property adapters
	/// </summary>
	internal class PropertyAdapterDomain : PropertyAdapterBase
	{
		#region m_Fields --------------------------------------------------------

		/// <summary>
		/// the domain target object of the adapter
		/// </summary>
		protected readonly IDomainObject m_DomainObject;

		/// <summary>
		/// the ID of the attribute represented by the adapter
		/// </summary>
		protected readonly int m_AttributeId;

		/// <summary>
		/// the ID of the undo text used when a property is changed
		/// </summary>
		protected readonly string m_UndoTextId;

		/// <summary>
		/// listen also for environment events
		/// </summary>
		protected readonly bool m_ListenForEnvEvents;

		#endregion Members

		#region Construction and destruction ------------------------------------

		/// <summary>
		/// A null undoTextId makes the adapter read-only: writes and validation then report
		/// ElementIsReadOnly, ReadOnly is true and GetUndoText returns null.
		/// </summary>
		public PropertyAdapterDomain(string name, IDomainObject domainObject,
			int attributeId, Type type, string undoTextId) :
			base(name, type)
		{
			m_DomainObject = domainObject;
			m_AttributeId = attributeId;
			m_UndoTextId = undoTextId;
		}

		/// <summary>
		/// Environment events are only heard when this overload is given true; the other
		/// constructor leaves the flag false.
		/// </summary>
		public PropertyAdapterDomain(string name, IDomainObject domainObject,
			int attributeId, Type type, string undoTextId, bool listenForEnvEvents) :
			this(name, domainObject, attributeId, type, undoTextId)
		{
			m_ListenForEnvEvents = listenForEnvEvents;
		}

		#endregion (Con||De)struktion

		#region Properties ------------------------------------------------------

		/// <summary>
		/// the object to which the property belongs
		/// </summary>
		public override object PropertyOwner
		{
			get
			{
				return m_DomainObject;
			}
		}

		/// <summary>
		/// The attribute is written straight to the domain object, with no undo command. A failed
		/// result, including the read-only case for a null undo text ID, throws before listeners
		/// are told of any change.
		/// </summary>
		public override void SetValueWithoutCommand(object value)
		{
			// alter current value
			IEsResult setResult =
				((m_UndoTextId != null) ?
				 m_DomainObject.SetAttribute(m_AttributeId, value) :
				 EsResult.ElementIsReadOnly);
			if (!setResult.IsOK)
				throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, setResult);

			OnPropertyChanged(false);
		}

		/// <summary>
		/// the current value of the property
		/// </summary>
		/// <value>current property value</value>
		public override object PropertyValue
		{
			get
			{
				// A null attribute falls back to the base value. A bool is hidden when the
				// property is not browsable, so a true attribute with the Invisible flag set
				// yields null.
				object value = m_DomainObject.GetAttribute(m_AttributeId);
				return value == null ? base.PropertyValue : value is bool && !Browsable ? null : value;
			}
		}

		public override bool Browsable
		{
			get
			{
				// Validating a null value is used only to read the visibility flags for the
				// attribute, not to check any input.
				return (m_DomainObject.ValidateValue(m_AttributeId, null).Flags
					& ResultFlags.Invisible) == 0;
			}
		}

		public override bool ReadOnly
		{
			get
			{
				// Read-only when there is no undo text ID, or when the domain object reports the
				// ReadOnly flag for this attribute.
				return m_UndoTextId == null ||
					(m_DomainObject.ValidateValue(m_AttributeId, null).Flags
					& ResultFlags.ReadOnly) != 0;
			}
		}

		public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext,
			CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			// The converted value is validated when conversion gives one; otherwise the raw input
			// is passed through.
			var result = m_UndoTextId == null ? EsResult.ElementIsReadOnly :
				m_DomainObject.ValidateValue(m_AttributeId, TryConvertValue(inputValue) ?? inputValue);
			return ApplyValidationResult(result, errorInfo);
		}

		/// <summary>
		/// how the undotext for a setDomainAttribute will be built
		/// </summary>
		/// <returns>MultiLanguageString</returns>
		protected override MultiLanguageString GetUndoText(object value)
		{
			// The undo text is formatted with the object's name and the new value, and a null
			// value is shown as an empty string.
			return m_UndoTextId == null ? null :
				new MultiLanguageString(m_UndoTextId, typeof(PropertyResource),
					new object[]
					{
						m_DomainObject.Name,
						value == null ? (string.Empty) : value,
					});
		}

		/// <summary>
		/// what is to do when property changed event is enabled first time
		/// </summary>
		protected override void EnableEvent()
		{
			// Deleted objects get no subscriptions. The representative is looked up again in
			// DisableEvent rather than stored.
			if (!m_DomainObject.IsDeleted)
			{
				m_DomainObject.ObjectChangedEvent += OnObjectChanged;
				if (m_ListenForEnvEvents &&
					m_DomainObject.GetRepresentative() is IRepresentative representative)
				{
					representative.EnvironmentChangedEvent += Representative_EnvironmentChangedEvent;
				}
			}
		}

		/// <summary>
		/// what is to do when property changed event is disabled last time
		/// </summary>
		protected override void DisableEvent()
		{
			if (m_ListenForEnvEvents &&
				m_DomainObject.GetRepresentative() is IRepresentative representative)
			{
				representative.EnvironmentChangedEvent -= Representative_EnvironmentChangedEvent;
			}
			m_DomainObject.ObjectChangedEvent -= OnObjectChanged;
		}

		/// <summary>
		/// what is to do when an object changed event was raised
		/// </summary>
		protected virtual void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
		{
			// Only changes that include this adapter's attribute raise a notification; other
			// attribute changes on the same object are ignored.
			if (e.Contains(m_AttributeId))
				OnPropertyChanged(true);
		}

		private void Representative_EnvironmentChangedEvent(object sender, EventArgs e)
		{
			// Any environment change is treated as a possible change of this property's value.
			OnPropertyChanged(true);
		}

		#endregion Eigenschaften
	}

	/// <summary>
	/// PropertyAdapter with domain object as target and internal attribute ID
	/// </summary>
	/// <remarks>
	/// currently used only in input/output/inout/local variables adapters
	/// </remarks>
	internal class PropertyAdapterDomainConv : PropertyAdapterDomain
	{
		#region m_Fields --------------------------------------------------------

		/// <summary>
		/// Converting type of the PA if different from adapeted attribute, or null
		/// </summary>
		protected readonly TypeConverter m_TypeConverter;

		#endregion Members

		#region Construction and destruction ------------------------------------

		public PropertyAdapterDomainConv(string name, IDomainObject domainObject,
			int attributeId, Type type, string undoTextId, TypeConverter typeConverter) :
			base(name, domainObject, attributeId, type, undoTextId)
		{
			this.m_TypeConverter = typeConverter;
		}

		public PropertyAdapterDomainConv(string name, IDomainObject domainObject,
			int attributeId, Type type, string undoTextId, TypeConverter typeConverter,
			bool listenForEnvEvents) :
			base(name, domainObject, attributeId, type, undoTextId, listenForEnvEvents)
		{
			this.m_TypeConverter = typeConverter;
		}

		#endregion (Con||De)struktion

		#region Properties ------------------------------------------------------

		public override TypeConverter TypeConverter
		{
			get
			{
				// Falls back to the base converter when none was passed to the constructor.
				return m_TypeConverter ?? base.TypeConverter;
			}
		}
		#endregion Eigenschaften
	}

	/// <summary>
	/// Adapter for structure variables
	/// </summary>
	internal sealed class PropertyAdapterMainMember : PropertyAdapterBridge, IWiringEditorLayoutOverride
	{
		#region m_Fields --------------------------------------------------------

		/// <summary>
		/// target object of the adapter
		/// </summary>
		private readonly IDomainObject m_Variable;
		/// <summary>
		/// own adapter
		/// </summary>
		private readonly IPropertyAdapter m_OwnAdapter;
		/// <summary>
		/// provider of variables main member
		/// </summary>
		private IMainMemberProvider m_MainMemberProvider;

		#endregion Members

		#region Construction and destruction ------------------------------------

		/// <summary>
		/// ownAdapter is the source whenever the variable is not a structure or no main member
		/// adapter can be found.
		/// </summary>
		public PropertyAdapterMainMember(string name, IDomainObject variable, IPropertyAdapter ownAdapter) :
			base(name)
		{
			m_Variable = variable;
			m_OwnAdapter = ownAdapter;
		}

		#endregion (Con||De)struktion

		#region Properties ------------------------------------------------------

		public override object PropertyOwner
		{
			get
			{
				return m_Variable;
			}
		}		
		#endregion Eigenschaften

		#region Public methods --------------------------------------------------

		public string GetOverrideName()
		{
			// The override name comes from whichever adapter is the current source, or null if
			// that source does not supply one.
			return (Source as IWiringEditorLayoutOverride)?.GetOverrideName();
		}

		#endregion Methoden

		#region Private methods -------------------------------------------------

		/// <summary>
		/// The variable's change event is hooked first. The provider is fetched and hooked only for
		/// structures, and the base enabling runs last.
		/// </summary>
		protected override void EnableEvent()
		{
			if (m_Variable.IsDeleted)
				return;
			m_Variable.ObjectChangedEvent += Variable_ObjectChangedEvent;
			if (IsStruct())
			{
				m_MainMemberProvider = GetMainMemberProvider();
				if (m_MainMemberProvider != null)
					m_MainMemberProvider.MainMemberChangedEvent += Provider_MainMemberChangedEvent;
			}
			base.EnableEvent();
		}

		/// <summary>
		/// The provider reference is cleared, so the next EnableEvent fetches it again for the
		/// current data type.
		/// </summary>
		protected override void DisableEvent()
		{
			base.DisableEvent();
			m_Variable.ObjectChangedEvent -= Variable_ObjectChangedEvent;
			if (m_MainMemberProvider != null)
			{
				m_MainMemberProvider.MainMemberChangedEvent -= Provider_MainMemberChangedEvent;
				m_MainMemberProvider = null;
			}
		}

		/// <summary>
		/// For a structure, the main member's property container is searched for an adapter with
		/// the same property name. If there is none, the own adapter is used.
		/// </summary>
		protected override IPropertyAdapter DetermineSource()
		{
			if (IsStruct())
			{
				var parameter = GetMainMember();
				if (parameter.GetService<IPropertyContainer>() is IPropertyContainer container &&
					container[PropertyName] is IPropertyAdapter pa)
				{
					return pa;
				}
			}
			return m_OwnAdapter;
		}

		private bool IsStruct()
		{
			var dataType = m_Variable.GetAttribute(DomainObjectIds.Common.Attributes.DataType);
			// Only an IecDataType equal to DT_STRUCT counts; a null or other-typed attribute
			// yields false.
			return dataType is IecDataType && (IecDataType)dataType == IecDataType.DT_STRUCT;
		}

		private IMainMemberProvider GetMainMemberProvider()
		{
			// A provider cached by EnableEvent is reused; otherwise one is asked from the
			// TargetSystem service, which may give null.
			return m_MainMemberProvider ?? m_Variable.GetService<TargetSystem>()?.GetMainMemberProvider(m_Variable);
		}

		private IDomainObject GetMainMember()
		{
			var mainMemberProvider = GetMainMemberProvider();
			if (mainMemberProvider != null)
			{
				// Using a provider?
				IDomainObject mainMember = mainMemberProvider.GetMainMember();
				if (mainMember != null)
				{
					// A provider may only return a VariableMember or an ExternalVariable; any
					// other object type throws FunctionChartException. A null main member is
					// passed on unchecked.
					int typeID = mainMember.GetObjectType().Id;
					if (typeID != DomainObjectIds.VariableMember.Type
						&& typeID != DomainObjectIds.ExternalVariable.Type)
						throw new FunctionChartException("IMainMemberProvider.GetMainMember: Returned object must be of type VariableMember or IOVariable");
				}
				return mainMember;
			}
			else
			{
				// Using the standard ES-2.0 search method
				return m_Variable.GetFirstLinkedObject(DomainObjectIds.VariableMember.Relations.TypeIOVariable);
			}
		}

		private void Variable_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
		{
			// A data type change always re-selects the source. A change of the linked member
			// relation only matters when no provider is in use, because the provider then decides
			// the main member itself.
			if (e.Contains(DomainObjectIds.Common.Attributes.DataType) ||
				m_MainMemberProvider == null && e.Contains(DomainObjectIds.VariableMember.Relations.TypeIOVariable))
				Source = DetermineSource();
		}

		private void Provider_MainMemberChangedEvent(object sender, EventArgs e)
		{
			// The provider reports a new main member, so the source is chosen again.
			Source = DetermineSource();
		}

		#endregion Private methods
	}

	/// <summary>
	/// Adapter for member variables in FB instance or FB type ovrride inputs with fallback to type
	/// </summary>
	internal class PropertyAdapterInstanceOrType :
		IPropertyAdapter, IServiceProvider, IPromptTextServiceProvider
	{
		#region Constructor -----------------------------------------------------

		/// <summary>
		/// create aggregation
		/// </summary>
		/// <param name="name">name of property to adapt</param>
		/// <param name="paInstance">PA for instance member</param>
		/// <param name="paType">PA for instance of</param>
		public PropertyAdapterInstanceOrType(string name, IPropertyAdapter paInstance, IPropertyAdapter paType)
		{
			m_paName = name;
			m_paInstance = paInstance;
			m_paType = paType;
		}

		#endregion

		#region IServiceProvider implementation

		/// <summary>
		/// Prompt text is served by this object, and validation by the instance adapter. Other
		/// services come first from the adapter chosen by the instance value, then from the
		/// instance adapter.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPromptTextServiceProvider))
			{
				return this;
			}

			if (serviceType == typeof(IPropertyValidateValue))
			{
				return m_paInstance.GetService(serviceType);
			}

			object service = GetPropertyAdapterInstanceOrType().GetService(serviceType);
			if (service == null)
				service = m_paInstance.GetService(serviceType);
			return service;
		}

		#endregion

		#region IPropertyAdapter Members

		/// <summary>
		/// Browsable, Enable, ReadOnly, PropertyOwner, PropertyType and TypeEditor all describe the
		/// instance property, even while the value shown comes from the type.
		/// </summary>
		public bool Browsable
		{
			get { return m_paInstance.Browsable; }
		}

		public bool Enable
		{
			get { return m_paInstance.Enable; }
		}

		public bool ReadOnly
		{
			get { return m_paInstance.ReadOnly; }
		}

		public string PropertyName
		{
			get { return m_paName; }
		}

		public object PropertyOwner
		{
			get { return m_paInstance.PropertyOwner; }
		}

		public Type PropertyType
		{
			get { return m_paInstance.PropertyType; }
		}

		public virtual object PropertyValue
		{
			get
			{
				// The value is read from the type adapter while the instance value is empty, and
				// from the instance adapter otherwise.
				var pa = GetPropertyAdapterInstanceOrType();

				return pa != null ? pa.PropertyValue : null;
			}
			set
			{
				// Writes always go to the instance adapter, so entering a value stops the fallback
				// to the type.
				m_paInstance.PropertyValue = value;
			}
		}

		public virtual TypeConverter TypeConverter
		{
			get
			{
				var pa = GetPropertyAdapterInstanceOrType();
				return pa != null ? pa.TypeConverter	: null;
			}
		}

		public object TypeEditor
		{
			get { return m_paInstance.TypeEditor; }
		}

		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
		{
			// The handler is added to both adapters, because a change of either one can change the
			// displayed value.
			add
			{
				m_paInstance.PropertyChanged += value;
				m_paType.PropertyChanged += value;
			}
			remove
			{
				m_paInstance.PropertyChanged -= value;
				m_paType.PropertyChanged -= value;
			}
		}

		#endregion

		#region Public methods --------------------------------------------------

		public void SetValueWithoutCommand (object value)
		{
			m_paInstance.SetValueWithoutCommand(value);
		}

		#endregion

		#region IPromptTextServiceProvider Members

		object IPromptTextServiceProvider.GetPromptText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo)
		{
			// The type's value is shown as a prompt text, and a null or non-string type value
			// becomes an empty string.
			return new MultiLanguageString(m_paType.PropertyValue as string ?? string.Empty, cultureInfo);
		}

		bool IPromptTextServiceProvider.IsPromptText(ITypeDescriptorContext typdeDescriptorContext)
		{
			// This uses the same emptiness test as GetPropertyAdapterInstanceOrType, so the prompt
			// is shown exactly while the type value is being displayed.
			return string.IsNullOrEmpty(m_paInstance.PropertyValue as string);
		}

		#endregion

		#region Protected methods ------------------------------------------------

		/// <summary>
		/// Get PropertyAdapter for the Type or for the Instance
		/// </summary>
		protected IPropertyAdapter GetPropertyAdapterInstanceOrType()
		{
			// An instance value that is null, an empty string or not a string at all counts as
			// empty, so for example "" or an integer value selects m_paType.
			if (string.IsNullOrEmpty(m_paInstance.PropertyValue as string))
				return m_paType;
			else
				return m_paInstance;
		}

		#endregion
		#region Fields ----------------------------------------------------------

		private readonly string m_paName;
		private readonly IPropertyAdapter m_paInstance;
		private readonly IPropertyAdapter m_paType;

		#endregion
	}
}
