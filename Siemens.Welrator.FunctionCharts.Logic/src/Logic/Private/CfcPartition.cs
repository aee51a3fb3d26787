/*
 * Presents one partition of a CFC program as a wiring-editor diagram. It answers the editor's
 * requests for children and connections by filtering the parent program's relations on this
 * partition's id. It creates new objects inside the parent program tagged with that id and
 * forwards its own deletion to diagram listeners. A nested Builder creates instances in Init mode,
 * and a DeleteProvider handed out by GetService widens a command-driven delete to the objects
 * placed in the partition. Nested attribute classes bind name, id and comment to the micro model,
 * and changing name or id, or deleting, first asks the parent program to maintain consistency.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;

	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Welrator.ES.ErrorHandling;
	using Siemens.Welrator.ES.Interfaces;
	using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
	using Siemens.Welrator.FunctionCharts.Logic.Common;
	using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
	using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

    using MicroModel = MicroModel.ProgramCfcData;
	using CfcPartitionData = MicroModel.CfcPartitionData;
	using Relations = MicroModel.ProgramCfcData.Relations;
	using System.Drawing;
	using Siemens.Automation.CommonServices;

    internal sealed class CfcPartition : DomainObject, IWiringEditorDiagram
	{
		private const int NameAttributeId = 1;
		private const int CommentAttributeId = 3;
		/// <summary>
		/// The partition's own id; objects placed in a partition carry that value in the attribute
		/// below, and every query here matches the two.
		/// </summary>
		private const int PartitionIdAttributeId = 13001;
		private const int InvocationPartitionIdAttributeId = 24;
		private const int LocationAttributeId = 18;
		private const int VisibleSizeAttributeId = 19;
		private const int SinkIdAttributeId = 30002;
		private const int SourceIdAttributeId = 30004;
		private const int SourcePartitionIdAttributeId = 30006;
		private const int SinkPartitionIdAttributeId = 30007;
		private const int ProgramCfcRootsRelationId = 503;
		private const int TargetInformationRelationId = 10503;
		private const int SynConnectionsRelationId = 10502;
		private const int CallLinesRelationId = 10501;
		private const int VariableRootClassId = 35;
		private const int CallLineClassId = 40;
		/// <summary>
		/// Partition ids are bytes kept in the range 1 to 15 by both validation and id generation
		/// in IdAttribute.
		/// </summary>
		private const byte MaxPartitionId = 15;

		/// <summary>
		/// Listeners of DiagramDeletedEvent; the object-changed subscription is added or removed
		/// only when AddListener or RemoveListener report true.
		/// </summary>
		private TrackedEvent<EventArgs> m_DiagramDeleted;

		/// <summary>
		/// Creates partitions in AttributeMode.Init, so IdAttribute.CommitValue takes its Init
		/// branch and generates an id when none is handed over.
		/// </summary>
		public sealed class Builder : DomainBuilder
		{
			public Builder( ObjectParams objectParams, DomainObject parent, int aggregationId )
				: base( objectParams, parent, aggregationId, AttributeMode.Init ) {
			}

			public override IEsResult CreateDomainObject( CreateHookContext hookContext ) {
				return InitDomainObject( new CfcPartition(), hookContext );
			}
		}

		private sealed class DeleteProvider : DomainDeleteProvider
		{
			private readonly CfcPartition m_Partition;

			public DeleteProvider(CfcPartition partition) {
				m_Partition = partition;
			}

			/// <summary>
			/// Without a "Command" argument only the partition itself is deleted; with one, root
			/// and target-information objects of the program whose invocation partition id equals
			/// this id are added, each expanded by its own delete provider.
			/// </summary>
			public override IEnumerable<DomainObject> GetObjectsToDelete( DeletionParams deletionParams ) {
				if( deletionParams.GetArgument<object>( "Command" ) == null ) {
					return new CfcPartition[] { m_Partition };
				}

				DomainObject program = m_Partition.Parent;
				object partitionId = m_Partition.GetAttribute( PartitionIdAttributeId );
                ValueCondition condition = new ValueCondition(InvocationPartitionIdAttributeId, Comparison.Equal, partitionId);

                IEnumerable<DomainObject> referenceObjects =
					program.EnumerateLinkedObjects( ProgramCfcRootsRelationId, condition )
					.Concat( program.EnumerateLinkedObjects( TargetInformationRelationId, condition ) )
					.SelectMany( element => ( (IDomainObject)( element as DomainObject ) ).GetService<DomainDeleteProvider>().
					GetObjectsToDelete(deletionParams) );

				// The partition is appended after everything that references it, so it comes last
				// in the returned sequence.
				return referenceObjects.Append( m_Partition );
			}
		}

		#region Misc Overrides

		#region AttributeAccess

		[Implements( NameAttributeId )]
		private sealed class NameAttribute : NameAttributeBase
		{
			/// <summary>
			/// The parent program is told of the change with the CreateChild trigger before the
			/// base class commits the new name.
			/// </summary>
			public override IEsResult CommitValue( AttributeContext context, object value ) {
				DomainObject program = context.Object.Parent;
				( program as IConsistencyMaintainer )?.MaintainConsistency( MaintenanceTriggers.CreateChild );
				return base.CommitValue( context, value );
			}

			public override AttributeDataAccess CreateDataAccess( Siemens.Automation.Basics.IWorkingContext workingContext ) {
				return new MicroAttributeAccess( CfcPartitionData.Attributes.Name );
			}

			protected override int MaxLength => 15;

			/// <summary>
			/// The preset comes from a string resource of the target meta; the result is null when
			/// either the meta or the resource is missing.
			/// </summary>
			protected override string GetPreset( AttributeContext context ) {
				TargetMeta targetMeta = context.Object.Factory.TargetBroker.GetTargetMeta( context.Object );
				return targetMeta?.GetStringResource( "NameNewCfcPartition" )?.ToString();
			}
		}

		[Implements( PartitionIdAttributeId )]
		private sealed class IdAttribute : DomainAttribute
		{
			/// <summary>
			/// A null default matters: in Init mode a null id means "generate one" in CommitValue.
			/// </summary>
			public override object DefaultValue => null;

			public override IEsResult ValidateValue( AttributeContext context, object value ) {
				return this.SetValueInRange<byte>( context, value, 1, MaxPartitionId );
			}

			/// <summary>
			/// In Init mode a null value is replaced by an id in 1..15 absent from the bit set of
			/// ids already used by the program's partitions, e.g. with partitions 1 and 2 present
			/// the new id is neither 1 nor 2. Outside Init mode a null value is ignored and returns
			/// OK without committing, while a real value triggers dependency maintenance before the
			/// commit.
			/// </summary>
			public override IEsResult CommitValue( AttributeContext context, object value ) {
				DomainObject program = context.Object.Parent;
				if( context.Mode == AttributeMode.Init ) {
					if( value == null ) // Generate Id if not explicitly handed over
					{
						BitSet usedIds = DataHelper.GetUsedByteIds(program.MicroObject, Relations.Partitions, CfcPartitionData.Attributes.Id);
                        value = DataHelper.GenerateByteId( usedIds, 1, MaxPartitionId );
					}
				}
				else {
					if( value == null ) {
						return EsResult.OK;
					}
					( program as IConsistencyMaintainer )?.MaintainConsistency( MaintenanceTriggers.Dependencies );
				}
				return base.CommitValue( context, value );
			}

			public override AttributeDataAccess CreateDataAccess( Siemens.Automation.Basics.IWorkingContext workingContext ) {
				return new MicroAttributeAccess( CfcPartitionData.Attributes.Id );
			}
		}

		[Implements( CommentAttributeId )]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess( Siemens.Automation.Basics.IWorkingContext workingContext ) {
				// Comment values are converted between the multilingual form and the core text
				// attribute in both directions.
				return new MicroAttributeAccess(CfcPartitionData.Attributes.Comment,
					DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
			}
		}

		#endregion

		/// <summary>
		/// No container is created when there is no parent or the parent has none.
		/// </summary>
		protected override IPropertyContainer CreatePropertyContainer()
		{
			var parentContainer = this.Parent?.PropertyContainer;
			return parentContainer == null ? null : new PropertyContainerCfcPartition( this, parentContainer );
		}

		/// <summary>
		/// Only the "Parent" relation is answered, with the representative; any other first
		/// relation name yields null.
		/// </summary>
		protected override IBrowsableCollection GetRelatedBrowsables( string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior ) {
			string relationName = relationNames[0];
			if( relationName == "Parent" ) {
				return BrowsableHelper.MakeCollection( GetRepresentative(), collectionBehavior );
			}

			return null;
		}

		/// <summary>
		/// The partition itself serves as wiring-editor base, object and diagram, while chart logic
		/// and access protection are delegated to the parent program. A new DeleteProvider is
		/// created on each request.
		/// </summary>
		public override object GetService( Type serviceType ) {
			if( serviceType == typeof( IWiringEditorBase ) ||
				serviceType == typeof( IWiringEditorObject ) ||
				serviceType == typeof( IWiringEditorDiagram ) ) {
				return this;
			}

			if( serviceType == typeof( IChartLogic ) || serviceType == typeof( IAccessProtection ) ) {
				return Parent?.GetService( serviceType );
			}

			if( serviceType == typeof( DomainDeleteProvider ) ) {
				return new DeleteProvider( this );
			}

			return base.GetService( serviceType );    
		}

		public override bool IsDeleteEnabled() {
			return true;
		}

		/// <summary>
		/// Dependencies are maintained in the program before the base deletion runs.
		/// </summary>
		public override void ExecuteDelete() {
			( Parent as IConsistencyMaintainer )?.MaintainConsistency( MaintenanceTriggers.Dependencies );
			base.ExecuteDelete();
		}

		#endregion

		#region IWiringEditorBase

		bool IWiringEditorBase.IsDeleted => IsDeleted;

		WiringEditorObjectType IWiringEditorBase.ObjectType => WiringEditorObjectType.PartitionDiagram;

		/// <summary>
		/// The micro object's id in text form is used as the accessibility name.
		/// </summary>
		string IWiringEditorBase.MsaaName => MicroObject.Id.ToString();

		/// <summary>
		/// The accessibility value reads "representative name/partition name".
		/// </summary>
		string IWiringEditorBase.MsaaValue => $"{GetRepresentative().Name}/{Name}";

		IWiringEditorBase IWiringEditorBase.GetParent() => null;

		IWiringEditorDiagram IWiringEditorBase.GetDiagram() => this;

		/// <summary>
		/// The selection is a "DataFlow" context of program, representative and this partition,
		/// passed through IfValid.
		/// </summary>
		object IWiringEditorBase.GetSelectionObject() {
			return new DomainContext( Parent, GetRepresentative(), "DataFlow", this ).IfValid();
		}

		ILocationNavigator IWiringEditorBase.GetLocationNavigator() => Frame.GetLocationNavigator( this, null, "DataFlow" );

		IWiringEditorLayout IWiringEditorBase.GetLayout() => new WiringEditorLayout( "Diagram" );

		#endregion

		#region IWiringEditorObject

		/// <summary>
		/// A diagram has no position or size of its own: reads return defaults and writes are
		/// discarded.
		/// </summary>
		Point IWiringEditorObject.DisplayLocation { get => default( Point ); set { } }

		Size IWiringEditorObject.DisplaySize { get => default( Size ); set { } }

		bool IWiringEditorObject.SelectAfterAdd => false;

		/// <summary>
		/// Builds two parallel lists in which converter i turns the items of collection i into
		/// editor objects. The capacity of 5 matches the All case: one source-connector collection,
		/// one sink-connector collection and three floating-connector collections. Every collection
		/// is wrapped as protected against the project.
		/// </summary>
		IWiringEditorCollection IWiringEditorObject.GetChildren( WiringEditorObjectType filterType ) {
			const int capacity = 5;
			List<IDomainObjectCollection> domainCollectionList = new List<IDomainObjectCollection>( capacity );
			List<Converter<IDomainObject, IWiringEditorBase>> convertList = new List<Converter<IDomainObject, IWiringEditorBase>>( capacity );

			DomainObject program = Parent;
			DomainObject project = program.Parent;
			object partitionId = GetAttribute( PartitionIdAttributeId );
			ValueCondition condition = new ValueCondition(InvocationPartitionIdAttributeId, Comparison.Equal, partitionId);

            if ( filterType == WiringEditorObjectType.All
				|| filterType == WiringEditorObjectType.SourceConnector ) {
				// Roots placed in this partition; invocations are shown through their variable
				// root, and other items are passed through only if they already implement
				// IWiringEditorBase.
				IDomainObjectCollection collection = program.GetLinkedObjects(ProgramCfcRootsRelationId, new DomainCollectionParams(DomainCollectionKind.Cursor, condition));
				domainCollectionList.Add( new ProtectedDomainCollection( collection, project ) );
				convertList.Add( delegate ( IDomainObject obj ) {
					Invocation invocation = obj as Invocation;
					if( invocation == null ) {
						return obj as IWiringEditorBase;
					}
					return invocation.VariableRoot;
				} );
			}

			if( filterType == WiringEditorObjectType.All
				|| filterType == WiringEditorObjectType.SinkConnector ) {
				IDomainObjectCollection collection = program.GetLinkedObjects(TargetInformationRelationId, new DomainCollectionParams(DomainCollectionKind.Cursor, condition));
				domainCollectionList.Add( new ProtectedDomainCollection( collection, project ) );
				convertList.Add( WiringEditorCollection.DirectConverter );
			}

			// Floating connectors come from three sources. Connections whose sink lies in this
			// partition with a set sink id become source connectors. Connections whose source lies
			// here with a set source id, further restricted by the local chart filter, become sink
			// connectors, and so do call lines whose source lies here.
			if( filterType == WiringEditorObjectType.All || filterType == WiringEditorObjectType.FloatingConnector ) {
				AndCondition sinkConnectedCondition = new AndCondition( new ValueCondition( SinkPartitionIdAttributeId, Comparison.Equal, partitionId ),
					new ValueCondition( SinkIdAttributeId, Comparison.NotEqual, null ) );
				AndCondition sourceConnectedCondition = new AndCondition( new ValueCondition( SourcePartitionIdAttributeId, Comparison.Equal, partitionId ),
					new ValueCondition( SourceIdAttributeId, Comparison.NotEqual, null ) );

				WiringEditorLocalChartFilter.Condition localChartCondition = new WiringEditorLocalChartFilter.Condition();
				IDomainObjectCollection sinkCollection = program.GetLinkedObjects( SynConnectionsRelationId,
					new DomainCollectionParams( DomainCollectionKind.Cursor, sinkConnectedCondition ) );
				IDomainObjectCollection sourceCollection = program.GetLinkedObjects( SynConnectionsRelationId,
					new DomainCollectionParams( DomainCollectionKind.Cursor, new AndCondition( localChartCondition, sourceConnectedCondition ) ) );
				IDomainObjectCollection callLineCollection = program.GetLinkedObjects( CallLinesRelationId,
					new DomainCollectionParams( DomainCollectionKind.Cursor, sourceConnectedCondition ) );

				domainCollectionList.Add( new ProtectedDomainCollection( sinkCollection, project ) );
				convertList.Add( FloatingConnector.NewSourceConnector );

				domainCollectionList.Add( new ProtectedDomainCollection( sourceCollection, project ) );
				convertList.Add( FloatingConnector.NewSinkConnector );

				domainCollectionList.Add( new ProtectedDomainCollection( callLineCollection, project ) );
				convertList.Add( FloatingConnector.NewSinkConnector );
			}

			return new WiringEditorCollection( domainCollectionList.ToArray(), convertList.ToArray() );
		}

		#endregion

		#region IWiringEditorDiagram

		/// <summary>
		/// Subscribing to the diagram's own change notifications happens only through these
		/// accessors, and DomainObject_ObjectChangedEvent turns a deletion into this event.
		/// </summary>
		event EventHandler<EventArgs> IWiringEditorDiagram.DiagramDeletedEvent {
			add {
				if( m_DiagramDeleted.AddListener( value ) ) {
					( this as IDomainObject ).ObjectChangedEvent += DomainObject_ObjectChangedEvent;
				}
			}
			remove {
				if( m_DiagramDeleted.RemoveListener( value ) ) {
					( this as IDomainObject ).ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
				}
			}
		}

		/// <summary>
		/// Unlike GetChildren, these queries do not require a set sink or source id. Connections
		/// ending in this partition become sink connections without the local chart filter, while
		/// filtered connections and call lines starting here become source connections.
		/// </summary>
		IWiringEditorCollection IWiringEditorDiagram.GetConnections() {
			DomainObject program = Parent;
			object partitionID = GetAttribute( PartitionIdAttributeId );
			ValueCondition sinkCondition = new ValueCondition(SinkPartitionIdAttributeId, Comparison.Equal, partitionID);
			ValueCondition sourceCondition = new ValueCondition(SourcePartitionIdAttributeId, Comparison.Equal, partitionID);
            WiringEditorLocalChartFilter.Condition localChartCondition = new WiringEditorLocalChartFilter.Condition();

            IDomainObjectCollection variableConnectionCollection = program.GetLinkedObjects(SynConnectionsRelationId, new DomainCollectionParams(DomainCollectionKind.Cursor, sinkCondition));
            IDomainObjectCollection connectionCollection = program.GetLinkedObjects(SynConnectionsRelationId, new DomainCollectionParams(DomainCollectionKind.Cursor, new AndCondition(localChartCondition, sourceCondition)));
            IDomainObjectCollection callLineCollection = program.GetLinkedObjects(CallLinesRelationId, new DomainCollectionParams(DomainCollectionKind.Cursor, sourceCondition));


            return new WiringEditorCollection(
				new IDomainObjectCollection[] { variableConnectionCollection, connectionCollection, callLineCollection },
				new Converter<IDomainObject, IWiringEditorBase>[] { WiringEditorConnection.NewSinkConnection,
																	WiringEditorConnection.NewSourceConnection,
																	WiringEditorConnection.NewSourceConnection } );
		}

		/// <summary>
		/// The same context menu name is returned for every selection.
		/// </summary>
		string IWiringEditorDiagram.GetContextMenuName( Object selection ) {
			return "Siemens.Welrator.FunctionCharts.WiringEditor";
		}

		/// <summary>
		/// Begins listener modification on the online target proxy, if one exists; OnViewChanged
		/// ends it, so the two calls are expected in pairs.
		/// </summary>
		void IWiringEditorDiagram.OnViewChanging() {
			OnlineTargetProxy proxy = this.Factory.TargetBroker.GetOnlineTargetProxy(GetCoreTarget());
			proxy?.BeginModifyListeners();
        }

		void IWiringEditorDiagram.OnViewChanged() {
			OnlineTargetProxy proxy = this.Factory.TargetBroker.GetOnlineTargetProxy(GetCoreTarget());
			proxy?.EndModifyListeners();
		}

        /// <summary>
        /// Arrangement runs inside an event scheduling context that is disposed as soon as the
        /// calculator returns.
        /// </summary>
        bool IWiringEditorDiagram.ArrangeObjects(IList<IWiringEditorArrangeObject> objectsToArrange, ref WiringEditorArrangeInformation arrangeInfo)
        {
            using (OperationMonitor.EventSchedulingContext context = Monitor.EnterEventSchedulingContext())
            {
                AutoArrangeCalculator calculator = new AutoArrangeCalculator(this.Parent, objectsToArrange);
                return calculator.Arrange(ref arrangeInfo);
            }
        }

        /// <summary>
        /// Asks the parent program whether it could create a child from the parameters mapped for
        /// this object type.
        /// </summary>
        bool IWiringEditorDiagram.CanAddObject( WiringEditorObjectType objectType ) {
			IDomainObject program = Parent;
			ObjectParams param = GetWiringObjectParams( objectType );
			return program.CanCreateChild( param ).IsOK;
		}

		/// <summary>
		/// The new object is created in the parent program, tagged with this partition's id and
		/// given the requested location and size. A failed creation shows feedback in the working
		/// context, and the result object is returned cast to IWiringEditorObject, so a missing or
		/// differently typed object yields null.
		/// </summary>
		IWiringEditorObject IWiringEditorDiagram.AddObject( WiringEditorObjectType objectType, Point location, Size size ) {
			IDomainObject program = Parent;
			ObjectParams param = GetWiringObjectParams( objectType );
			if( param != null ) {
				param.SetAttribute( InvocationPartitionIdAttributeId, GetAttribute( PartitionIdAttributeId ) );
				param.SetAttribute( LocationAttributeId, location );
				param.SetAttribute( VisibleSizeAttributeId, size );
			}

			ICreationResult result = program.CreateChild( param );
			if( !result.IsOK ) {
				EsResultHelper.ShowFeedbackMessage( result, WorkingContext );
			}

			return result.Object as IWiringEditorObject;
		}

		/// <summary>
		/// Pastes are directed at the parent program, bound to this partition's id.
		/// </summary>
		Automation.CommonServices.ClipboardService.IClipboardTarget IWiringEditorDiagram.GetClipboardTarget() {
			return new DataFlowClipboardTarget( Parent, GetAttribute( PartitionIdAttributeId ) );
		}

		#endregion

		#region Event handling

		/// <summary>
		/// Only deletions are forwarded to diagram listeners; other changes are ignored.
		/// </summary>
		private void DomainObject_ObjectChangedEvent( object sender, DomainObjectChangedEventArgs e ) {
			if( e.IsDeleted ) {
				m_DiagramDeleted.GetListeners()?.Invoke( this, EventArgs.Empty );
			}
		}

		#endregion

		/// <summary>
		/// The static Equals compares the values and accepts null on either side, so an assignment
		/// without a sink partition matches only a null id.
		/// </summary>
		private static bool IsInSinkPartition( IDomainObject assignment, object partitionId ) {
			return Equals( partitionId, assignment.GetAttribute( SinkPartitionIdAttributeId ) );
		}

		/// <summary>
		/// Mirrors the sink-connected condition used for floating connectors: the sink partition
		/// matches and a sink id is set.
		/// </summary>
		private static bool IsSourceConnectorInSinkPartition( IDomainObject assignment, object partitionId ) {
			return IsInSinkPartition( assignment, partitionId )
				&& assignment.GetAttribute( SinkIdAttributeId ) != null;
		}

		private static ObjectParams GetWiringObjectParams( WiringEditorObjectType objectType ) {
			switch( objectType ) {
				// A source connector is created as a variable root and a partition diagram as a call
				// line statement. Any other type asserts in debug builds and yields null.
				case WiringEditorObjectType.SourceConnector: {
						return new ObjectParams( VariableRootClassId );
				}
				case WiringEditorObjectType.PartitionDiagram: {
						return new StatementParams( CallLineClassId );
				}
				default: {
						Debug.Assert( false, "Unknown connector type" );
						return null;
				}
			}
		}
    }
}
