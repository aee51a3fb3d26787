using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	using Meta = Siemens.Automation.ObjectFrame.ES_ATTRIBUTES;
	using R = Siemens.Welrator.FunctionCharts.Logic.Resources;

	using Private;

	/// <summary>
	/// Base class of grid objects.
	/// </summary>
	internal abstract class TrendViewGridObjectBase : DomainGridObjectBase
	{
		// Core object associated to the grid object
		private ICoreObject m_CoreObject;

		private ArrayList m_Itemlist;

		/// <summary>
		/// The ForTest adapter and its flag are set together in EnableOnForTestChanged and reset
		/// together in DisableOnForTestChanged, so the handler is subscribed at most once and can
		/// be removed on dispose.
		/// </summary>
		private IPropertyAdapter m_ForTestPropertyAdapter;
		private bool m_ForTestChangedEnabled;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrendViewGridObjectBase"/> class.
		/// </summary>
		/// <param name="coreObject">coreObject associated to the grid object.</param>
		/// <param name="policy">policy.</param>
		/// <param name="parentItem">parent of the grid object.</param>
		/// <param name="parentCollection">parent collection.</param>
		/// <param name="domainGridContext">The domain grid context for the collection which will be created for this object (if the object is structured).
		/// This may contain properties or associated objects.</param>
		/// <param name="domainGridFactory">The domain grid factory for the collection which will be created for this object (if the object is structured).</param>
		public TrendViewGridObjectBase(ICoreObject coreObject, string policy, IDomainGridObject parentItem, DomainGridCollectionCoreObjects parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
			: base(null, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
		{
			// A null core object leaves m_CoreObject null and skips the property container lookup.
			// The base always gets null here, so this class keeps its own reference.
			if (coreObject == null)
			{
				return;
			}

			m_CoreObject = coreObject;

			PropertyContainer = Tools.GetPropertyContainer(coreObject);

			if (PropertyContainer == null)
			{
				string msg = string.Format("TrendViewGridObjectBase Constructor: no Property Adapter found for '{0}'", coreObject.ToString());
			}
		}

		/// <summary>
		/// Gets the core object.
		/// </summary>
		/// <value>The core object.</value>
		public ICoreObject CoreObject
		{
			get { return m_CoreObject; }
		}

		#region IServiceProvider methods

		/// <summary>
		/// Only IDomainContext is answered here. It wraps CoreObject, with the object linked under
		/// id 70501 as target, or a null target when CoreObject maps to no domain object. All other
		/// services come from the base.
		/// </summary>
		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IDomainContext))
			{
				IDomainObject domainObject = Tools.MapToDomainObject(CoreObject);
				IDomainObject target = (domainObject != null) ? domainObject.GetLinkedObject(70501) : null;
				return new DomainContext(CoreObject, null, null, target);
			}

			return base.GetService(serviceType);
		}

		#endregion

		#region DomainGridObjectBase methods

		/// <summary>
		/// The ForTest handler is unsubscribed first. The finally block makes sure the base still
		/// disposes if this cleanup throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				DisableOnForTestChanged();

				if (m_Itemlist != null)
				{
					m_Itemlist.Clear();
					m_Itemlist = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// A third party (e.g. webcache extension) provides tooltip information which will be displayed in a non-default way.
		/// This information is fed into the sorting mechanism of the resource structured user control.
		/// </summary>
		/// <param name="attributeId">The identifier of the attribute.</param>
		/// <returns>Any object used by the sorting mechanism, for example a string. This method never returns null.</returns>
		public override string GetCascadedTooltip(string attributeId)
		{
			// Always empty and never null, as the contract above requires.
			return String.Empty;
		}

		/// <summary>
		/// Returns the current state of the specified attribute.
		/// </summary>
		/// <param name="attributeId">The identifier of the attribute.</param>
		public override long GetAttributeState(string attributeId)
		{
			long retVal = 0;

			// Only Name and OnlineValue get a non-zero state. The OnlineValue state depends on the
			// watched variable.
			switch (attributeId)
			{
				case Meta.ICoreAttributes.Name:
					retVal = 12;
					break;
				case CsAttribs.OnlineValue:
					retVal = GetValueAttributeState(PropertyContainer[attributeId]);
					break;
				default:
					retVal = 0;	// TA 874114 no application specific attribute states		
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Returns the attribute value of the specified attribute.
		/// </summary>
		/// <param name="attributeId">The identifier of the attribute.</param>
		public override object GetAttribute(string attributeId)
		{
			// Null for any id other than the two icon ids, and for StatementIcon when there is no
			// container or no Icon adapter.
			object retVal = null;

			switch (attributeId)
			{
				case "StatementIcon":
					if (PropertyContainer == null)
					{
						break;
					}
					IPropertyAdapter paIcon = PropertyContainer["Icon"];
					if (paIcon == null)
					{
						break;
					}
					retVal = paIcon.PropertyValue;
					break;

				case "UnknownStatementIcon":
					retVal = new ImageResource(Assembly.GetExecutingAssembly(), "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource", "IconUnknownStatement");
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Returns the current string representation of the specified attribute.
		/// </summary>
		/// <param name="attributeId">The identifier of the attribute.</param>

		public override string GetStringAttribute(string attributeId)
		{
			// No performance optimization needed because attribute values
			// only be requested if displayed in information area
			string retVal = String.Empty;

			// Known sortable and common attributes return null. OfflineValue and Value keep the
			// empty string. Unknown ids return a marker text that names the id.
			switch (attributeId)
			{
				// sorting arguments
				case Meta.ICoreAttributes.Name:
				case CsAttribs.Min:
				case CsAttribs.Max:
				case CsAttribs.Unit:
				case CsAttribs.Position:
				case CsAttribs.CurveColor:
				case CsAttribs.Emphasis:
				case CsAttribs.CycleTime:
					retVal = null;
					break;

				// other common attributes
				case CsAttribs.Type:
				case CsAttribs.ForTest:
				case CsAttribs.Comment:
				case CsAttribs.SectionType:
				case CsAttribs.ForcingEnabled:
				case CsAttribs.ForcingActive:
				case CsAttribs.ForceValue:
					retVal = null;
					break;

				case CsAttribs.OnlineValue:
					// Reading OnlineValue is what subscribes to ForTest changes, so the handler
					// exists only after the online value has been requested. Repeat calls do
					// nothing.
					EnableOnForTestChanged();
					retVal = String.Empty;
					break;

				case CsAttribs.OfflineValue:
					// return default property value
					break;

				case CsAttribs.Value:
					// return default property value
					break;

				default:
					retVal = "-->attribute '" + attributeId + "' unknown";
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Returns the children of parent item.
		/// </summary>
		/// <param name="policy">The policy for the collection.</param>
		/// <param name="domainGridContext">The domain grid context for the collection to be returned.
		/// This may contain properties or associated objects.</param>
		/// <returns></returns>
		public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
		{
			// A non-empty previous collection is cleared before it is replaced. Every call returns
			// a fresh collection whose context is this core object.
			if (DomainGridCollection != null && DomainGridCollection.Count > 0)
			{
				DomainGridCollection.Clear();
				DomainGridCollection = null;
			}

			DomainGridCollection = new DomainGridCollectionCoreObjects(m_ParentCollection.WorkingContext, m_Policy, m_DomainGridContext, m_DomainGridFactory);
			DomainGridCollection.Context = m_CoreObject;
			return DomainGridCollection;
		}

		/// <summary>
		/// Sets the attribute string.
		/// </summary>
		/// <param name="attributeId">The attribute id.</param>
		/// <param name="value">The string value.</param>
		public override void SetStringAttribute(string attributeId, string value)
		{
		}

		/// <summary>
		/// Returns the type of the specified attribute.
		/// </summary>
		/// <param name="attributeId">The identifier of the attribute.</param>
		public override Type GetAttributeType(string attributeId)
		{
			// Null for any attribute not listed.
			switch (attributeId)
			{
				case Meta.ICoreAttributes.Name:
				case CsAttribs.Unit:
				case CsAttribs.SectionType:
					return typeof(string);
				
				case CsAttribs.Min:
				case CsAttribs.Max:
					return typeof(double);

				case CsAttribs.Position:
					return typeof(AxisPosition);

				case CsAttribs.CurveColor:
					return typeof(Color);
			}

			return null;
		}

		/// <summary>
		/// The duplicate checks come first. If the watch table or the target axis already holds the
		/// dragged variable, the drop is refused before any type check.
		/// </summary>
		public override void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			// check watch table contain the opc item and new variable which would be added to watch table
			if (TrendWatchHelper.DoWatchTableContainVariable(targetObject, formatterCache))
			{
				dragEventArgs.Effect = DragDropEffects.None;
				return;
			}

			// check witch table contain the opc item and new axis curve which would be created from opc item
			if (TrendWatchHelper.DoAxisContainVariable(GetTargetAxis(targetObject), formatterCache))
			{
				dragEventArgs.Effect = DragDropEffects.None;
				return;
			}

			IDomainContext domainContext = Tools.GetService<IDomainContext>(targetObject);
			ICoreObject target = Tools.GetTarget(domainContext, false);

			// Digital axes and curves accept only BOOL variables. For anything else Effect is left
			// as it arrived, and the base is not consulted.
			if (IsTargetAxisOrCurveDigital(targetObject))
			{
				// KeyState bit 8 is the CTRL key. Without CTRL, and when the source allows it, the
				// drop moves; otherwise it copies.
				if (TrendWatchHelper.IsVariableTypeBool(formatterCache, target))
				{
					// move copyable by default - may be influenced by key states
					if ((dragEventArgs.KeyState & 8) == 0
						&& (dragEventArgs.AllowedEffect & DragDropEffects.Move) != 0)
					{
						dragEventArgs.Effect = DragDropEffects.Move;
					}
					else
					{
						// Move not possible, e.g. because the source is read-only => use copy
						dragEventArgs.Effect = DragDropEffects.Copy;
					}
				}
			}
			else
			{
				// Watch tables always copy. Analog axes and curves take non-BOOL variables only,
				// with the same CTRL rule as above. A BOOL variable on such a target leaves Effect
				// untouched.
				TrendWatchHelper.DropTargetElement dropTarget = TrendWatchHelper.GetDropTargetType(targetObject);
				if (TrendWatchHelper.IsSupportedVariable(formatterCache, TrendWatchHelper.GetViewKind(targetObject), dropTarget, target))
				{
					if (TrendWatchHelper.IsWatchTableGridObject(targetObject))
					{
						dragEventArgs.Effect = DragDropEffects.Copy;
					}
					else
					{
						// move copyable by default - may be influenced by key states
						if (!TrendWatchHelper.IsVariableTypeBool(formatterCache, target))
						{
							if ((dragEventArgs.KeyState & 8) == 0
								&& (dragEventArgs.AllowedEffect & DragDropEffects.Move) != 0)
							{
								dragEventArgs.Effect = DragDropEffects.Move;
							}
							else
							{
								// Move not possible, e.g. because the source is read-only => use copy
								dragEventArgs.Effect = DragDropEffects.Copy;
							}
						}
					}
				}
				else
				{
					// Unsupported variables fall back to the base drag handling.
					base.DoDragOver(targetObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
				}
			}
		}

		/// <summary>
		/// Only drops onto rows of this class that have a core object are handled. Any other target
		/// returns without effect.
		/// </summary>
		public override void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			ICoreObject target = null;
			TrendViewGridObjectBase gridObjectBase = targetObject as TrendViewGridObjectBase;
			if ((gridObjectBase != null) && (gridObjectBase.CoreObject != null))
			{
				target = gridObjectBase.CoreObject;

				if (target != null)
				{
					// drop target on watch entry - use the parent (watch table) for adding watch values.
					if (Tools.IsTypeOf(target, WatchEntryData.TypeId))
					{
						target = target.GetParent();
					}
					// drop target on curve - use the parent (axis) for adding watch values.
					else if (Tools.IsTypeOf(target, CurveData.TypeId))
					{
						target = target.GetParent();
					}
				}
			}

			if (target == null)
			{
				return;
			}

			// Dragged curves take precedence over dragged variables. Only one of the two lists is
			// used per drop.
			IList<IDomainObject> list = new List<IDomainObject>();
			IList<IDomainObject> variables = TrendWatchHelper.DragDropGetVariables(formatterCache);
			IList<ICoreObject> curves = TrendWatchHelper.DragDropGetCurveObject(formatterCache);

			if (curves.Count > 0)
			{
				// only curves are supported
				for (int i = 0; i < curves.Count; i++)
				{
					IDomainObject variable = TrendWatchHelper.WatchValueGetVariable(curves[i]);
					// A moved curve is rehomed only when the target is an axis; a move onto any
					// other target does nothing for that curve. A copy collects the curve's
					// variable to be added below.
					if (dragEventArgs.Effect == DragDropEffects.Move)
					{
						if (TrendWatchHelper.IsAxisObject(target))
						{
							TrendViewGridObjectBase gridObject= targetObject as TrendViewGridObjectBase;
							ICoreObject tempObjct = gridObject.CoreObject;
							TrendWatchHelper.AxisMoveCurveCommand(variable, curves[i], tempObjct);
						}
					}
					else
					{
						list.Add(variable);
					}
				}
			}
			else if (variables.Count > 0)
			{
				TrendWatchHelper.DropTargetElement dropTarget = TrendWatchHelper.GetDropTargetType(targetObject);

				foreach (IDomainObject variable in variables)
				{
					// Each variable is filtered against the view kind and drop element.
					// Unsupported ones are left out without notice.
					if (TrendWatchHelper.IsSupportedVariable(variable, TrendWatchHelper.GetViewKind(targetObject), dropTarget))
					{
						list.Add(variable);
					}
				}
			}

			// All collected variables are added with one command. An empty list adds nothing.
			if (list.Count > 0)
			{
				TrendWatchHelper.AddWatchValuesCommand(list, target, null);
			}
		}

		/// <summary>
		/// Initiates a DragDrop-Operation - called before the drag operation starts.
		/// This allows to prepare the import/copying of the data to clipboard before the drag operation starts.
		/// It also allows to cancel the drag operation.
		/// </summary>
		/// <param name="formatterCache">Provides all the formatters for the clipboard.</param>
		/// <returns>An object that tells the drag source the type of drag operation to perform (default is 'None')</returns>
		public override DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
		{
			// Stays None when the core object has no clipboard source or no formatter cache is
			// given.
			DragDropEffects retVal = DragDropEffects.None;
			IClipboardSource clipboardSource = Tools.GetService<IClipboardSource>(m_CoreObject);
			if (clipboardSource != null && formatterCache != null)
			{
				retVal = clipboardSource.DoBeginDrag(formatterCache);
			}
			return retVal;
		}

		/// <summary>
		/// Copies this grid object and its properties to clipboard or object directory.
		/// </summary>
		/// <param name="formatterCache">formatterCache.</param>
		/// <param name="byRef">Controls whether the data must be validatable (e.g. because it is a copy-reference or as-type).</param>
		public override void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
		{
			if (formatterCache == null)
			{
				return;
			}
			// Copies the watched variable, not this row's own object. Rows with no variable
			// provide nothing.
			IDomainObject variable = TrendWatchHelper.WatchValueGetVariable(m_CoreObject);
			if (variable != null)
			{
				IClipboardSource clipboardSource = Tools.GetService<IClipboardSource>(variable);
				if (clipboardSource != null)
				{
					clipboardSource.ProvideCopyData(formatterCache, byRef);
				}
			}
		}

		/// <summary>
		/// Cuts this grid object and its properties to clipboard or object directory.
		/// </summary>
		/// <param name="formatterCache">formatterCache.</param>
		/// <param name="byRef">Controls whether the data must be validatable (e.g. because it is a copy-reference or as-type).</param>
		public override void ProvideCutData(IFormatterCache formatterCache, bool byRef)
		{
			if (formatterCache == null)
			{
				return;
			}
			// Like copy, this hands the watched variable's data to the formatter cache.
			IDomainObject variable = TrendWatchHelper.WatchValueGetVariable(m_CoreObject);
			if (variable != null)
			{
				IClipboardSource clipboardSource = Tools.GetService<IClipboardSource>(variable);
				if (clipboardSource != null)
				{
					clipboardSource.ProvideCopyData(formatterCache, byRef);
				}
			}
		}

		/// <summary>
		/// Tells if the attribute is supported for autofill action.
		/// </summary>
		/// <param name="attributeId">The id of attribute.</param>
		/// <returns>
		/// True if the attribute is supported for autofill action.
		/// </returns>
		public override bool IsAutofillSupported(string attributeId)
		{
			// Only Min, Max and Unit take part in autofill.
			if (attributeId == CsAttribs.Min
				|| attributeId == CsAttribs.Max
				|| attributeId == CsAttribs.Unit)
			{
				return true;
			}

			return false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the value state.
		/// </summary>
		/// <param name="paValue">value property adapter.</param>
		/// <returns>value state.</returns>
		private long GetValueAttributeState(IPropertyAdapter paValue)
		{
			// The state comes from the watched variable alone: 8 when its value converter offers
			// standard values, 4 otherwise, and 0 when there is no variable.
			long retVal;
			IDomainObject variable = TrendWatchHelper.WatchValueGetVariable(m_CoreObject);

			if (variable == null)
			{
				return 0;
			}

			ValueTypeConverter valueTypeConverter = new ValueTypeConverter(variable);

			if (valueTypeConverter.GetStandardValuesSupported())
			{
				retVal = 8;
			}
			else
			{
				retVal = 4;
			}

			return retVal;
		}

		/// <summary>
		/// Ons for test changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs"/> instance containing the event data.</param>
		private void OnForTestChanged(object sender, PropertyAdapterUpdateEventArgs e)
		{
			// A ForTest change refreshes both the online value and the value column.
			DoChange(CsAttribs.OnlineValue);
			DoChange(CsAttribs.Value);
		}

		private void EnableOnForTestChanged()
		{
			// Subscribes at most once per instance. Without a container or a ForTest adapter
			// nothing is subscribed, and a later call tries again.
			if (!m_ForTestChangedEnabled && m_ForTestPropertyAdapter == null && PropertyContainer != null)
			{
				m_ForTestPropertyAdapter = PropertyContainer[CsAttribs.ForTest];
				if (m_ForTestPropertyAdapter != null)
				{
					m_ForTestChangedEnabled = true;
					m_ForTestPropertyAdapter.PropertyChanged += OnForTestChanged;
				}
			}
		}

		private void DisableOnForTestChanged()
		{
			// After this, EnableOnForTestChanged may subscribe again.
			if (m_ForTestChangedEnabled && m_ForTestPropertyAdapter != null)
			{
				m_ForTestChangedEnabled = false;
				m_ForTestPropertyAdapter.PropertyChanged -= OnForTestChanged;
				m_ForTestPropertyAdapter = null;
			}
		}

		/// <summary>
		/// Gets the target axis. Axis itself or axis the variable or variable curve item.
		/// </summary>
		/// <param name="targetObject">The target object to be checked.</param>
		/// <returns>CoreObject object.</returns>
		private ICoreObject GetTargetAxis(object targetObject)
		{
			// Null when the target is neither an axis nor a curve row, or the curve has no core
			// object.
			ICoreObject target = null;
			// directly drop target on axis
			var gridObjectAxis = targetObject as TrendViewGridObjectAxis;
			if (gridObjectAxis != null)
			{
				target = gridObjectAxis.CoreObject;
				return target;
			}
			// drop target on the variable curve item(axis parent).
			var gridObjectCurve = targetObject as TrendViewGridObjectCurve;
			if (gridObjectCurve != null)
			{
				ICoreObject curveCore = gridObjectCurve.CoreObject;
				if (curveCore != null)
				{
					target = curveCore.GetParent();
				}
			}
			return target;
		}

		private bool IsTargetAxisOrCurveDigital(object targetObject)
		{
			IDomainObject target = null;
			var gridObjectAxis = targetObject as TrendViewGridObjectAxis;
			if (gridObjectAxis != null)
			{
				target = Tools.MapToDomainObject(gridObjectAxis.CoreObject);
			}
			else
			{
				var gridObjectCurve = targetObject as TrendViewGridObjectCurve;
				if (gridObjectCurve != null)
				{
					target = Tools.MapToDomainObject(gridObjectCurve.CoreObject.GetParent());
				}
			}
			// True only when attribute 74001 of the axis equals AxisKind.Digital. Any other
			// target, or an unmapped one, gives false.
			return object.Equals(AxisKind.Digital, target?.GetAttribute(74001));
		}

		#endregion
	}
}
