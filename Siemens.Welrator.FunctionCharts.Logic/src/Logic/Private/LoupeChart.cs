namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.CommonServices;
	using Siemens.Automation.CommonServices.ClipboardService;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Welrator.ES.ErrorHandling;
	using Siemens.Welrator.ES.Interfaces;
	using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
	using Siemens.Welrator.FunctionCharts.Logic.Common;
	using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
	using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
	using Siemens.Welrator.FunctionCharts.MicroModel;

	/// <summary>
	/// Loupe Chart used to generated the code.
	/// </summary>
	internal sealed class LoupeChart : WiringChart, IConsistencyMaintainer, IWiringEditorDiagram
	{
		/// <summary>
		/// Listeners of the diagram deletion event.
		/// </summary>
		private TrackedEvent<EventArgs> m_DiagramDeleted;

		/// <summary>
		/// Initializes a new instance of the <see cref="LoupeChart"/> class.
		/// </summary>
		public LoupeChart()
		{
		}
		#region implementation of IServiceProvider

		/// <summary>
		/// Gets the implementation of the service type.
		/// It could be a service interface or a wiring editor interface.
		/// </summary>
		/// <param name="serviceType">the service type.</param>
		/// <returns>the implementation of the service type, or <c>null</c> if not supported</returns>
		public override object GetService(Type serviceType)
		{
			// These three wiring-editor interfaces are answered by the chart itself. Every other
			// type goes to the parent Loupe's body first and to the base class last.
			if (serviceType == typeof(IWiringEditorBase) ||
				serviceType == typeof(IWiringEditorObject) ||
				serviceType == typeof(IWiringEditorDiagram))
				return this;

			// Let the body provides the interface.
			object ret = (Parent as Loupe)?.GetBodyService(serviceType);
			// A service from the body wins over the base implementation. If Parent is not a Loupe,
			// or the body returns null, the base class answers.
			return ret ?? base.GetService(serviceType);
		}

		#endregion

		#region implementation of IDomainContext

		/// <summary>
		/// Gets builder which creates child object according to the given parameters.
		/// </summary>
		/// <param name="objectParams">the creation parameters of the child object.</param>
		/// <returns>the builder which creates the child object.</returns>
		public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
		{
			// The three assignment kinds all go into the IOAssignments relation. Functions and
			// running sequences go into Statements, the relation that MaintainConsistency checks
			// for emptiness. Any other type id is handled by the base class.
			switch (objectParams.TypeId)
			{
				case DomainObjectIds.IOAssignment.Type:
				case DomainObjectIds.InputAssignment.Type:
				case DomainObjectIds.OutputAssignment.Type:
					return new IOAssignment.Builder(objectParams, this, DomainObjectIds.LoupeChart.Relations.IOAssignments);
				case DomainObjectIds.TextBlock.Type:
					return new TextBlock.Builder(objectParams, this, DomainObjectIds.LoupeChart.Relations.TextBlocks);

				case DomainObjectIds.FcInvocation.Type:
				case DomainObjectIds.FbInvocation.Type:
					return new Invocation.Builder(objectParams, this, DomainObjectIds.LoupeChart.Relations.Statements);
				default:
					return base.GetChildBuilder(objectParams);
			}
		}

		#endregion

		#region implementation of IDataFlowMethods

		/// <summary>
		/// Gets the IWiringEditorDiagram interface for a partition.
		/// This interface must only be returned for valid partitions (the implementing object defines,
		/// which partitions are valid and which are not).
		/// </summary>
		/// <param name="partitionId">the identifier of the partition.</param>
		/// <returns>the partition diagram, or null if the partitionId does not identify a valid partition.</returns>
		public override IWiringEditorDiagram GetWiringEditorDiagram(object partitionId)
		{
			// just return the GWEDiagram interface, if partitionId has the correct value
			// otherwise no interface can be returned for this objects
			if (partitionId != null && !partitionId.Equals(InvalidPartitionId))
				return null;

			// Only a null id or InvalidPartitionId yields this diagram; any other partition id
			// yields null. The chart is therefore a single diagram without sub-partitions.
			return this;
		}

		/// <summary>
		/// Prepares the partition idbefore the get call.
		/// </summary>
		/// <param name="partitionId">The partition identifier.</param>
		/// <returns>The updated partition identifier.</returns>
		public override object PreparePartitionId(object partitionId)
		{
			// Every id is mapped to InvalidPartitionId, so an id prepared here always gets this
			// diagram back from GetWiringEditorDiagram.
			return InvalidPartitionId;
		}

		#endregion

		#region IDomainContext and IWiringEditor functions
		/// <summary>
		/// Creates the property container for this domain object.
		/// </summary>
		/// <returns>the property container implementation</returns>
		protected override IPropertyContainer CreatePropertyContainer()
		{
			return new PropertyContainerLoupe(this.Parent, this);
		}

		/// <summary>
		/// Enables change detection.
		/// </summary>
		protected override void EnableEvent()
		{
			base.EnableEvent();

			// The data listener is attached after the base has enabled its events. DisableEvent
			// detaches it in the reverse order.
			AddDataEventListener(new DataEventSource.Callback(OnDataChanged));
		}

		/// <summary>
		/// Disables change detection.
		/// </summary>
		protected override void DisableEvent()
		{
			// This is a new delegate instance. .NET delegates to the same method and target
			// compare equal, so it stands for the one added in EnableEvent.
			RemoveDataEventListener(new DataEventSource.Callback(OnDataChanged));

			base.DisableEvent();
		}

		#endregion

		#region IConsistencyMaintainer

		/// <summary>
		/// Keeps the Loupe's Empty/NotEmpty state in step with its statements whenever children are
		/// created or deleted.
		/// </summary>
		void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers,
			IEnumerable<object> involvedObjects)
		{
			// Other triggers, such as attribute changes, never alter the state.
			if ((triggers & (MaintenanceTriggers.CreateChild | MaintenanceTriggers.DeleteChild)) == 0)
				return;
			if (involvedObjects == null)
				return;

			// Ignore creation of wiring object within a Loupe.
			if (!involvedObjects.Any((obj) => obj is Statement))
				return;

			// Without the expando attribute set there is nowhere to store the state, so the call
			// ends without updating it.
			var ca = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(this.CoreObject, false);
			if (ca == null)
				return;

			// A creation always means NotEmpty. A deletion gives NotEmpty only while some
			// statement is still linked at index 0. For example, deleting one of two statements
			// keeps NotEmpty, and deleting the only one gives Empty.
			LoupeState v = ((triggers & MaintenanceTriggers.CreateChild) != 0 ||
				this.MicroObject.GetLinkedObject(LoupeData.Relations.Statements, 0) != null) ? LoupeState.NotEmpty : LoupeState.Empty;
			Loupe.SetState(ca, v);
		}

		#endregion

		#region IWiringEditorBase

		bool IWiringEditorBase.IsDeleted
		{
			get { return IsDeleted; }
		}

		WiringEditorObjectType IWiringEditorBase.ObjectType
		{
			get { return WiringEditorObjectType.LoupeChart; }
		}

		string IWiringEditorBase.MsaaName
		{
			// The core object id is preferred when a core object exists; otherwise the
			// representative's name is used.
			get { return CoreObject?.Id.ToString() ?? GetRepresentative().Name; }
		}

		string IWiringEditorBase.MsaaValue
		{
			get { return GetRepresentative().Name; }
		}

		IWiringEditorBase IWiringEditorBase.GetParent()
		{
			// as the wiring editor is part of the interface, the LoupeChart can have no parent
			return null;
		}

		IWiringEditorDiagram IWiringEditorBase.GetDiagram()
		{
			return this;
		}

		object IWiringEditorBase.GetSelectionObject()
		{
			// The "SfcLoupe" key is shared with the location navigator below; keep both the same.
			return new DomainContext(this, GetRepresentative(), "SfcLoupe", null);
		}

		ILocationNavigator IWiringEditorBase.GetLocationNavigator()
		{
			return Frame.GetLocationNavigator(this, null, "SfcLoupe");
		}

		IWiringEditorLayout IWiringEditorBase.GetLayout()
		{
			return new WiringEditorLayout("Diagram");
		}

		#endregion

		#region IWiringEditorObject

		/// <summary>
		/// The chart has no position of its own: it always reports an empty point and ignores
		/// assignments.
		/// </summary>
		Point IWiringEditorObject.DisplayLocation
		{
			get { return new Point(); }
			set { }
		}

		/// <summary>
		/// The size is likewise always empty, and assignments are ignored.
		/// </summary>
		Size IWiringEditorObject.DisplaySize
		{
			get { return new Size(); }
			set { }
		}

		bool IWiringEditorObject.SelectAfterAdd
		{
			get
			{
				// we don't want to select new objects for an SfcLoupe, because they are new connectors
				return false;
			}
		}

		/// <summary>
		/// A filter of None returns every kind of child; a specific type returns only that group.
		/// The sources and converters lists must stay index-aligned, because the collection pairs
		/// entry i of one with entry i of the other.
		/// </summary>
		IWiringEditorCollection IWiringEditorObject.GetChildren(WiringEditorObjectType filterType)
		{
			//create new droplet connector for variables
			List<IDomainObjectCollection> sources = new List<IDomainObjectCollection>(5);
			// A capacity of 5 matches the maximum number of entries: 1 for variables, 1 for text
			// blocks and 3 for interface assignments.
			List<Converter<IDomainObject, IWiringEditorBase>> converters = new List<Converter<IDomainObject, IWiringEditorBase>>(5);

			// Parent must be a Loupe. The cast is made before any filter check, so it throws even
			// when only text blocks are asked for.
			Loupe loupe = (Loupe)Parent;
			if (filterType == WiringEditorObjectType.None || filterType == WiringEditorObjectType.FreeConnector)
				{
				//get all source droplets = not used variables and make new droplet connectors out of those
				sources.Add(loupe.VarDeclaration.GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members, DomainCollectionKind.MicroFrameReal));
				converters.Add(WiringEditorCollection.DirectConverter);
			}

			if (filterType == WiringEditorObjectType.None || filterType == WiringEditorObjectType.TextBlock)
			{
				//add all text blocks
				sources.Add(this.GetLinkedObjects(DomainObjectIds.LoupeChart.Relations.TextBlocks, DomainCollectionKind.MicroFrameReal));
				converters.Add(WiringEditorCollection.DirectConverter);
			}

			if (filterType == WiringEditorObjectType.None || filterType == WiringEditorObjectType.IOAssignment)
			{
				//IOAssignment - use interface assignments that are not connected
				sources.Add(loupe.IOVarDeclaration.GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members, DomainCollectionKind.MicroFrameReal));
				converters.Add(ChartIOConnector.NewFreeConnector);

				//get all current connections
				AndCondition sinkDstCondition = new AndCondition(
					new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SinkPartitionId, Comparison.Equal, WiringChart.InvalidPartitionId),
					new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SinkLocation, Comparison.NotEqual, null));
				// This is the same rule applied to the source end.
				AndCondition sourceSrcCondition = new AndCondition(
					new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SourcePartitionId, Comparison.Equal, WiringChart.InvalidPartitionId),
					new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SourceLocation, Comparison.NotEqual, null));

				IDomainObjectCollection sinkIOAssign = this.GetLinkedObjects(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSink,
					new DomainCollectionParams(DomainCollectionKind.MicroFrameReal, sinkDstCondition));
				IDomainObjectCollection sourceIOAssign = this.GetLinkedObjects(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSource,
					new DomainCollectionParams(DomainCollectionKind.MicroFrameReal, sourceSrcCondition));

				//create new floating connectors out of those
				sources.Add(sinkIOAssign);
				// Assignments matched by the destination condition become source connectors, and
				// those matched by the source condition become sink connectors.
				converters.Add(FloatingConnector.NewSourceConnector);
				sources.Add(sourceIOAssign);
				converters.Add(FloatingConnector.NewSinkConnector);
			}

			// Both lists are turned into arrays in the same order, which preserves the pairing.
			return new WiringEditorCollection(sources.ToArray(), converters.ToArray());
		}

		#endregion

		#region IWiringEditorDiagram

		event EventHandler<EventArgs> IWiringEditorDiagram.DiagramDeletedEvent
		{
			add
			{
				// The domain-object subscription follows the boolean returned by AddListener, and
				// the remove accessor follows RemoveListener. Keep the two paired so that every +=
				// has a matching -=.
				if (m_DiagramDeleted.AddListener(value))
				{
					// register to deletion event of chart
					// It is the only way to detect the modification of the diagram property page
					((IDomainObject)this).ObjectChangedEvent += DomainObject_ObjectChangedEvent;
				}
			}
			remove
			{
				if (m_DiagramDeleted.RemoveListener(value))
				{
					((IDomainObject)this).ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
				}
			}
		}

		/// <summary>
		/// Unlike GetChildren, these conditions do not require a partition index, so connections
		/// are listed even when it is null.
		/// </summary>
		IWiringEditorCollection IWiringEditorDiagram.GetConnections()
		{
			//get interface assignment connections
			ValueCondition sink = new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SinkPartitionId, Comparison.Equal, WiringChart.InvalidPartitionId);
			ValueCondition source = new ValueCondition(DomainObjectIds.IOAssignment.Attributes.SourcePartitionId, Comparison.Equal, WiringChart.InvalidPartitionId);
			IDomainObjectCollection sinkIO = GetLinkedObjects(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSink,
				new DomainCollectionParams(DomainCollectionKind.MicroFrameReal, sink));
			IDomainObjectCollection sourceIO = GetLinkedObjects(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSource,
				new DomainCollectionParams(DomainCollectionKind.MicroFrameReal, source));

			//create wiring editor connections for both
			return new WiringEditorCollection(new IDomainObjectCollection[] { sinkIO, sourceIO },
				new Converter<IDomainObject, IWiringEditorBase>[] { WiringEditorConnection.NewSinkConnection, WiringEditorConnection.NewSourceConnection });
		}

		string IWiringEditorDiagram.GetContextMenuName(object selection)
		{
			return null;
		}

		/// <summary>
		/// This must be paired with OnViewChanged, which ends the modification that is begun here.
		/// Without an online target, nothing is done.
		/// </summary>
		void IWiringEditorDiagram.OnViewChanging()
		{
			//beginning of user operation that leads to changes that do not call update, so we start the listeners
			OnlineTargetProxy target = this.Factory.TargetBroker.GetOnlineTargetProxy(GetCoreTarget());
			if (target != null)
				target.BeginModifyListeners();
		}

		/// <summary>
		/// The target is looked up again rather than kept from OnViewChanging, so both calls must
		/// resolve to the same target.
		/// </summary>
		void IWiringEditorDiagram.OnViewChanged()
		{
			//end of such operation, so we update the listeners
			OnlineTargetProxy target = this.Factory.TargetBroker.GetOnlineTargetProxy(GetCoreTarget());
			if (target != null)
				target.EndModifyListeners();
		}

		/// <summary>
		/// Automatic arrangement is not supported in this diagram, so false is always returned.
		/// </summary>
		bool IWiringEditorDiagram.ArrangeObjects(IList<IWiringEditorArrangeObject> objectsToArrange,
			ref WiringEditorArrangeInformation arrangeInfo)
		{
			return false;
		}

		/// <summary>
		/// Only TextBlock produces creation parameters. For every other type, CanCreateChild
		/// receives null.
		/// </summary>
		bool IWiringEditorDiagram.CanAddObject(WiringEditorObjectType objectType)
		{
			// check if addition to the wiring seems to be possible
			return ((IDomainObject)this).CanCreateChild(GetWiringObjectParams(objectType)).IsOK;
		}

		/// <summary>
		/// Location and size are set only when parameters exist. CreateChild is called even when
		/// they are null.
		/// </summary>
		IWiringEditorObject IWiringEditorDiagram.AddObject(WiringEditorObjectType objectType, Point location, Size size)
		{
			var cp = GetWiringObjectParams(objectType);
			if (cp != null)
			{
				// Get object params, set the place where the element should be located and resized.
				cp.SetAttribute(DomainObjectIds.Common.Attributes.Location, location);
				cp.SetAttribute(DomainObjectIds.Common.Attributes.Size, size);
			}
			var objAdd = ((IDomainObject)this).CreateChild(cp);
			// On failure the result is shown to the user as feedback; the result object is still
			// returned below.
			if (!objAdd.IsOK)
				EsResultHelper.ShowFeedbackMessage(objAdd, WorkingContext, null, null, false, null);

			//return new wiring editor object of this new free connector
			return objAdd.Object as IWiringEditorObject;
		}

		IClipboardTarget IWiringEditorDiagram.GetClipboardTarget()
		{
			return new DataFlowClipboardTarget(this, null);
		}

		#endregion // IWiringEditorDiagram

		#region Private functions

		/// <summary>
		/// Handles events when the properties are changed.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="reasons">The reasons.</param>
		/// <param name="attributeChanges">The attribute changes.</param>
		/// <param name="linkChanges">The link changes.</param>
		private void OnDataChanged(IDomainObject obj, DataEventSource.Reasons reasons,
			IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges)
		{
			// Only object creation is handled here; other reasons are ignored.
			if ((reasons & DataEventSource.Reasons.ObjectCreated) != 0)
			{
				// Attention:
				// This can happen with an Undo operation
				// There may exist new hints which still must be scheduled
				List<DomainAttributeEventArgs> endingHints = GetScheduledHints();
				// if a new object is created, care about that all atttributes have their right value
				DomainHelper.AddAttributeHintsForNonDefaultValues(endingHints, this);
				// Hints that were already pending are collected first and then scheduled again in
				// one call, together with the hints for non-default attribute values.
				ScheduleEvent(endingHints);
			}
		}

		/// <summary>
		/// Handles build-in events from the model.
		/// </summary>
		/// <param name="sender">The event source.</param>
		/// <param name="e">The event args.</param>
		private void DomainObject_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
		{
			// Only deletion is forwarded to DiagramDeleted listeners; all other object changes are
			// ignored.
			if (e.IsDeleted)
			{
				// The null-conditional call covers the case where no listener is registered.
				m_DiagramDeleted.GetListeners()?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the object parameter which might be created in the SFCviewer
		/// </summary>
		/// <param name="objectType">The type of a wiring editor object.</param>
		/// <returns>the object params for a object creation.</returns>
		private static ObjectParams GetWiringObjectParams(WiringEditorObjectType objectType)
		{
			// Text blocks are the only objects that can be added to this diagram; all other types
			// get null parameters.
			if (objectType == WiringEditorObjectType.TextBlock)
			{
				return new ObjectParams(DomainObjectIds.TextBlock.Type);
			}
			return null;
		}

		#endregion Private functions
		#region Declareations of the Wiring chart

		/// <summary>
		/// Page size enum value
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.PageSize)]
		private sealed class PageSizeAttribute : PageSizeAttributeBase
		{
			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The page size is stored as an int in the expando attributes. One converter turns
				// the enum into an int and the other turns the int back into the enum, and null
				// passes through unchanged in both directions.
				return new CoreAttributeAccess(workingContext, typeof(ICoreExpandoAttributes),
					nameof(DomainObjectIds.LoupeChart.Attributes.PageSize),
					(v) => { return (v == null) ? null : (object)(int)(PageSize)v; },
					(v) => { return (v == null) ? null : (object)(PageSize)(int)v; });
			}
		}

		/// <summary>
		/// Default number of rows
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.Rows)]
		private sealed class RowsAttribute : RowsAttributeBase
		{
			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// No converters are given, so the row count is stored and read as is.
				return new CoreAttributeAccess(workingContext, typeof(ICoreExpandoAttributes),
					nameof(DomainObjectIds.LoupeChart.Attributes.Rows), null, null); // Rows property
			}
		}

		/// <summary>
		/// Default number of columns
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.Columns)]
		private sealed class ColumnsAttribute : ColumnsAttributeBase
		{
			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// The column count is also stored without conversion.
				return new CoreAttributeAccess(workingContext, typeof(ICoreExpandoAttributes),
					nameof(DomainObjectIds.LoupeChart.Attributes.Columns), null, null); // Columns property
			}
		}

		/// <summary>
		/// Describes how margins are valuated
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.MarginMode)]
		private sealed class MarginModeAttribute : DomainAttribute
		{
			/// <summary>
			/// Default MarginMode: AutoWithMinimum
			/// </summary>
			public override object DefaultValue
			{
				get { return MarginMode.AutoWithMinimum; }
			}
		}

		/// <summary>
		/// Default margins
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.MarginSize)]
		private sealed class MarginSizeAttribute : DomainAttribute
		{
			/// <summary>
			/// Default margin size: 0
			/// </summary>
			public override object DefaultValue
			{
				get { return 0; }
			}
		}

		/// <summary>
		/// Describes the minimum margins in percent of the page.
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Attributes.MarginLines)]
		private sealed class MarginLinesAttribute : DomainAttribute
		{
			/// <summary>
			/// Default margin lines: 1
			/// </summary>
			public override object DefaultValue
			{
				get { return 1; }
			}
		}

		/// <summary>
		/// Represents the statements in a loupe chart.
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.Statements)]
		private sealed class StatementsRelation : DomainRelation
		{
			/// <summary>
			/// Gets the sequenceId of the domain relation.
			/// </summary>
			public override int SequenceId { get { return DomainObjectIds.LoupeChart.Relations.Statements; } }

			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// This is the same micro relation that MaintainConsistency reads to decide whether
				// the Loupe is empty.
				return new MicroRelationAccess(LoupeData.Relations.Statements, DomainObjectIds.Loupe.Type, true);
			}
		}

		/// <summary>
		/// Represents all IO assignments of a wiring editor.
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.IOAssignments)]
		private sealed class IOAssignmentsRelation : DomainRelation
		{
			/// <summary>
			/// Overrides the persisting operation for an instance.
			/// </summary>
			/// <param name="child">the child.</param>
			/// <param name="childImplementation">the child's implementation.</param>
			/// <param name="index">the position of the link in the child relation</param>
			/// <param name="instanceId">Id of this instance.</param>
			public override void PersistInstance(DomainObject child, DomainImplementation childImplementation, int index,
				object instanceId)
			{
				// The child is persisted by the base first and only then marked as new, so that
				// all of its attribute values are written, including default ones.
				base.PersistInstance(child, childImplementation, index, instanceId);

				// make sure that the new object will contain all attribute values.
				DomainHelper.MarkAsNewObject(child);
			}

			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// Interface assignments are stored in the generic wiring-chart relation, with
				// WiringChart as the parent role.
				return new MicroRelationAccess(WiringChartData.Relations.IOAssignments, DomainObjectIds.WiringChart.Type, true);
			}
		}

		/// <summary>
		/// Represents all IO assignments of a LoupeChart for source relation of connections.
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSource)]
		private sealed class IOAssignmentsAsSourceRelation: DomainRelation
		{
			/// <inheritdoc/>
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroRelationAccess(WiringChartData.Relations.IOAssignmentsAsSource, DomainObjectIds.WiringChart.Type, true);
			}
		}

		/// <summary>
		/// Represents all IO assignments of a LoupeChart for sink relation of connections.
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.IOAssignmentsAsSink)]
		private sealed class IOAssignmentsAsSinkRelation : DomainRelation
		{
			/// <inheritdoc/>
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroRelationAccess(WiringChartData.Relations.IOAssignmentsAsSink, DomainObjectIds.WiringChart.Type, true);
			}
		}

		/// <summary>
		/// Goes over all TextBlocks in the chart
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.TextBlocks)]
		private sealed class TextBlocksRelation : DomainRelation
		{
			/// <summary>
			/// Create a access representing the classification of a data item in the source data layer,
			/// especially for storage/cache of the value in the core layer.
			/// Instances are application layer specific, not universal.
			/// </summary>
			/// <param name="workingContext"></param>
			/// <returns></returns>
			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroRelationAccess(WiringChartData.Relations.TextBlocks,
					DomainObjectIds.WiringChart.Type, true);
			}
		}

		/// <summary>
		/// Points to the diagram inside which the text block/connection is placed
		/// </summary>
		[Implements(DomainObjectIds.LoupeChart.Relations.InsertPosition)]
		private sealed class InsertPositionRelation : DomainRelation
		{
		}

		#endregion // Declareations of the Loupe chart
	}
}
