/*
 * Holds the top-level objects of one delete operation and dispatches delete hooks over them,
 * exposing them to hook code both as the delete context and as hook-object access. Hook modules
 * receive the set through PrepareHook. ExecuteHook either hands the whole set to the target system
 * or runs a single hook inside a read context of the target's monitor. A single collector, created
 * on first need and seeded with every top object keyed by its list index, backs the
 * IHookObjectAccess members. Post-delete and cleanup actions gathered during hooks are fired by
 * CallPostDelete, internal ones before public ones, with cleanup scheduled as a maintenance job.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.BasicTypes;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.ES.ErrorHandling;
using IDomainObject = Siemens.Welrator.ES.Interfaces.IDomainObject;
using IHookObjectAccess = Siemens.Welrator.FunctionCharts.Targets.IHookObjectAccess;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Liste von Objekten, die von einem Löschvorgang erfasst werden. Sie implementiert den Bereich des Hook-Zugriffs in
	/// interne und öffentliche Abschnitte zur Sicherung der Frameworks und Gewährleitung der Hook-Erweiterbarkeit.
	/// 
	/// Im Unterschied zu einem SuperIterator muss die DeleteSet evtl. auch Log- und Fehlermeldungen unterstützen. Deshalb hat
	/// sie Instanzreferenzen in allen Ebenen.
	/// </summary>
	internal sealed class DeleteSet : HookDispatcher<IDeleteHookContext>, IEquatable<DeleteSet>,
		IDeleteHookContext, IHookObjectAccess
	{
		/// <summary>
		/// Internal code reads the concrete list through Original, exposed as TopObjects, while
		/// hooks get the wrapper itself through Objects.
		/// </summary>
		private readonly InterfaceList<DomainObject, IDomainObject> m_TopObjects;
		/// <summary>
		/// Created by SetupObjectCollector on first need and then reused; until then it is null.
		/// </summary>
		private StandardHookObjectCollector m_ObjectCollector;
		/// <summary>
		/// These three are multicast delegates combined with +=, and each stays null until its
		/// first registration.
		/// </summary>
		private Action m_PostDeleteInternal;
		private Action m_PostDeletePublic;
		private Action m_Cleanup;

		public DeleteSet(DeletionParams deletionParams)
		{
			DeletionParams = deletionParams;
			m_TopObjects = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DeleteSet);
		}

		public bool Equals(DeleteSet other)
		{
			// Two sets are equal when Tools.ListsEqual accepts their top-object lists; deletion
			// parameters and registered actions play no part.
			return other != null && Tools.ListsEqual(other.m_TopObjects.Original, m_TopObjects.Original);
		}

		/// <summary>
		/// A constant keeps equal sets hashing alike, at the price of every set sharing one bucket.
		/// </summary>
		public override int GetHashCode()
		{
			// das ist ok, weil die einzige Situation, wo Set-Instanzen abgeglichen werden, die Ausnahmepfad-Validierung ist.
			return 0;
		}

		#region HookDispatcher
		protected override IEsResult PrepareHook(TargetModule module)
		{
			return module.OnDelete(this);
		}

		protected override IEsResult ExecuteHook(Func<IDeleteHookContext, IEsResult> hookExecution)
		{
			// A null hook execution means the target system handles the delete itself, only
			// queried in check-only mode and otherwise queried and executed.
			if (hookExecution == null)
			{
				return TargetSystem.OnDelete(CheckOnly ? HookMode.QueryOnly : HookMode.QueryAndExecute, this);
			}

			// The single hook runs inside a read context of the target's monitor, which is
			// disposed when the hook returns or throws.
			using (var context = TargetSystem.Monitor.EnterReadContext())
			{
				return hookExecution(this);
			}
		}
		#endregion

		internal DeletionParams DeletionParams
		{ get; }

		internal List<DomainObject> TopObjects
		{
			get { return m_TopObjects.Original; }
		}

		/// <summary>
		/// Assigned by the caller and returned unchanged by CommonParents, so it is null if never
		/// set.
		/// </summary>
		internal IEnumerable<DomainObject> TopParents
		{
			get;
			set;
		}

		internal void CollectHookObjects()
		{
			// Nothing is collected in check-only mode, nor when there is no target system or it
			// offers no traversal guide for delete.
			if (!CheckOnly)
			{
				var guide = TargetSystem?.GetTraversalGuide(TargetProxy.GuideSlot.OnDelete);
				if (guide != null)
				{
					SetupObjectCollector();

					// Zunächst benötigte Aggregates aufsammeln...
					m_ObjectCollector.Guide = guide;
					// Each top object's children are added under a root id derived from its index,
					// the same id SetupObjectCollector gave the top object itself.
					for (var topIndex = 0; topIndex < m_TopObjects.Original.Count; topIndex++)
					{
						var topObject = m_TopObjects.Original[topIndex];
						m_ObjectCollector.AddChildren(topObject, HookItem.IndexToId(topIndex));
					}
				}
			}
		}

		/// <summary>
		/// Internal post-delete actions are kept apart from public ones so CallPostDelete can run
		/// them first.
		/// </summary>
		internal void OnPostDelete(Action postDelete)
		{
			CheckPostDelete();
			m_PostDeleteInternal += postDelete;
		}

		/// <summary>
		/// Runs internal post-delete actions, then public ones; cleanup handlers are not run here
		/// but combined into one maintenance job on the target's monitor.
		/// </summary>
		internal void CallPostDelete()
		{
			m_PostDeleteInternal?.Invoke();
			m_PostDeletePublic?.Invoke();

			if (m_Cleanup != null)
			{
				TargetSystem.Monitor.ScheduleMaintenanceJob(new MaintenanceAction(m_Cleanup), null);
			}
		}

		#region IDeleteContext Members
		public IEnumerable<IDomainObject> CommonParents
		{
			get { return TopParents; }
		}

		#region IList
		public int Count
		{
			get { return m_TopObjects.Count; }
		}

		public IList<IDomainObject> Objects
		{
			get { return m_TopObjects; }
		}
		#endregion

		public IDictionary<string, object> Arguments
		{
			get { return DeletionParams.Arguments; }
		}

		public object TargetSystemData
		{
			get { return DeletionParams.TargetSystemData; }
		}
		public object FolderParams
		{
			get { return DeletionParams.FolderParams; }
		}

		public bool ProgressEnabled
		{ get; internal set; }

		public void RegisterPostDelete(Action postDelete)
		{
			CheckPostDelete();
			m_PostDeletePublic += postDelete;
		}

		public void RegisterCleanup(Action cleanUpHandler)
		{
			CheckPostDelete();
			m_Cleanup += cleanUpHandler;
		}

		/// <summary>
		/// Deduplicated cleanup: the argument named argumentName holds a HashSet of keys, created
		/// on first use, and the handler is registered only when its key is new. Two calls with the
		/// same name and key 5 register the handler once, while a further call with key 6 registers
		/// it again. If the argument already holds anything other than a HashSet&lt;object&gt;,
		/// InvalidOperationException is thrown.
		/// </summary>
		public void RegisterCleanup(string argumentName, object key, Action cleanUpHandler)
		{
			if (argumentName == null)
			{
				throw new ArgumentNullException("argumentName");
			}
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			HashSet<object> set;

			object existing;
			if (Arguments.TryGetValue(argumentName, out existing))
			{
				set = existing as HashSet<object>;
				if (set == null)
				{
					throw new InvalidOperationException("The argument '" + argumentName + "' is already in use");
				}
			}
			else
			{
				set = new HashSet<object>();
				Arguments[argumentName] = set;
			}

			if (set.Add(key))
			{
				RegisterCleanup(cleanUpHandler);
			}
		}
		#endregion

		// Grundlage für den Zugriff auf die Hook-Objekte
		IEnumerable<HookItem> IHookObjectAccess.GetRootObjects()
		{
			SetupObjectCollector();
			// The parameterless overload passes type id 0, while the typed overload passes the
			// caller's id.
			return m_ObjectCollector.GetObjects(0, true);
		}

		IEnumerable<HookItem> IHookObjectAccess.GetRootObjects(int typeId)
		{
			SetupObjectCollector();
			return m_ObjectCollector.GetObjects(typeId, true);
		}

		IEnumerable<HookItem> IHookObjectAccess.GetAllObjects(int typeId)
		{
			// Unlike the root-object accessors, these do not create the collector, so CheckIfReady
			// receives null unless SetupObjectCollector has already run.
			HookObjectCollector.CheckIfReady(m_ObjectCollector, typeId);
			return m_ObjectCollector.GetObjects(typeId, false);
		}

		IEnumerable<HookItem> IHookObjectAccess.GetAggregatedObjects(HookItem rootObject, int typeId)
		{
			HookObjectCollector.CheckIfReady(m_ObjectCollector, typeId);
			return m_ObjectCollector.GetAggregatedObjects(rootObject, typeId);
		}

		private void CheckPostDelete()
		{
			// Registration of post-delete and cleanup actions is rejected while the hook runs for
			// the entire target.
			if (CallContext == HookCallContext.EntireTarget)
			{
				throw new NotSupportedException("Cleanup handlers are not supported in the context of an EntireTarget hook");
			}
		}

		private void SetupObjectCollector()
		{
			if (m_ObjectCollector == null)
			{
				m_ObjectCollector = new StandardHookObjectCollector();
				// Seeds the collector with every top object under its own domain type, with no
				// parent and a root id from its list index, so CollectHookObjects can attach
				// children to the same ids.
				for (var topIndex = 0; topIndex < m_TopObjects.Original.Count; topIndex++)
				{
					var topObject = m_TopObjects.Original[topIndex];
					m_ObjectCollector.Add(topObject.DomainType, new HookItem(topObject, null) {RootId = HookItem.IndexToId(topIndex)});
				}
			}
		}
	}
}
