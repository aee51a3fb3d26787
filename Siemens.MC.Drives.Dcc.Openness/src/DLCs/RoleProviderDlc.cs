using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ApcObjectModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CompilerServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.Welrator.FaultLogging.Utilities;

namespace Siemens.MC.Drives.Dcc.Openness.DLCs 
{
	/// <summary>
	/// This modifies <see cref="IBrowsable.GetRelatedObjects(string[])"/> and <see cref="IBrowsable.GetRelatedObjects(string[], IBrowsingFilter, IBrowsingSorter, String[], BrowsableCollectionBehavior)"/>.
	/// Additional relations to raw objects for <see cref="DccChart.DccChartContainer"/> are introduced.
	/// </summary>
	internal class RoleProviderDlc : AbstractDlcBase, IGenericBrowserBrowsingExtension
	{
		/// <summary>
		/// Always false: this extension does not answer a query for several relations at once.
		/// </summary>
		public bool SupportsMultiRelationQuery
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The chart container role is served as a child of its own (GetChildren); no children are
		/// added to the collections of other extensions, so the answer is an empty collection of
		/// the target's behaviour.
		/// </summary>
		public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
		{
			return new BrowsableCollection(new IBrowsable[] { }, sorter, filter, targetCollection?.Behavior ?? BrowsableCollectionBehavior.None);
		}

		/// <summary>
		/// Returns related services of a CIR or ModBlock connected to "parent" via one of given "relationNames".
		/// </summary>
		/// <param name="parent">Browsable object whose connected browsables are to be retrieved.</param>
		/// <param name="relationNames">Names of the possible relations. Elements connected to "parent" via one of those relations are retrieved.</param>
		/// <param name="filter">An IBrowsingFilter implementation that should be used to filter the items.</param>
		/// <param name="sorter">An IBrowsingSorter implementation that should be used to sort the items.</param>
		/// <param name="collectionBehavior">An object that defines the collection behavior.</param>
		/// <returns>Collection containing retrieved items.</returns>
		public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
		{
			// The collection starts empty with the caller's sorter, filter and behaviour, so a
			// call with no matching relation name returns an empty collection, not null.
			var resultList = new BrowsableCollection(new IBrowsable[] { }, sorter, filter, collectionBehavior);
			// A null relationNames array throws here; an empty one returns the empty collection.
			Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(relationNames, nameof(relationNames));

			foreach (var relationName in relationNames)
			{
				// Only the chart container relation is served. Each matching entry adds its own
				// role, so a repeated name yields a repeated container.
				if (relationName.Equals("Siemens.MC.Drives.Dcc.Openness.DccChartContainer") == false)
				{
					continue;
				}
				// A null drive object is handled by IsDccSupported, which reports it as
				// unsupported.
				var driveobject = GetDriveObject(parent, filter, sorter, collectionBehavior);
				if (IsDccSupported(driveobject) is false)
				{
					continue;
				}

				var parentAsDrive = driveobject.GetService<ICoreObject>();
				var ioObjectFactory = ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(this.WorkingContext, parentAsDrive).GetService<CompoundFactory>();
				var chartContainer = CreateChartContainerProxy(parentAsDrive, ioObjectFactory);
				IBrowsable result;

				// The licence chooses the role: ChartContainerRole with a licence,
				// FreeChartContainerRole without. Both wrap the same kind of availability proxy.
				if (IsDccLicenseAvailable(parentAsDrive))
				{
					result = new Roles.ChartContainerRole(chartContainer, this.WorkingContext, driveobject);
				}
				else
				{
					result = new Roles.FreeChartContainerRole(chartContainer, this.WorkingContext, driveobject);
				}

				resultList.Add(result);
			}

			return resultList;
		}

		/// <summary>
		/// Walks two levels up the parent relation, takes the rack of that ancestor, and returns
		/// the rack's drive object as a browsable. Returns null when no rack is found.
		/// </summary>
		private IBrowsable GetDriveObject(IBrowsable browsable, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
		{
			IBrowsable parent = this.GetParent(browsable, filter, sorter, collectionBehavior);

			ICoreObject cirOrModBlock = DccDeviceNavigation.GetRack((GetParent(parent, filter, sorter, collectionBehavior) as IServiceProvider).MapToCoreObject());

			if (cirOrModBlock == null)
			{
				return null;
			}

			return DccDeviceNavigation.GetDriveObject(cirOrModBlock).GetService<IBrowsable>();
		}

		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals")]
		private bool IsDccSupported(IBrowsable driveObjectBrowsable)
		{
			// A missing browsable, a missing or deleted core object, or one that is not a drive
			// object all count as unsupported.
			if (driveObjectBrowsable == null)
			{
				return false;
			}

			bool isSupported = false;

			var driveObject = (driveObjectBrowsable as IServiceProvider)?.GetService(typeof(ICoreObject)) as ICoreObject;

			if (driveObject != null && driveObject.IsDeleted == false)
			{
				if (driveObject.IsDriveObject())
				{
					var dccPartManager = new DccChartDoPartManager(this.WorkingContext, driveObject);
					isSupported = dccPartManager.IsDccSupported();
				}
			}

			return isSupported;
		}

		private IBrowsable GetParent(IBrowsable browsable, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
		{
			// Yields null when the relation query returns no collection; otherwise the first
			// related parent.
			return browsable.GetRelatedObjects(new string[] { "Parent" }, filter, sorter, null, collectionBehavior)?[0];
		}

		private bool IsDccLicenseAvailable(ICoreObject device)
		{
			// No licence manager factory, no licence manager, or a grant result other than true
			// all count as no licence.
			this.WorkingContext.DlcResolver.TryGet(out IDccLicenseManagerFactory factory);
			var licenseManager = factory?.GetDccLicenseManager(device);
			return licenseManager?.GrantLicense(true) == true;
		}

		private static ChartContainerAvailabilityProxy CreateChartContainerProxy(ICoreObject driveCoreObject, IESObjectWrapperFactory factory)
		{
			return new ChartContainerAvailabilityProxy(factory.CreateDriveObject(driveCoreObject, null));
		}
	}

}
