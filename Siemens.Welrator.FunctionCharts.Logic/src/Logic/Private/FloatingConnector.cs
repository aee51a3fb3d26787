using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Wraps IO assignments and represents the connection point where an IO assignment is floating in space.
	/// </summary>
	internal sealed class FloatingConnector :
		IWiringEditorConnector,
		IWiringEditorObject, // for selection support in base editor from WiringEditorElement
		IWiringEditorBase, // for setting the layout name from WiringEditorElement
		IServiceProvider, // provides context menus and property inspector
		IPositionable, //to be put in domain location attribute structures, for example, when highlighting objects on the other side of a wiring connection
		IAssignable, // for copy and paste
		ICoreTargetProvider, // for context menu handling
		IBrowsable, // for context menu handling
		IStrongCommonObjectIdSupport,
		IClipboardSource // For CopyPaste
	{
		/// <summary>
		/// Null until PropertyContainer is first read, then created once and reused for this
		/// instance.
		/// </summary>
		private IPropertyContainer m_PropertyContainer;

		/// <summary>
		/// Gets an IOAssignment object wrapped by this instance.
		/// </summary>
		public IOAssignment Assignment { get; }

		/// <summary>
		/// Returns whether this connector provides a source expression or a sink expression.
		/// </summary>
		public bool Source { get; }

		/// <summary>
		/// Gets the containing chart.
		/// </summary>
		public DomainObject WiringChart { get; }

		/// <summary>
		/// Gets an expression object that is assigned to the connector side of this instance.
		/// </summary>
		public Expression UnderlyingExpression { get; }

		/// <summary>
		/// Gets a flag indicating whether this connector is declared to allow variable writes.
		/// </summary>
		public bool IsHardReference { get; }

		/// <summary>
		/// Gets the property container that is shared with WiringEditorElement.
		/// </summary>
		private IPropertyContainer PropertyContainer
		{
			get
			{
				if (m_PropertyContainer == null)
				{
					m_PropertyContainer = new PropertyContainerFloatingConnector(this);
				}
				return m_PropertyContainer;
			}
		}

		/// <summary>
		/// The wiring chart comes from the opposite side of the assignment and the expression from
		/// this side. A null assignment throws on first use.
		/// </summary>
		public FloatingConnector(IOAssignment assignment, bool source)
		{
			//Initialize fields
			Assignment = assignment;
			Source = source;
			//Resolve underlying objects
			WiringChart = assignment.GetWiringChart(!source);
			var expression = assignment.GetExpression(source);
			// A hard reference is replaced by the object it links through 47501, so
			// UnderlyingExpression holds that object and not the HardReference itself;
			// IsHardReference records the replacement. A null expression leaves
			// UnderlyingExpression null.
			if(expression is HardReference)
			{
				IsHardReference = true;
				expression = expression.GetLinkedObject(DomainObjectIds.HardReference.Relations.TargetExpression);
			}
			// Throws InvalidCastException when the resolved object is neither null nor an
			// Expression.
			UnderlyingExpression = (Expression) expression;
		}

		/// <summary>
		/// Creates a non-owning source connector to the IO assignment given as domain object.
		/// </summary>
		public static FloatingConnector NewSourceConnector(IDomainObject obj)
		{
			// Throws InvalidCastException when obj is not an IOAssignment.
			return new FloatingConnector((IOAssignment) obj, true);
		}

		/// <summary>
		/// Creates a non-owning sink connector to the IO assignment given as domain object.
		/// </summary>
		public static FloatingConnector NewSinkConnector(IDomainObject obj)
		{
			return new FloatingConnector((IOAssignment) obj, false);
		}

		/// <summary>
		/// Wrappers created separately for the same assignment and side compare equal; the two
		/// sides of one assignment never do. GetHashCode must use the same inputs.
		/// </summary>
		public override bool Equals(object obj)
		{
			var that = obj as FloatingConnector;
			return that != null && that.Assignment.Equals(Assignment) && that.Source == Source;
		}

		public override int GetHashCode()
		{
			return Assignment.GetHashCode() + Source.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", GetType().Name, UnderlyingExpression);
		}

		/// <summary>
		/// Returns the expression of the opposite side of the IO assignment.
		/// Varies from UnderlyingExpression only when this is a hard reference.
		/// </summary>
		public Expression GetPartnerExpression()
		{
			return (Expression) Assignment.GetExpression(!Source);
		}

		public IDomainContext GetDomainContext()
		{
			// A null WiringChart gives a context with a null representative instead of throwing.
			return new DomainContext(this, WiringChart?.GetRepresentative(), "DataFlow", null);
		}

		/// <summary>
		/// The connector's own interfaces and the assignment's working-context and delete services
		/// are answered first. Every other type falls through to the underlying expression, or to
		/// null when there is none.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if(serviceType == typeof(IPropertyContainer))
			{
				return PropertyContainer;
			}
			if(serviceType == typeof(IWiringEditorBase) 
			   || serviceType == typeof(IWiringEditorObject)
			   || serviceType == typeof(IWiringEditorConnector))
			{
				return this;
			}
			if(serviceType == typeof(IPositionable))
			{
				return this;
			}
			if(serviceType == typeof(IBrowsable))
			{
				return this;
			}
			if(serviceType == typeof(IWorkingContextProvider) || serviceType == typeof(DomainDeleteProvider))
			{
				return Assignment.GetService(serviceType);
			}
			if(serviceType == typeof(IStrongCommonObjectIdSupport))
			{
				return this;
			}
			if(serviceType == typeof(IClipboardSource))
			{
				return this;
			}
			return UnderlyingExpression?.GetService(serviceType);
		}

		#region IWiringEditorObject

		public bool IsDeleted => Assignment.IsDeleted;

		public WiringEditorObjectType ObjectType => WiringEditorObjectType.IOReference;

		public string MsaaName
		{
			get
			{
				IWiringEditorLayout layout = GetLayout();
				// Example: DefaultType "InParameter" and micro object id 12 give "InParameter_12".
				// Without a layout the result is "Box_12".
				return (layout != null? layout.DefaultType+"_" : "Box_") + Assignment.MicroObject.Id;
			}
		}

		public string MsaaValue => string.Empty;

		public IWiringEditorBase GetParent()
		{
			return GetDiagram();
		}

		public IWiringEditorDiagram GetDiagram()
		{
			// The opposite side is tried first. This side is used only when that yields null.
			return new WiringEditorConnection(Assignment, !Source).GetDiagram() ?? 
			       new WiringEditorConnection(Assignment, Source).GetDiagram();
		}
		
		/// <summary>
		/// Returns the domain context, verify the behavior for the selection, delete, etc.
		/// </summary>
		public object GetSelectionObject()
		{
			return GetDomainContext();
		}

		public ILocationNavigator GetLocationNavigator()
		{
			// Navigates to the opposite side's expression, not to UnderlyingExpression.
			return Assignment.Frame.GetLocationNavigator(Assignment.GetExpression(!Source), null, "DataFlow");
		}

		#endregion

		#region IWiringEditorBase

		public IWiringEditorLayout GetLayout()
		{
			//We cannot create the layout name of FloatingConnector at the creation time of a FloatingConnector object. So we save the layout name in the connector side of the IO Assignment.
			
			if (UnderlyingExpression == null)
			{
				return null;
			}
			
			// The stored name is read per side, so the two ends of one assignment can carry
			// different layouts. Each call builds a new layout object whose name and default type
			// are both this string.
			string storedType = UnderlyingExpression.GetConnectorLayout(Source);
			return new WiringEditorLayout(storedType);
		}
		
		/// <summary>
		/// Gets or sets the display location buffered for the wiring chart.
		/// </summary>
		public Point DisplayLocation
		{
			get
			{
				// The buffer entry is selected by chart and connector, so reads go through
				// Retrieve and writes through Store.
				DisplayDataBuffer.DisplayData data = Assignment.Factory.DisplayDataBuffer.Retrieve(WiringChart, this);
				return data.Location;
			}
			set
			{
				DisplayDataBuffer.DisplayData data = Assignment.Factory.DisplayDataBuffer.Store(WiringChart, this);
				data.Location = value;
			}
		}

		/// <summary>
		/// Gets or sets the display size buffered for the wiring chart.
		/// </summary>
		public Size DisplaySize
		{
			get
			{
				DisplayDataBuffer.DisplayData data = Assignment.Factory.DisplayDataBuffer.Retrieve(WiringChart, this);
				return data.Size;
			}
			set
			{
				DisplayDataBuffer.DisplayData data = Assignment.Factory.DisplayDataBuffer.Store(WiringChart, this);
				data.Size = value;
			}
		}

		public bool SelectAfterAdd => false;

		public IWiringEditorCollection GetChildren(WiringEditorObjectType filterType)
		{
			return null;
		}

		public bool CanConnect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace)
		{
			return WiringEditorConnection.CanCreate(this, target, connection, replace);
		}

		public bool Connect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace)
		{
			return WiringEditorConnection.Create(this, target, connection, replace);
		}

		public IEnumerable<IWiringEditorConnection> GetConnections()
		{
			// There is always exactly one connection: the one to the opposite side of the
			// assignment.
			return new WiringEditorConnection[] {new WiringEditorConnection(Assignment, !Source)};
		}

		public object GetTargetObject(bool remoteOnly)
		{
			return UnderlyingExpression;
		}

		public void ToggleTestMode()
		{
			(UnderlyingExpression as IWiringEditorConnector)?.ToggleTestMode();
		}

		public bool SupportsTextualConnections()
		{
			return false;
		}

		#endregion

		#region IPositionable

		IDomainObject IPositionable.DomainObject => Assignment;

		/// <summary>
		/// Source and sink use separate location, size and partition attributes, so each end of an
		/// assignment keeps its own placement.
		/// </summary>
		int IPositionable.LocationAttribute => Source ? 30002 : 30004;

		int IPositionable.SizeAttribute => Source ? 30003 : 30005;

		int IPositionable.PartitionIdAttribute => Source ? 30007 : 30006;

		IDomainObject IPositionable.GetWiringChart()
		{
			return WiringChart;
		}

		IEsResult IPositionable.MoveToPartition(object partitionId)
		{
			// Does nothing and always reports success.
			return EsResult.OK;
		}

		IDomainObject IPositionable.GetSourceForCopying()
		{
			return Assignment;
		}

		IPositionable IPositionable.CreatePositionableOfCopy(IDomainObject copy)
		{
			var ioAssignment = copy as IOAssignment;
			// Returns null when the copy is not an IOAssignment. The new connector keeps this
			// connector's side.
			return ioAssignment == null ? null : new FloatingConnector(ioAssignment, Source);
		}

		#endregion

		#region IAssignable

		Expression IAssignable.UnderlyingExpression => UnderlyingExpression;

		bool IAssignable.IsLocalConnector => true;

		#endregion

		public ICoreObject GetCoreTarget()
		{
			return WiringChart?.GetCoreTarget();
		}

		#region IBrowsable

		IBrowsableTypeInfo IBrowsable.GetBrowsableType()
		{
			var name = UndoText.GetString("UndoConnector");
			var typeInfo = new CommonBrowsableTypeInfo(null, null, null, null, name, name, null,
				"Siemens.Welrator.FunctionCharts.Connector");
			return CommonBrowsableTypeInfo.CreateTargetSystemHierarchy(this, typeInfo,
				"Siemens.Welrator.FunctionCharts.Connector", new IBrowsableTypeInfo[] {typeInfo},
				false);
		}

		IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			return null;
		}

		bool IBrowsable.IsLink => false;

		bool IBrowsable.SupportsMultiRelationQuery => false;

		#endregion

		#region IStrongCommonObjectIdSupport

		string IStrongCommonObjectIdSupport.ResolverDlcId => "Siemens.Welrator.FunctionCharts.Logic.DomainFactory";

		object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer)
		{
			// A leading byte marks the side (1 source, 2 sink) so both ends of one assignment get
			// distinct ids. A reader has to consume it before the base id.
			writer.WriteByte(Source ? (byte) 1 : (byte) 2);
			return Assignment.GetCommonObjectIdBase();
		}

		object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
		{
			// Only absolute ids are written.
			throw new NotSupportedException();
		}

		#endregion
		
		#region IClipboardSource
		
		bool IClipboardSource.CanCopy => true;
		
		/// <summary>
		/// Cut is allowed only when the chart's attribute 10004 equals MarginMode.Exclude.
		/// </summary>
		bool IClipboardSource.CanCut => ChartHasMovableConnectors();

		DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
		{
			ProvideClipboardData(formatterCache);
			return DragDropEffects.Move;
		}
		
		void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
		{
			// Copy, cut and drag provide identical clipboard data.
			ProvideClipboardData(formatterCache);
		}

		void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
		{
			ProvideClipboardData(formatterCache);
		}

		private void ProvideClipboardData(IFormatterCache formatterCache)
		{
			CopyHelper.ProvideClipboardData(formatterCache, new DomainClipboardFormattable(this, "Siemens.Welrator.FunctionCharts.Connector"),
				ClipboardObjectRoles.Selected);
		}

		private bool ChartHasMovableConnectors()
		{
			MarginMode marginModes = MarginMode.Exclude;
			// Equals on the enum value is false when WiringChart is null or the attribute is not
			// an equal MarginMode.
			return marginModes.Equals(WiringChart?.GetAttribute(10004));
		}
		
		#endregion
	}
}
