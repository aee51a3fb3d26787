using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class ProgramInclusion : Statement, IWiringEditorObject
	{
		#region DomainObject Overrides

		public override DomainObject GetSelectedClipboardObject()
		{
			// Copying to the clipboard takes the embedded program, not the statement.
			return GetProgram();
		}

		public override bool CanCopyAsRoot(EnvironmentType environment)
		{
			return environment == EnvironmentType.Editor;
		}

		public override string ToString()
		{
			// The debug tag is placed between the type name and the program, giving Name, tag,
			// then (-> program).
			return string.Format("{0}{2}(-> {1})", DomainType.Name, GetProgram(), Implementation.GetDebugTag());
		}

		public override IEsResult MoveToPartition(object partitionId)
		{
			// Connector locations are reset only after the partition attribute has been set
			// successfully.
			IEsResult result = ((IDomainObject)this).SetAttribute(24, partitionId);
			if (result.IsOK)
				ConnectorHelper.ResetMemberConnectorLocations(GetProgram().IOVarDeclaration, 502);

			return result;
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPropertyContainer))
			{
				Program program = GetProgram();
				// Properties come from the program; with no program there is no property
				// container.
				if (null == program)
					return null;

				return program.GetService(serviceType);
			}

			if (serviceType == typeof(IWiringEditorBase) || serviceType == typeof(IWiringEditorObject))
				return this;

			if (serviceType == typeof(DomainDeleteProvider))
				return new DefaultDomainDeleteProvider(GetProgram());

			return base.GetService(serviceType);
		}

		#endregion DomainObject Overrides

		#region Program access

		public Program GetProgram()
		{
			return GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram) as Program;
		}

		#endregion Program access

		#region DomainImplementation

		#region PartitionId attribute

		[DomainMeta.Implements(24)]
		private sealed class PartitionIdAttribute : PartitionIdAttributeBase
		{
			public override IEsResult CommitValue(AttributeContext context, object value)
			{
				var baseResult = base.CommitValue(context, value);

				// Connectors are not updated in Init mode, so the first value set while building
				// leaves the program's connectors untouched.
				if (baseResult.IsNullOrOK() && context.Mode != AttributeMode.Init)
				{
					var ieVarDecl = ((ProgramInclusion)context.Object).GetProgram().IOVarDeclaration;
					ConnectorHelper.UpdateMemberConnectors(ieVarDecl, 502);
				}

				return baseResult;
			}
		}

		#endregion PartitionId attribute

		#region Builder

		public sealed class Builder : DomainBuilder
		{
			#region Fields

			private Program.Builder m_ProgramBuilder;

			private bool m_KeepInsertPosition;
			private object m_ProgramInstanceId;

			#endregion Fields

			#region Construction

			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId)
			{
			}

			#endregion Construction

			#region Operations

			public override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				var stmtParams = ObjectParams as StatementParams;
				// This builder accepts only StatementParams; without an associated object, a
				// default program definition is built.
				if (null == stmtParams)
					return DomainHelper.InvalidInitializer<StatementParams>();

				m_KeepInsertPosition = stmtParams.KeepInsertPosition;
				var programParams = stmtParams.AssociatedObject;
				if (null == programParams)
				{
					// Default construction
					programParams = new OrganizationUnitParams(6)
					{
						Body = new ObjectParams(10)
					};
				}

				// Program creation is controlled by the outer type
				DomainObject program_owner = Parent;
				int program_role = 4501;
				// Under Declarations the program is owned by the parent; otherwise the parent's
				// representative must be a Program, which then owns it under a different role.
				if (false == (program_owner is Declarations))
				{
					program_owner = Parent.GetRepresentative();
					program_role = 6504;
					if (false == (program_owner is Program))
						return EsResult.OperationNotSupported;
				}

				// Create program
				var inc_obj = new ProgramInclusion();
				// The program is created before the inclusion is initialised, and a failure stops
				// the build before the inclusion exists.
				m_ProgramBuilder = new Program.Builder(programParams, program_owner, program_role, inc_obj);
				var progResult = m_ProgramBuilder.CreateDomainObject(hookContext);
				if (false == progResult.IsNullOrOK())
					return progResult;

				// Build
				return InitDomainObject(inc_obj, hookContext);
			}

			protected override void PersistInstance(DomainImplementation implementation, object instanceId)
			{
				// The instance id is kept for the program, and the inclusion itself is persisted
				// without one.
				m_ProgramInstanceId = instanceId;
				base.PersistInstance(implementation, null);
			}

			protected override IEsResult PostPersist()
			{
				// The program is persisted first, and the link to it is inserted only after that
				// succeeds.
				var res = m_ProgramBuilder.Persist(m_ProgramInstanceId);
				if (false == res.IsNullOrOK())
					return res;
				this.DomainObject.InsertLink(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram, m_ProgramBuilder.DomainObject, -1);

				if (false == m_KeepInsertPosition)
				{
					// The insert position is moved to the new statement unless the caller asked to
					// keep it and the chart supports it.
					if (Cfc.SupportsInsertPosition(Parent.CoreObject))
						Cfc.SetInsertPosition(Parent.CoreObject, this.DomainObject.CoreObject);
				}

				return base.PostPersist();
			}

			public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
			{
				// Until PostPersist inserts the link, relation 40501 is answered from the program
				// being built.
				if (relationId == DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram)
					return m_ProgramBuilder.DomainObject;

				return base.GetLinkedObject(obj, relationId);
			}

			#endregion Operations
		}

		#endregion Builder

		#region [36501] AssociatedVariableRelation

		[DomainMeta.Implements(36501)]
		private sealed class AssociatedVariableRelation : DomainRelation
		{
		}

		#endregion

		#region [40501] AssociatedProgramRelation

		[DomainMeta.Implements(40501)]
		private sealed class AssociatedProgramRelation : DomainRelation
		{
			public override RelationDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				return new CoreRelationAccess(ProgramInclusionData.Program);
			}
		}

		#endregion

		#endregion DomainImplementation

		#region IWiringEditorObject access

		/// <summary>
		/// prohibit access to destroyed objects (deleted in any EditorCommand) and those without parent
		/// </summary>
		bool IWiringEditorBase.IsDeleted
		{
			get
			{
				return this.IsDeleted;
			}
		}

		/// <summary>
		/// Return the editor object type of the program block.
		/// </summary>
		WiringEditorObjectType IWiringEditorBase.ObjectType
		{
			get { return WiringEditorObjectType.ProgramIO; }
		}

		/// <summary>
		/// Return the MSAA name of the program block. Prefix this with 'Box_' to avoid ambiguity with an 
		/// incoming/outgoing wire point (the program itself has no Msaa access)
		/// </summary>
		string IWiringEditorBase.MsaaName
		{
			// The Box_ prefix separates the block from wire points; the program name is used when
			// there is no core object.
			get { return "Box_" + (this.CoreObject?.Id.ToString() ?? GetProgram().Name); }
		}

		/// <summary>
		/// Return the name of the program block. 
		/// </summary>
		string IWiringEditorBase.MsaaValue
		{
			get { return GetProgram().Name; }
		}

		/// <summary>
		/// return the diagram
		/// </summary>
		IWiringEditorBase IWiringEditorBase.GetParent()
		{
			return ((IWiringEditorBase)this).GetDiagram();
		}

		/// <summary>
		/// return the editor diagram of the partition the statement belongs to
		/// </summary>
		IWiringEditorDiagram IWiringEditorBase.GetDiagram()
		{
			object parentId = GetAttribute(24);
			// Returns null when the parent is not a WiringChart; the partition id picks the
			// diagram.
			return (Parent as WiringChart)?.GetWiringEditorDiagram(parentId);
		}

		/// <summary>
		/// Returns the <c>ISelectionObject</c> that represents the statement in the editor.
		/// </summary>
		object IWiringEditorBase.GetSelectionObject()
		{
			DomainObject representative = this.GetRepresentative();
			return new DomainContext(this, representative, "DataFlow", (IBrowsable)null);
		}

		/// <summary>
		/// Return a location marker for the statement. Used by editor for reveal/focus etc.
		/// </summary>
		ILocationNavigator IWiringEditorBase.GetLocationNavigator()
		{
			return this.Frame.GetLocationNavigator(this, null, "DataFlow");
		}

		/// <summary>
		/// Get the layout information associated with the statement
		/// </summary>
		IWiringEditorLayout IWiringEditorBase.GetLayout()
		{
			// Without a program or a layout property, the plain SubChart layout is used.
			var layout = GetProgram()?.PropertyContainer["FunctionCharts.Layout"]?.PropertyValue as ObjectLayout;
			if (layout == null)
				return new WiringEditorLayout("SubChart");
			else
				return new WiringEditorLayout(layout.LayoutName, "SubChart", layout.Description, layout.LayoutType);
		}

		/// <summary>
		/// return true if immediately selected after it's inserted on chart
		/// </summary>
		bool IWiringEditorObject.SelectAfterAdd
		{
			get { return this.Frame.DisplayControlInternal.SelectAfterAdd(this); }
		}

		/// <summary>
		/// returns pseudo-connectors which represent the code block connectors as individual connectors
		/// </summary>
		IWiringEditorCollection IWiringEditorObject.GetChildren(WiringEditorObjectType filterType)
		{
			// Feedthroughs live in the target area now => they should no longer be filtered out here 
			if (filterType != WiringEditorObjectType.None)
				return null;

			DomainObject ieVarDecl = GetProgram().IOVarDeclaration;

			// Some restricted views become invalid in this context. If we serialize the chart (repaint) with
			// "UsedInEditor" mask on, the restricted blocks will be messed up if they do not respect the connector filter
			// (i.e. their target is not supported) - see WiringEditorIOFilter. The chart should not break even if we 
			// break the "UsedInEditor" view mask contract at this point.
			var collection = ieVarDecl.GetLinkedObjects(502,
			new DomainCollectionParams(DomainCollectionKind.WithoutReverseEvents, new WiringEditorIOFilter.Condition())
		);

			return new WiringEditorCollection(collection, new Converter<IDomainObject, IWiringEditorBase>(ChartIOConnector.NewBlockConnector));
		}

		/// <summary>
		/// Redirect <c>EditObject</c> command to process associated program.
		/// </summary>
		/// <param name="originalCommandObject">Original command object to replace</param>
		/// <param name="commandId">ID of the command</param>
		/// <param name="arguments">Command parameters</param>
		/// <returns>Replacement command object or the input parameter if there's none.</returns>
		public override object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
		{
			// EditObject opens the embedded program instead of the statement.
			if ("Application.EditObject" == commandId)
				return this.GetProgram();

			return base.ReplaceCommandObject(originalCommandObject, commandId, arguments);
		}

		#endregion IWiringEditorObject access
	} // class ProgramInclusion
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
