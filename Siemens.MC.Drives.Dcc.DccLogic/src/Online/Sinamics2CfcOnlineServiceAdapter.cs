/*
 * Connects function-chart online handling to drive devices. It does this in two roles: it is a
 * custom online service that clients register with, and it is a single notification target on the
 * platform online service. Registration is counted: the first client subscribes this adapter and
 * the last one to leave unsubscribes it. A notification about a target accepted by
 * UMainNonProgramableTarget.IsSinamics is expanded into the drive objects of that target's device
 * and passed on to the registered clients. GetOnlineState must run before RegisterForOnline or
 * UnregisterForOnline, because it is the only place that loads m_OnlineService.
 */
using System.Collections.Generic;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
	/// <summary>
	///  Description of Sinamics2CfcOnlineServiceAdapter.
	/// </summary>
	internal class Sinamics2CfcOnlineServiceAdapter : AbstractDlcBase, ICustomOnlineService, IOnlineNotification
	{
		/// <summary>
		/// The registered objects
		/// </summary>
		private readonly List<IOnlineNotification> m_Clients = new List<IOnlineNotification>();

		/// <summary>
		///  The online service
		/// </summary>
		private IOnlineService m_OnlineService;

		#region IOnlineNotification

		/// <summary>
		/// A null target, or one that fails the IsSinamics check, never blocks going offline.
		/// Otherwise the answer is false as soon as any client refuses for any drive object of the
		/// target.
		/// </summary>
		bool IOnlineNotification.CanGoOffline(ICoreObject target)
		{
			if (target == null)
			{
				return true;
			}

			if (!UMainNonProgramableTarget.IsSinamics(target))
			{
				return true;
			}

			// Iterating over a copy lets a client register or unregister from inside its callback
			// without invalidating this enumeration.
			var clients = new List<IOnlineNotification>(m_Clients);
			var driveObjects = GetDriveDriveObjects(target);
			foreach (var c in clients)
			{
				foreach (var d in driveObjects)
				{
					if (!c.CanGoOffline(d))
					{
						return false;
					}
				}
			}
			return true;
		}

		OnlineUpdatePriority IOnlineNotification.GetUpdatePriority(ICoreObject target)
		{
			return OnlineUpdatePriority.Normal;
		}

		/// <summary>
		/// The target list is converted once, and that same drive object collection is handed to
		/// each client in turn. It is disposed after every client has been notified. For an empty
		/// targetList, GetDriveObjectCollection returns null and clients receive null.
		/// </summary>
		void IOnlineNotification.GoingOffline(ICoreObjectCollection targetList)
		{
			if (targetList == null)
			{
				return;
			}
			var clients = new List<IOnlineNotification>(m_Clients);
			using (var driveObjects = GetDriveObjectCollection(targetList))
			{
				foreach (var c in clients)
				{
					c.GoingOffline(driveObjects);
				}
			}
		}

		/// <summary>
		/// Mirrors GoingOffline. The drive object collection is built once, shared by all clients,
		/// and disposed after the loop.
		/// </summary>
		void IOnlineNotification.GoingOnline(ICoreObjectCollection targetList)
		{
			if (targetList == null)
			{
				return;
			}
			var clients = new List<IOnlineNotification>(m_Clients);
			using (var driveObjects = GetDriveObjectCollection(targetList))
			{
				foreach (var c in clients)
				{
					c.GoingOnline(driveObjects);
				}
			}
		}

		void IOnlineNotification.GoneOnline(ICoreObject target)
		{
			if (!UMainNonProgramableTarget.IsSinamics(target))
			{
				return;
			}

			var clients = new List<IOnlineNotification>(m_Clients);
			var driveObjects = GetDriveDriveObjects(target);
			// The drive object loop is outer and the client loop is inner, so each drive object is
			// announced to every client before the next drive object.
			foreach (var d in driveObjects)
			{
				foreach (var c in clients)
				{
					c.GoneOnline(d);
				}
			}
		}

		#endregion IOnlineNotification

		#region ICustomOnlineService
		/// <summary>
		/// Besides answering, this loads the online service through the working context reached
		/// from the target's IServiceProvider and caches it in m_OnlineService. The state itself
		/// comes from the device of the target viewed as a drive object, not from that service.
		/// </summary>
		TargetOnlineState ICustomOnlineService.GetOnlineState(ICoreObject target)
		{
			ICoreObject obj = target;
			var serviceProvider = target as System.IServiceProvider;
			var context = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetWorkingContext(serviceProvider);
			var service = context.DlcManager.Load(DlcServiceIds.s_OnlineService, true);
			m_OnlineService = (IOnlineService)service;

			var driveObject = new UDriveObject(obj);
			return driveObject.UDevice.IsOnline() ? TargetOnlineState.Online : TargetOnlineState.Offline;
		}

		bool ICustomOnlineService.IsAutoOnlineModeEnabled(ICoreObject resourceTarget)
		{
			// Automatic online mode is never offered for any target.
			return false;
		}

		IEnumerable<ICoreObject> ICustomOnlineService.GetRelevantTargetsForOnline(ICoreObject resourceTarget)
		{
			// The caller receives null here, not an empty sequence.
			return null;
		}

		void ICustomOnlineService.RegisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget)
		{
			// Subscribes only on the change from zero clients to one, so the platform service
			// holds one registration however many clients join. resourceTarget and clientId are
			// not used, and the same client may be added twice; it then needs two unregister
			// calls.
			if (m_Clients.Count == 0)
			{
				m_OnlineService.RegisterForOnline(this);
			}
			m_Clients.Add(notificationTarget);
		}

		void ICustomOnlineService.UnregisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget)
		{
			// List.Remove drops only the first matching entry. If the list was already empty
			// before this call, the count stays zero and UnregisterForOnline on the platform
			// service is called again.
			m_Clients.Remove(notificationTarget);
			if (m_Clients.Count == 0)
			{
				m_OnlineService.UnregisterForOnline(this);
			}
		}
		#endregion ICustomOnlineService

		#region internal helper methods

		/// <summary>
		///   Gets the drive objects.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		private List<ICoreObject> GetDriveDriveObjects(ICoreObject target)
		{
			// Chains target, then its device, then that device's drive objects.
			return new UMainNonProgramableTarget(target).GetDevice().GetDriveObjects();
		}

		/// <summary>
		/// Gets the drive object collection.
		/// </summary>
		/// <param name="targetList">The target list.</param>
		/// <returns></returns>
		private ICoreObjectCollection GetDriveObjectCollection(ICoreObjectCollection targetList)
		{
			// The collection is created lazily from the persistence of the first target. The check
			// runs before the IsSinamics test, so a non-empty list yields a non-null collection
			// even when no target matches. Example: targets A (not matching) and B (matching, with
			// drive objects D1 and D2) give a collection holding D1 and D2.
			ICoreObjectCollection driveObjectCollection = null;
			foreach (ICoreObject target in targetList)
			{
				if (driveObjectCollection == null)
				{
					driveObjectCollection = target.Context.Persistence.CreateCoreObjectCollection();
				}
				if (UMainNonProgramableTarget.IsSinamics(target))
				{
					foreach (ICoreObject driveObject in GetDriveDriveObjects(target))
					{
						driveObjectCollection.Add(driveObject);
					}
				}
			}
			return driveObjectCollection;
		}

		#endregion internal helper methods

	}
}
