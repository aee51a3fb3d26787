using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Adapter for combination of online and offline value
	/// </summary>
	internal class PropertyAdapterHybridValue : PropertyAdapterOnlineValue
	{
		#region m_Fields --------------------------------------------------------

		/// <summary>
		/// converts between string and BinaryData
		/// </summary>
		private readonly TypeConverter m_TypeConverter;
		/// <summary>
		/// whether to show offline value when online is not active
		/// </summary>
		private readonly bool m_ShowOffline;
		/// <summary>
		/// whether to use this value when the domain object has the test flag set
		/// </summary>
		private readonly bool m_UseForTest;
		/// <summary>
		/// whether to hide the value. Is used for VariableMembers, IOVariables
		/// </summary>
		private readonly bool m_HideNonBrowsableValue;

		/// <summary>
		/// Cached variable that references the domain object via external object list (or null).
		/// Only maintained when a client is connected.
		/// </summary>
		private IDomainObject m_ReferencingVariable;

		/// <summary>
		/// Whether the cached referencing variable is set (could still be null)
		/// </summary>
		private bool m_ReferencingVariableSet;

		#endregion Members

		#region Construction and destruction ------------------------------------

		/// <summary>
		/// Creates a HybridValue
		/// </summary>
		/// <param name="name">The name of the associated property.</param>
		/// <param name="domainObject">The target domain object for the adapter.</param>
		/// <param name="cycleType">The cycle type of observation.</param>
		/// <param name="showOffline">Whether to show offline value when online is not active.</param>
		/// <param name="useForTest">Whether to use this value when the domain object has the test flag set</param>
		public PropertyAdapterHybridValue(string name, IDomainObject domainObject,
			OnlineCycleType cycleType, bool showOffline, bool useForTest) :
			base(name, new OnlineValueIdentifier(domainObject), cycleType, typeof(string), null)
		{
			// The converter translates between the displayed string and the stored value of this
			// domain object.
			m_TypeConverter = new ValueTypeConverter(domainObject);
			m_ShowOffline = showOffline;
			m_UseForTest = useForTest;
			// io variables etc can hold references to variables defined elsewhere.
			m_HideNonBrowsableValue = DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.ExternalVariable.Type);
		}

		#endregion (Con||De)struktion

		#region Properties ------------------------------------------------------
		/// <summary>
		/// Writes the init value through SetValue, which applies the same rules as validation. The
		/// online value is refreshed before listeners are notified.
		/// </summary>
		public override void SetValueWithoutCommand(object value)
		{
			// alter current value
			IEsResult setResult = SetValue(false, value);
			if (!setResult.IsOK)
				throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, setResult);

			UpdateOnlineValue();

			OnPropertyChanged(true);
		}

		/// <summary>
		/// current value of the property
		/// </summary>
		/// <value>The current property value.</value>
		public override object PropertyValue
		{
			get
			{
				// Order: a live online value wins; a hidden external inout variable shows an empty
				// string; otherwise the init value is converted for display.
				var strValue = OnlineValue;
				if (strValue != null)
					return strValue;
				if (m_HideNonBrowsableValue && (!OfflineBrowsable()))
					return string.Empty;

				strValue = this.DomainObject.GetAttribute(DomainObjectIds.Common.Attributes.Value) as string;
				ValueFormatter.ConvertDisplayValue(this.DomainObject, true, ref strValue);
				return strValue;
			}
		}

		public override bool Browsable
		{
			get { return OnlineValue != null || OfflineBrowsable(); }
		}

		public override bool ReadOnly
		{
			// Read-only is decided by a check-only SetValue with null, so it follows the same
			// rules as editing.
			get { return (SetValue(true, null).Flags & ResultFlags.ReadOnly) != 0; }
		}

		public override TypeConverter TypeConverter
		{
			get
			{
				return m_TypeConverter ?? base.TypeConverter;
			}
		}
		#endregion Eigenschaften

		#region Methods ---------------------------------------------------------
		public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext,
			CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			bool result;
			if (OnlineValue == "?" && "?".Equals(inputValue))
			{
				// ugly special case that allowes "not changed" for forcing and writing
				// but produces an error when value was not changed
				errorInfo.ErrorState = ErrorState.Information;
				errorInfo.ErrorDescription = null;
				result = false;
			}
			else
			{
				IEsResult r = SetValue(true, inputValue);
				result = ApplyValidationResult(r, errorInfo);
			}
			// The adapter's own error state is merged in, keeping the more severe one. Example:
			// own text "A" and validation text "B" give "A<br/>----------<br/>B".
			if (ErrorState > errorInfo.ErrorState)
			{
				errorInfo.ErrorState = ErrorState;
			}
			if (ErrorState != ErrorState.NoError)
			{
				if (string.IsNullOrEmpty(errorInfo.ErrorDescription))
				{
					errorInfo.ErrorDescription = ErrorDescription;
				}
				else if (!string.IsNullOrEmpty(ErrorDescription))
				{
					errorInfo.ErrorDescription = ErrorDescription + "<br/>----------<br/>" +
						errorInfo.ErrorDescription;
				}
			}
			return result;
		}

		public override string GetOverrideName()
		{
			var baseResult = base.GetOverrideName();
			// The base name is used only while online is enabled. Otherwise "FromType" marks an
			// init value inherited from the type, when offline values are shown.
			if (baseResult != null && OnlineEnabled())
				return baseResult;
			if (m_ShowOffline && DomainObject is IVariable variable)
				if (variable.IsValueInherited(DomainObjectIds.Common.Attributes.Value))
					return "FromType";
			return null;
		}

		/// <summary>
		/// how the undotext for a setDomainAttribute will be built
		/// </summary>
		/// <param name="value">The value used as part of the undo text.</param>
		/// <returns>multi-language string</returns>
		protected override MultiLanguageString GetUndoText(object value)
		{
			return new MultiLanguageString("UndoValue", typeof(PropertyResource),
				new object[]
				{
					this.DomainObject.Name,
					value.ToString()
				});
		}

		protected override void EnableEvent()
		{
			// Online events only while online is enabled. Domain object changes are watched for
			// notification cycles or for the offline display.
			if (OnlineEnabled())
				base.EnableEvent();
			if (CycleType == OnlineCycleType.Notification || m_ShowOffline)
				this.DomainObject.ObjectChangedEvent += DomainObjectObjectChangedEvent;
		}

		protected override void DisableEvent()
		{
			// The cached referencing variable is dropped because it is kept only while listeners
			// are attached.
			ClearReferencingVariable();
			if (CycleType == OnlineCycleType.Notification || m_ShowOffline)
				this.DomainObject.ObjectChangedEvent -= DomainObjectObjectChangedEvent;
			base.DisableEvent();
		}
		#endregion Methoden

		#region m_Accessors ---------
		private bool ForTest()
		{
			var value = this.DomainObject.GetAttribute(DomainObjectIds.Common.Attributes.ForTest);
			return value != null && (bool)value;
		}

		private bool OnlineEnabled()
		{
			return CycleType != OnlineCycleType.None && (!m_UseForTest || ForTest());
		}

		private bool OfflineBrowsable()
		{
			return m_ShowOffline &&
				(this.DomainObject.ValidateValue(DomainObjectIds.Common.Attributes.Value, null).Flags
					& ResultFlags.Invisible) == 0;
		}

		private IEsResult SetValue(bool checkOnly, object value)
		{
			// Without an online value, an adapter that hides offline values accepts no edits.
			if (OnlineValue == null && !m_ShowOffline)
				return EsResult.ElementIsReadOnly;

			var isOnlineSet = OnlineProxy?.GetConnectionState() == ConnectionState.Connected;
			// While connected, edits go to the referencing variable if there is one, else to the
			// domain object.
			IDomainObject target = isOnlineSet ? GetReferencingVariable() ?? this.DomainObject : this.DomainObject;

			object editAllowed = target.GetAttribute(DomainObjectIds.Common.Attributes.Assignable);
			if (editAllowed == null || !(bool)editAllowed)
				return EsResult.ElementIsReadOnly;

			TypeDef type = TypeDef.Lookup(target.GetAttribute(DomainObjectIds.Common.Attributes.DataType));
			// Generic data types accept a value only when the target reports the
			// DynamicAttributeOnMotionControlVisu feature.
			if (type.IsGeneric && !ParameterizableAny())
				return EsResult.ElementHasNoValue;

			string daValue = value as string;
			// The display string is converted to stored form before validating or setting. The
			// result values are converted back afterwards.
			IEsResult r = ValueFormatter.ConvertDisplayValue(target, false, ref daValue);
			if (!EsResultHelper.IsNullOrOK(r))
				return r;

			r = checkOnly ?
				target.ValidateValue(DomainObjectIds.Common.Attributes.Value, daValue) :
				target.SetAttribute(DomainObjectIds.Common.Attributes.Value, daValue);
			ValueFormatter.ConvertResultValues(target, r);
			return r;
		}

		private void DomainObjectObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
		{
			if (e.Contains(DomainObjectIds.VariableMember.Relations.TypeIOVariable))
				ClearReferencingVariable();

			// A change of the init value matters only while no online value covers it.
			var recalcOnChange = (OnlineValue == null && e.Contains(DomainObjectIds.Common.Attributes.Value)) ||
				e.Contains(DomainObjectIds.Common.Attributes.DataTypeBounds) ||
				e.Contains(DomainObjectIds.Common.Attributes.Assignable) ||
				// AID_FCSymbol happens when the variable is made online by the workbench
				// In TIA Portal, various AF_EXTERNAL attributes will change instead
				e.Contains(15001) ||
				e.Contains(15002);

			// Toggling AID_ForTest switches the online subscription on or off, and the display is
			// always refreshed.
			if (CycleType != OnlineCycleType.None && m_UseForTest && e.Contains(DomainObjectIds.Common.Attributes.ForTest))
			{
				if (ForTest())
					base.EnableEvent();
				else
					base.DisableEvent();
				recalcOnChange = true;
			}

			if (recalcOnChange)
			{
				OnPropertyChanged(true);
			}
		}


		private IDomainObject GetReferencingVariable()
		{
			if (m_ReferencingVariableSet)
				return m_ReferencingVariable;

			IPropertyContainer props = DomainObject.GetService<IPropertyContainer>();

			var adapter = props?["FunctionCharts.ReferencingVariable"];
			IDomainObject result = adapter?.PropertyValue as IDomainObject;
			// The value is cached only while listeners exist. Without listeners no change events
			// arrive to clear a cached value that has gone stale.
			if (m_PropertyChanged.HasListeners)
			{
				m_ReferencingVariable = result;
				m_ReferencingVariableSet = true;
			}
			return result;
		}

		private void ClearReferencingVariable()
		{
			m_ReferencingVariable = null;
			m_ReferencingVariableSet = false;
		}

		private bool ParameterizableAny()
		{
			var meta = this.DomainObject.GetService<ITargetMeta>();
			return meta is object && ((meta.Features & TargetFeatures.ParameterizableAny) != 0);
		}
		#endregion
	}

	/// <summary>
	/// Adapter for Symbols and Icons
	/// </summary>
	internal sealed class PropertyAdapterIcon : PropertyAdapterObjectInfo
	{
		#region m_Fields --------------------------------------------------------

		private ImageResource m_Icon;

		#endregion Members

		#region Construction and destruction ------------------------------------

		public PropertyAdapterIcon(string name, IDomainObject domainObject) :
			base(name, domainObject, DomainObjectIds.Common.ObjectInfo.Icon, typeof(ImageResource), null)
		{
		}

		public PropertyAdapterIcon(string name, IDomainObject domainObject, ImageResource icon) :
			this(name, domainObject)
		{
			m_Icon = icon;
		}
		#endregion (Con||De)struktion

		#region Properties ------------------------------------------------------

		public override object PropertyValue
		{
			get
			{
				// Fallback order: explicit icon, object info icon, target default icon, then the
				// catalog folder image.
				return m_Icon ?? GetValueFromObjectInfo() as ImageResource ?? TargetMeta.GetDefaultObjectIcon(m_DomainObject) ??
					SharedResources.GetImage("IconCatalogFolder");
			}
		}

		#endregion Eigenschaften
	}
}
