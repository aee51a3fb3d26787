/*
 * Base for chart statements that call a block type, each paired for life with a variable root. The
 * root holds the instance's name, attributes and parameters, and most services and link lookups
 * are passed on to it. The static Create method resolves the block type through the enclosing
 * Resource and packs it into the statement and variable parameters. It then runs a DomainCreator
 * with the nested Builder. The Builder picks the concrete subclass, validates the variable values,
 * and in PostPersist links the type, creates parameters and commits the values. Afterwards it may
 * schedule a maintenance job that applies the type's initial main task and task list.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.CommonObjectIdService.Requestor;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class Invocation : Statement
	{
		/// <summary>
		/// Dependent-type key that ResolveCommonObjectId maps to the variable root; every other key
		/// falls through to the base class.
		/// </summary>
		public const byte CommonObjectId_VariableRoot = 1;

		private readonly VariableRoot m_VarRoot;

		public Invocation(VariableRoot varRoot)
		{
			m_VarRoot = varRoot;
			// Binds the root to this statement at construction; the field is readonly, so the
			// pairing never changes afterwards.
			m_VarRoot.ChangeStatement(this);
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// Argument order puts the implementation's debug tag directly after the type name and
			// the variable root inside the trailing "(-> ...)".
			return string.Format("{0}{2}(-> {1})", DomainType.Name, VariableRoot, Implementation.GetDebugTag());
		}

		/// <inheritdoc />
		public override void ApplyData(DomainImplementation implementation, object data)
		{
			base.ApplyData(implementation, data);
			// The root is synced from the same data after the base statement, so both objects
			// reflect one data snapshot.
			DomainFactory.SyncDependentObject(this, m_VarRoot, data);
		}

		/// <inheritdoc />
		public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
		{
			return dependentType switch
			{
				CommonObjectId_VariableRoot => VariableRoot,
				_ => base.ResolveCommonObjectId(reader, dependentType)
			};
		}
		
		/// <inheritdoc />
		public override DomainObject ResolveLinkTarget(DomainObject linkSource, int targetTypeId)
		{
			// Id -1 redirects to the variable root only when the link source's domain type id is
			// 27; all other unlisted ids go to the base resolver.
			return targetTypeId switch
			{
				-2 => VariableRoot,
				25 => VariableRoot,
				26 => VariableRoot,
				_ => 
					targetTypeId == -1 && linkSource.DomainType.Id == 27 
						? VariableRoot
						: base.ResolveLinkTarget(linkSource, targetTypeId)
			};
		}

		public VariableRoot VariableRoot => m_VarRoot;

		/// <summary>
		/// The invocation stays null on early exits. A failed type resolution is returned as is. An
		/// unresolved type without tryCreateWithUndefinedType returns the parent's write-check
		/// result instead of creating anything. checkOnly is passed to both the resolver and the
		/// DomainCreator.
		/// </summary>
		public static IEsResult Create(bool checkOnly, DomainObject parent, object variableType, StatementParams statementParams, bool tryCreateWithUndefinedType, out IDomainObject invocation)
		{
			invocation = null;
			var resource = parent.Find<Resource>(true);
			var result = resource.ResolveBlockType(checkOnly, parent, variableType, out var typeObject);
			if (!result.IsOK)
			{
				return result;
			}
			
			if (typeObject == null && !tryCreateWithUndefinedType)
			{
				return parent.WriteCheck(AccessArea.B_Logic);
			}

			// Caller params are reused. A missing StatementParams, or an associated object that
			// isn't VariableParams, is replaced by a fresh one, so the type object always reaches
			// the Builder.
			statementParams ??= new StatementParams();
			if (statementParams.AssociatedObject is not VariableParams varParams)
			{
				varParams = new VariableParams();
				statementParams.AssociatedObject = varParams;
			}
			varParams.TypeObject = typeObject;
			var builder = new Builder(statementParams, parent, DomainObjectIds.Cfc.Relations.Statements);
			var creator = new DomainCreator(checkOnly);
			result = creator.CreateInstance(builder);
			// The creator reports the new object through the params rather than a return value.
			invocation = ((ObjectParams)statementParams).CreatedObject;
			return result;
		}

		public override object GetService(Type serviceType)
		{
			// VariableRoot has a ParsedName, and Service is not overridden in CoreObject
			if (serviceType == typeof(IPropertyContainer))
			{
				return VariableRoot.GetService(serviceType);
			}
			if (serviceType == typeof(IWiringEditorBase) || serviceType == typeof(IWiringEditorObject))
			{
				return VariableRoot;
			}

			if (serviceType == typeof(DomainDeleteProvider))
			{
				return new DefaultDomainDeleteProvider(VariableRoot);
			}
			return base.GetService(serviceType);
		}

		/// <summary>
		/// Runs after creation to apply the type's initial main task and extra tasks. It does
		/// nothing if the invocation was deleted meanwhile and returns the first failing result.
		/// </summary>
		private sealed class TaskInitializationJob : MaintenanceJob<Invocation>
		{
			private readonly MainTaskMode m_Mode;
			private readonly IList<string> m_Tasks;

			public TaskInitializationJob(Invocation invocation, MainTaskMode mode, IList<string> tasks)
				:base(invocation)
			{
				m_Mode = mode;
				m_Tasks = tasks;
			}

			public override IEsResult Execute(object args)
			{
				if (!m_Object.IsDeleted)
				{
					if (m_Mode != MainTaskMode.None)
					{
						// With ShareToControl the first list entry names the main task, so the
						// list must then hold at least one entry; other modes pass null.
						var mainTaskResult = m_Object.SetMainTask(m_Mode, m_Mode == MainTaskMode.ShareToControl ? m_Tasks[0] : null, HookCallContext.PostInitialization);
						if (!mainTaskResult.IsOK)
						{
							return mainTaskResult;
						}
					}
					if (m_Tasks != null)
					{
						// Index might be 1 since first member could be main task
						for (int i = m_Mode == MainTaskMode.ShareToControl ? 1 : 0; i < m_Tasks.Count; ++i)
						{
							var taskResult = m_Object.AddToTask(m_Tasks[i], HookCallContext.PostInitialization);
							if (!taskResult.IsOK)
							{
								return taskResult;
							}
						}
					}
				}

				return EsResult.OK;
			}
		}
		
		[Implements(DomainObjectIds.Invocation.Relations.AssociatedVariable)]
		private sealed class AssociatedVariableRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				return ((Invocation)obj).VariableRoot;
			}
		}
		
		public sealed class Builder : DomainBuilder
		{
			/// <summary>
			/// Copied from the params during CreateDomainObject and read in PostPersist to decide
			/// whether the chart's insert position moves.
			/// </summary>
			private bool m_KeepInsertPosition;
			/// <summary>
			/// The FunctionBlock or Function type, or null for an untyped request. PrePersist
			/// refuses null.
			/// </summary>
			private OrganizationUnit m_TypeObject;
			/// <summary>
			/// Holds the validated variable-root values until PostPersist commits them. Until then,
			/// ReadValue and GetTargetAttributes read from it.
			/// </summary>
			private DomainInitializer m_VarInitializer;

			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{
			}

			/// <summary>
			/// Chooses the subclass. A FunctionBlock outside a LoupeChart gives FbInvocationCfc. A
			/// Function or null type gives FcInvocationLoupe in a LoupeChart and FcInvocationCfc
			/// elsewhere. Any other type, including a FunctionBlock inside a LoupeChart, fails as
			/// not supported with the type's name.
			/// </summary>
			public override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				if (ObjectParams is not StatementParams statementParams)
				{
					return DomainHelper.InvalidInitializer<StatementParams>();
				}

				m_KeepInsertPosition = statementParams.KeepInsertPosition;

				if (statementParams.AssociatedObject is not VariableParams varParams)
				{
					return DomainHelper.InvalidInitializer<VariableParams>();
				}
				
				Invocation invocation;
				m_TypeObject = varParams.TypeObject as FunctionBlock;
				if (m_TypeObject != null && Parent is not LoupeChart)
				{
					invocation = new FbInvocationCfc();
				}
				else
				{
					m_TypeObject = varParams.TypeObject as Function;
					if (m_TypeObject != null || varParams.TypeObject == null)
					{
						invocation = Parent is LoupeChart ? new FcInvocationLoupe() : new FcInvocationCfc();
					}
					else
					{
						return new EsResult(ResultCode.B_LOGIC_NOT_SUPPORTED, varParams.TypeObject.Name);
					}
				}
				if (m_TypeObject != null && !Equals(Parent.GetCoreTarget(), m_TypeObject.GetCoreTarget()))
				{
					// Type & invocation must be in the same target (including all preconditions)
					return new EsResult(ResultCode.B_CROSS_LOGIC_FORBIDDEN);
				}
				
				// no hook registration here: both new objects are registered below, the variable root first
				var result = InitDomainObject(invocation, null);
				if (!result.IsOK)
				{
					return result;
				}
				// With a null hook context, neither object is registered.
				hookContext?.Add(varParams, invocation.VariableRoot.Parent, invocation.VariableRoot);
				hookContext?.Add(statementParams, invocation.Parent, invocation);
				m_VarInitializer = new DomainInitializer(invocation.VariableRoot, AttributeMode.Init);
				// Values are only validated here; committing waits until PostPersist, after the
				// object exists.
				return m_VarInitializer.ValidateParams(varParams);
			}

			protected override IEsResult PrePersist()
			{
				// We have to do this check first, otherwise invocation microobject will be linked to function microobject and won't be deleted properly.
				if (m_TypeObject == null)
				{
					return EsResult.InvalidArgument("Invocation cannot be created without type");
				}

				return base.PrePersist();
			}

			/// <summary>
			/// Order matters. The type link and the parameters derived from the type's micro object
			/// come first. Then the variable values are committed, and a failure there returns
			/// before the insert position or tasks are touched.
			/// </summary>
			protected override IEsResult PostPersist()
			{
				m_VarInitializer.DomainObject.InsertLink(DomainObjectIds.VariableRoot.Relations.TypeObject, m_TypeObject, -1);
				Variable.CreateParameters(DomainObject.MicroObject, m_TypeObject.MicroObject);

				var result = m_VarInitializer.CommitValues();
				if (!result.IsOK)
				{
					return result;
				}

				m_VarInitializer.CommitCustomValues(false);
				// The chart's insert position moves to the new invocation unless the caller asked
				// to keep it or the chart lacks support.
				if (!m_KeepInsertPosition && Cfc.SupportsInsertPosition(Parent.CoreObject))
				{
					Cfc.SetInsertPosition(Parent.CoreObject, this.DomainObject.CoreObject);
				}

				var mainTaskMode = (MainTaskMode)m_TypeObject.GetAttribute(DomainObjectIds.OrganizationUnit.Attributes.InitialMainTaskMode);
				IList<string> executingTasks = (IList<string>)m_TypeObject.GetAttribute(DomainObjectIds.OrganizationUnit.Attributes.InitialTasks);
				// The job is scheduled only if the type defines a main-task mode other than None
				// or a task list.
				if (mainTaskMode != MainTaskMode.None || executingTasks != null)
				{
					//Co instance dependencies must be not resolvable when invocation was created, otherwise the com dependency can be migratated during initializing the attributes (task association).
					DomainObject.Monitor.ScheduleMaintenanceJob(new TaskInitializationJob((Invocation)DomainObject, mainTaskMode, executingTasks));
				}

				return base.PostPersist();
			}

			public override object ReadValue(DomainObject obj, int attributeId)
			{
				// Variable-root attributes come from the initializer's pending values, keyed by
				// attribute id, rather than from the stored object.
				if (obj.DomainType.Id == DomainObjectIds.VariableRoot.Type)
				{
					// Variable attributes (incl. overrides) are returned by VariableRoot
					return Tools.GetValue<int, object>(m_VarInitializer, attributeId);
				}
				return base.ReadValue(obj, attributeId);
			}
			
			public override IDictionary<string, object> GetTargetAttributes(DomainObject obj)
			{
				if (obj.DomainType.Id == DomainObjectIds.VariableRoot.Type)
				{
					return m_VarInitializer.TargetAttributes;
				}
				return base.GetTargetAttributes(obj);
			}

			public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
			{
				// During the build both type relations answer with the pending type object, before
				// any link is stored.
				if (relationId == DomainObjectIds.VariableRoot.Relations.TypeObject ||
				    relationId == DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit)
				{
					return m_TypeObject;
				}
				return base.GetLinkedObject(obj, relationId);
			}
		}
	}
}
