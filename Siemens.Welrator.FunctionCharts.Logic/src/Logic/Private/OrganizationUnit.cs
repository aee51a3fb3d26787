/*
 * Defines an abstract domain object that owns four parts: an I/O variable declaration, a variable
 * declaration, an external variable declaration and an optional body. The constructor parents
 * these parts to the object, and ApplyData re-syncs them with it. A nested builder lets a subclass
 * create the concrete object, validates the body parameters, can put an input variable named EN in
 * front of the supplied I/O variables, and commits body values only after persisting. Relation
 * classes, common-object-id lookups and link-target lookups resolve requests to the four parts,
 * and deletion, service lookup and consistency upkeep are passed on to them. Environment-change
 * subscriptions are made lazily and notifications are scheduled through Monitor, while static
 * helpers keep the forced and referenced expression links of the micro object up to date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UserProjectManagement.BL;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	abstract class OrganizationUnit
		: DomainObject, IRepresentative, IDomainObjectInternal, IDomainObject, IServiceProvider, IEnvironmentChangeProvider, IOrganizationUnit, IConsistencyMaintainer
	{
		#region Relations

		/// <summary>
		/// Each relation class resolves one declared relation id to the matching part; the cast
		/// assumes the object passed in is an OrganizationUnit.
		/// </summary>
		[Implements(DomainObjectIds.OrganizationUnit.Relations.IOVarDeclaration)]
		sealed class IOVarDeclarationRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				return ((OrganizationUnit)obj).IOVarDeclaration;
			}
		}

		[Implements(DomainObjectIds.OrganizationUnit.Relations.VarDeclaration)]
		sealed class VarDeclarationRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				return ((OrganizationUnit)obj).VarDeclaration;
			}
		}

		[Implements(DomainObjectIds.OrganizationUnit.Relations.ExternalVarDeclaration)]
		sealed class ExternalVarDeclarationRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				return ((OrganizationUnit)obj).ExternalVarDeclaration;
			}
		}

		/// <summary>
		/// Body can be null, so this relation can yield null.
		/// </summary>
		[Implements(DomainObjectIds.OrganizationUnit.Relations.Body)]
		sealed class BodyRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				return ((OrganizationUnit)obj).Body;
			}
		}

		#endregion

		#region Builder

		/// <summary>
		/// Subclasses supply the concrete object through the abstract CreateDomainObject overload,
		/// and the sealed overload runs the whole creation sequence around it; body attribute
		/// values wait in m_BodyInitializer until PostPersist.
		/// </summary>
		public abstract class OrgUnitBuilder : IOVariableParentBuilder
		{
			protected OrgUnitBuilder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{ }

			/// <summary>
			/// Assigned only when the created object has a body, so it stays null for body-less
			/// units; ReadValue and GetTargetAttributes use it whenever they are asked about a
			/// Body.
			/// </summary>
			protected DomainInitializer m_BodyInitializer;

			/// <summary>
			/// When true, an input variable EN is placed first among the I/O variables unless the
			/// first supplied variable is already an input.
			/// </summary>
			protected bool m_InsertEn;

			/// <summary>
			/// When true, the hook context is handed on to I/O variable creation; otherwise null is
			/// passed.
			/// </summary>
			protected bool m_HooksForChildren;

			protected abstract IEsResult CreateDomainObject(int bodyType, out OrganizationUnit domainObject);

			public sealed override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				var orgUnitParams = ObjectParams as OrganizationUnitParams;

				const int unknownTypeId = 0;
				// Falls back to 0 when the parameters are not OrganizationUnitParams or carry no
				// body.
				var bodyType = orgUnitParams?.Body?.TypeId ?? unknownTypeId;

				OrganizationUnit obj;
				var result = CreateDomainObject(bodyType, out obj);
				// A null result counts as success here, while the result of InitDomainObject below
				// must be IsOK.
				if (!EsResultHelper.IsNullOrOK(result))
					return result;

				result = InitDomainObject(obj, hookContext);
				if (!result.IsOK)
					return result;


				// SET INITIAL ATTRIBUTES

				if (obj.Body != null)
				{
					// Body parameters are only validated at this point; their values are committed
					// later in PostPersist.
					m_BodyInitializer = new DomainInitializer(obj.Body, AttributeMode.Init);

					result = m_BodyInitializer.ValidateParams(orgUnitParams?.Body);
					if (!result.IsOK)
						return result;
				}

				var varParams = orgUnitParams?.IOVariables;
				if (m_InsertEn)
				{
					// Only the first supplied variable is examined. For example, [IN1 (Input),
					// OUT1] stays unchanged, [OUT1] becomes [EN, OUT1], and no variables at all
					// becomes [EN]. The check looks at VariableKind, not at the name EN.
					var enVar = varParams?.FirstOrDefault();
					if (!VariableKind.Input.Equals(enVar?.GetAttribute(DomainObjectIds.IOVariable.Attributes.VariableKind)))
						varParams = new[]
						{
							new ObjectParams
							{
								[DomainObjectIds.IOVariable.Attributes.Name] = "EN",
								[DomainObjectIds.IOVariable.Attributes.SectionType] = SectionType.Input,
								[DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.Bool,
								[DomainObjectIds.IOVariable.Attributes.VariableKind] = VariableKind.Input,
								[DomainObjectIds.IOVariable.Attributes.Value] = TypeDef.Lookup(IecDataType.Bool).FormatValue((Object)true),
							},
						}.Concat(varParams ?? Enumerable.Empty<ObjectParams>()).ToList();
				}

				// The resulting variables are created as children of the new object's I/O variable
				// declaration.
				return CreateIOVariables(
					varParams,
					obj.IOVarDeclaration,
					m_HooksForChildren ? hookContext : null);
			}

			protected override IEsResult PostPersist()
			{
				// COMMIT CREATED VALUES

				if (m_BodyInitializer != null)
				{
					// If committing fails, custom values are not committed and base.PostPersist is
					// skipped.
					var result = m_BodyInitializer.CommitValues();
					if (!result.IsOK)
						return result;

					m_BodyInitializer.CommitCustomValues(false);
				}

				return base.PostPersist();
			}

			public override Object ReadValue(DomainObject obj, int attributeId)
			{
				// Body attribute reads are answered from the pending initializer values rather
				// than from the base builder.
				if (obj is Body)
					return m_BodyInitializer.GetValue<int, object>(attributeId);

				return base.ReadValue(obj, attributeId);
			}

			public override IDictionary<string, object> GetTargetAttributes(DomainObject obj)
			{
				if (obj is Body)
					return m_BodyInitializer.TargetAttributes;

				return base.GetTargetAttributes(obj);
			}

			/// <summary>
			/// Only the I/O variable declaration gets linked builders; every other object gets
			/// null.
			/// </summary>
			public override IList<DomainBuilder> GetLinkedBuilders(DomainObject obj, int relationId)
			{
				if (obj is IOVarDeclaration)
					return base.GetLinkedBuilders(obj, relationId);

				return null;
			}
		}

		#endregion

		#region Common object ids

		/// <summary>
		/// Dependent-type codes used by ResolveCommonObjectId; each code maps to one of the four
		/// parts.
		/// </summary>
		public const byte CommonObjectId_IOVarDeclaration = 1;
		public const byte CommonObjectId_VarDeclaration = 2;
		public const byte CommonObjectId_ExternalVarDeclaration = 3;
		public const byte CommonObjectId_Body = 4;

		#endregion

		#region Structural data

		/// <summary>
		/// The parts are fixed for the object's lifetime; the three declarations are required, and
		/// m_Body may be null.
		/// </summary>
		readonly IOVarDeclaration m_IOVarDeclaration;

		readonly VarDeclaration m_VarDeclaration;

		readonly ExternalVarDeclaration m_ExternalVarDeclaration;

		readonly Body m_Body;

		public IOVarDeclaration IOVarDeclaration   { get { return m_IOVarDeclaration;   } }
		public VarDeclaration   VarDeclaration     { get { return m_VarDeclaration;     } }
		public ExternalVarDeclaration ExternalVarDeclaration
		                                           { get { return m_ExternalVarDeclaration; } }
		public Body             Body               { get { return m_Body;               } }


		#region Monitoring data

		/// <summary>
		/// Backing delegate for EnvironmentChangedEvent; its listeners are invoked by
		/// InvokeEnvironmentChangedEvent.
		/// </summary>
		event EventHandler<EventArgs> m_EnvironmentChanged;

		public event EventHandler<EventArgs> EnvironmentChangedEvent
		{
			add
			{
				// The object subscribes to its property container and to the nearest
				// IRepresentative found from its parent only when AddListener returns true;
				// removal undoes them under the matching RemoveListener result, so the two stay
				// paired.
				if (EventHelper.AddListener(ref this.m_EnvironmentChanged, value))
				{
					EnableEnvironmentChangedEvent();

					PropertyContainer.ObjectChanged += Environment_ChangedEvent;

					var representative = Parent.Find<IRepresentative>(true);
					representative.EnvironmentChangedEvent += Environment_ChangedEvent;
				}
			}

			remove
			{
				if (EventHelper.RemoveListener(ref this.m_EnvironmentChanged, value))
				{
					// An ObjectDisposedException during unsubscription is swallowed, so removing a
					// listener from a torn-down object does not throw.
					try
					{
						DisableEnvironmentChangedEvent();

						PropertyContainer.ObjectChanged -= Environment_ChangedEvent;

						var representative = Parent.Find<IRepresentative>(true);
						representative.EnvironmentChangedEvent -= Environment_ChangedEvent;
					}
					catch (ObjectDisposedException)
					{
						// nothing to do 
					}
				}
			}
		}

		void Environment_ChangedEvent(object sender, EventArgs e)
		{
			OnEnvironmentChanged();
		}

		public void OnEnvironmentChanged()
		{
			// Listeners are not called directly; the call is queued through Monitor.ScheduleEvent
			// and happens when InvokeEnvironmentChangedEvent runs.
			Monitor.ScheduleEvent(InvokeEnvironmentChangedEvent);
		}

		void InvokeEnvironmentChangedEvent(object data)
		{
			// Copying the delegate to a local makes the null check and the call use the same
			// instance.
			var handler = this.m_EnvironmentChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public OnlineTargetProxy OnlineProxy
		{
			get
			{
				// Created on first access through the target broker and cached afterwards.
				if (m_OnlineProxy == null)
					m_OnlineProxy = Factory.TargetBroker.GetOnlineTargetProxy(this);
				return m_OnlineProxy;
			}
		}

		OnlineTargetProxy m_OnlineProxy;

		#endregion

		#endregion

		#region Constructor

		protected OrganizationUnit(
			IOVarDeclaration ioVarDeclaration,
			VarDeclaration varDeclaration,
			ExternalVarDeclaration externalVarDeclaration,
			Body body)
		{
			// ASSIGN STRUCTURAL DATA

			m_IOVarDeclaration = ioVarDeclaration;
			// Each part gets this object as parent; the body is parented only when one is given.
			m_IOVarDeclaration.ApplyParent(this);

			m_VarDeclaration = varDeclaration;
			m_VarDeclaration.ApplyParent(this);

			m_ExternalVarDeclaration = externalVarDeclaration;
			m_ExternalVarDeclaration.ApplyParent(this);

			if (body != null)
			{
				m_Body = body;
				m_Body.ApplyParent(this);
			}
		}

		#endregion

		#region General

		public override void ApplyData(DomainImplementation implementation, Object data)
		{
			base.ApplyData(implementation, data);

			// Parts are synced after the base has applied its data; the body is synced even when
			// it is null.
			DomainFactory.SyncDependentObject(this, m_IOVarDeclaration);
			DomainFactory.SyncDependentObject(this, m_VarDeclaration);
			DomainFactory.SyncDependentObject(this, m_ExternalVarDeclaration);
			DomainFactory.SyncDependentObject(this, m_Body);
		}

		public override Object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
		{
			// For example, dependentType 4 yields Body, which may be null; codes outside 1 to 4 go
			// to the base class.
			switch (dependentType)
			{
				case CommonObjectId_IOVarDeclaration:
					return this.IOVarDeclaration;

				case CommonObjectId_VarDeclaration:
					return this.VarDeclaration;

				case CommonObjectId_ExternalVarDeclaration:
					return this.ExternalVarDeclaration;

				case CommonObjectId_Body:
					return this.Body;

				default:
					return base.ResolveCommonObjectId(reader, dependentType);
			}
		}

		#endregion

		#region Copy & Paste
		public override DomainObject ResolveLinkTarget(DomainObject linkSource, int targetTypeId)
		{
			// Specific target type ids map straight to a part; -1 picks the part from the link
			// source's domain type id. Any id not listed reaches the base call.
			switch (targetTypeId)
			{
				// ADDRESS RELATIONS

				case 22: return IOVarDeclaration;
				case 24: return VarDeclaration;
				case 20: return ExternalVarDeclaration;
				case 9:
				case 10:
				case 11:
				case 12:
				case 49: return Body;

				// GENERAL TARGET TYPE ID

				case -1:
					{
						switch (linkSource.DomainType.Id)
						{
							case 23:
								return IOVarDeclaration;

							case 26:
								return VarDeclaration;

							case 21:
							case 46:
							case 47:
								return ExternalVarDeclaration;

							case 13:
							case 31:
							case 32:
							case 35:
							case 38:
							case 39:
							case 40:
							case 50:
								return Body;
						}

						// An unmatched source type leaves the switch and falls through to the base
						// resolution.
						break;
					}
			}

			return base.ResolveLinkTarget(linkSource, targetTypeId);
		}
		#endregion    Copy & Paste

		#region Deleting

		public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
		{
			// Every I/O variable collects its own links before the body does.
			foreach (IOVariable variable in IOVarDeclaration.EnumerateLinkedObjects(DomainObjectIds.IOVarDeclaration.Relations.Members))
				variable.CollectLinksToDelete(objectsToDelete);

			Body?.CollectLinksToDelete(objectsToDelete);

			// The hard references of every referenced expression are mapped to domain objects and
			// added; expressions with no hard-reference collection are skipped.
			using (var expressions = MicroObject.TryGetLinkedObjects(OrgUnitData.Relations.ReferencedExpressions))
			{
				if (expressions != null)
				{
					foreach (var expression in expressions)
					{
						using (var hardRefs = expression.TryGetLinkedObjects(MicroModel.ExpressionData.Relations.HardReferences))
						{
							if (hardRefs == null)
								continue;
							foreach (var hardRefMicro in hardRefs)
							{
								objectsToDelete.Add(DomainFactory.Map<HardReference>(hardRefMicro, true));
							}
						}
					}
				}
			}
		}

		public override IEsResult PrepareDelete(DeleteSet deleteSet)
		{
			// Without a body there is nothing to prepare.
			if (Body == null)
				return EsResult.OK;

			return Body.PrepareDelete(deleteSet);
		}

		#endregion

		#region Attributes and relation observers

		protected override IPropertyContainer CreatePropertyContainer()
		{
			// When a body exists, the unit and its body share the body's property container;
			// otherwise a dedicated one is created.
			return Body?.PropertyContainer ?? new PropertyContainerOrgUnit(this);
		}

		protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name is looked at.
			var name = relationNames[0];

			switch (name)
			{
				case "VariableRoots":
					if (IsAccessible(AccessArea.Variable))
					{
						// DoNotCreateCollection uses an existing collection or the default; any
						// other behavior asks for a new instance.
						var variables = VarDeclaration.GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members, collectionBehavior != BrowsableCollectionBehavior.DoNotCreateCollection ? DomainCollectionParams.NewInstance : DomainCollectionParams.ExistingOrDefault);
						var matched = BrowsableHelper.WrapDomainCollection(variables);

						return new WrappedBrowsableCollection(matched, null, filter, sorter, WorkingContext);
					}
					// Returns null when access is refused, and for any relation name that is not
					// handled.
					return null;

				case "IOVariables":
					if (IsAccessible(AccessArea.IOVariable))
					{
						var ioVariables = IOVarDeclaration.GetLinkedObjects(DomainObjectIds.IOVarDeclaration.Relations.Members, collectionBehavior != BrowsableCollectionBehavior.DoNotCreateCollection ? DomainCollectionParams.NewInstance : DomainCollectionParams.ExistingOrDefault);
						var matched = BrowsableHelper.WrapDomainCollection(ioVariables);

						return new WrappedBrowsableCollection(matched, null, filter, sorter, WorkingContext);
					}
					return null;
			}

			return null;
		}

		protected virtual void EnableEnvironmentChangedEvent()
		{
		}

		protected virtual void DisableEnvironmentChangedEvent()
		{
		}

		#endregion

		#region Helper

		public bool HasEditor()
		{
			// An editor exists only in an offline environment and only for a unit with a body.
			return GetContextCoreObject().Context.EnvironmentType == EnvironmentType.Offline &&
			       Body != null;
		}

		public static void OnForcedExpressionAdded(IMicroObject expression)
		{
			// Adding a forced expression links it to its owning organization unit and switches
			// ForcingEnabled on.
			var orgUnit = expression.FindParent(OrgUnitData.TypeId);
			orgUnit.AddLink(OrgUnitData.Relations.ForcedExpressions, expression);
			orgUnit.Host.GetAttributeSet<IOrganizationUnitAttributes>().ForcingEnabled = true;
		}

		public static void OnForcedExpressionRemoved(IMicroObject expression)
		{
			if (expression == null)
				return;
		
			var orgUnit = expression.FindParent(OrgUnitData.TypeId);

			orgUnit.RemoveLink(OrgUnitData.Relations.ForcedExpressions, expression);
			// ForcingEnabled is switched off only once no forced expressions remain linked.
			TryResetForcingFlag(orgUnit);
		}

		public static void TryResetForcingFlag(IMicroObject orgUnit)
		{
			if (orgUnit.HasLinkedObjects(OrgUnitData.Relations.ForcedExpressions))
				return;

			orgUnit.Host.GetAttributeSet<IOrganizationUnitAttributes>().ForcingEnabled = false;
		}
		
		public static void OnHardReferenceAdded(IMicroObject targetExpression)
		{
			var orgUnit = targetExpression.FindParent(OrgUnitData.TypeId);
			orgUnit.AddLink(OrgUnitData.Relations.ReferencedExpressions, targetExpression);
		}

		public static void OnHardReferenceRemoved(IMicroObject targetExpression, IMicroObject orgUnit = null)
		{
			if (targetExpression == null)
				return;

			using (var refs = targetExpression.TryGetLinkedObjects(MicroModel.ExpressionData.Relations.HardReferences))
			{
				// The referenced-expression link stays as long as any hard reference still points
				// at the expression.
				if (refs != null && refs.Count > 0)
					return;
				
				// The owning unit is looked up only when the caller did not supply one.
				if (orgUnit == null)
					orgUnit = targetExpression.FindParent(OrgUnitData.TypeId);
			} 
			
			orgUnit.RemoveLink(OrgUnitData.Relations.ReferencedExpressions, targetExpression);
		}

		public static void OnHardReferencesRemoved(IMicroObject orgUnit)
		{
			using (var references = orgUnit.TryGetLinkedObjects(OrgUnitData.Relations.ReferencedExpressions))
			{
				if (references == null)
					return;

				foreach (var reference in references)
				{
					// Each referenced expression is checked, and the ones with no hard references
					// left are unlinked from this unit.
					OnHardReferenceRemoved(reference, orgUnit);
				}
			}
		}

		public override object GetService(Type serviceType)
		{
			// Services from the base take priority; the body is asked only as a fallback.
			var result = base.GetService(serviceType);
			if (result != null)
				return result;

			var body = Body;
			return body == null ? null : body.GetService(serviceType);
		}
		
		/// <summary>
		/// Gives 0 when there is no body.
		/// </summary>
		int IOrganizationUnit.BodyTypeId => m_Body?.DomainType.Id ?? 0;

		IDomainObject IOrganizationUnit.Body => m_Body;

		IDomainObject IOrganizationUnit.IOVarDeclaration => m_IOVarDeclaration;

		IDomainObject IOrganizationUnit.VarDeclaration => m_VarDeclaration;

		IDomainObject IOrganizationUnit.ExternalVarDeclaration => m_ExternalVarDeclaration;

		/// <summary>
		/// Passed on only when the body exists and implements IConsistencyMaintainer.
		/// </summary>
		void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects) 
		{
			(Body as IConsistencyMaintainer)?.MaintainConsistency(triggers, involvedObjects);
		}

		/// <summary>
		/// Allows every access by default; subclasses can override to refuse.
		/// </summary>
		public virtual IEsResult OnAccess(AccessArea area, bool forWrite)
		{
			return EsResult.OK;
		}

		public virtual IEsResult OnEdit(AccessArea area, object targetSystemData)
		{
			return EsResult.OK;
		}

		#endregion
	}
}
