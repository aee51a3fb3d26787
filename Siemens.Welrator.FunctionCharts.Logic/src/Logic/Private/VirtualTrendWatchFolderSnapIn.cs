/*
 * Specialises the folder wrapper for a folder of trend and watch objects that also offers a force
 * table when forcing is available. Forcing counts as available only when the target broker finds
 * exactly one valid target system for the parent's target and that system has the forcing-access
 * feature. The display name is fixed at construction from that check. The ForceTable relation
 * yields a single force-table entry only with forcing, and clipboard targets come from the
 * parent's system folder.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Ordner zur Ablage von Trend- und Beobachtungsobjekten sowie der Forcetabelle.
	/// </summary>
	internal sealed class VirtualTrendWatchFolderSnapIn : VirtualFolderSnapIn
	{
		/// <summary>
		/// Chosen once in the constructor, so a later change in forcing availability does not
		/// update the name.
		/// </summary>
		private readonly IPropertyAdapter m_NameAdapter;

		public VirtualTrendWatchFolderSnapIn(IVirtualFolder genericVirtualFolder, IBrowsable browsingParent)
			: base(genericVirtualFolder, browsingParent)
		{
			// The base constructor has already stored the folder and parent that IsForcingEnabled
			// needs here.
			m_NameAdapter = new PropertyAdapterMultiString("Name", this, SharedResources.GetString(IsForcingEnabled() ? "TrendWatchForcingFolder" : "TrendWatchFolder"));
		}

		public override object GetService(Type serviceType)
		{
			if (serviceType == typeof(IClipboardTarget))
			{
				// Pastes go to the parent's system folder; since the base class routes its
				// clipboard members through GetService, those land there too.
				var trendWatchFolder = m_BrowsingParent.GetSystemFolder(false);
				return trendWatchFolder.GetService<IClipboardTarget>();
			}
			return base.GetService(serviceType);
		}

		public override IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes,
			BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name decides whether the force table is requested.
			var name = relationNames[0];
			if (name == "ForceTable")
			{
				if (IsForcingEnabled())
				{
					IBrowsable table = new ForceTableBrowsable(m_BrowsingParent);
					return new BrowsableCollection(new[] { table }, sorter, filter, collectionBehavior);
				}
				// Without forcing, this relation yields null rather than an empty collection.
				return null;
			}
			return base.GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}

		public override IPropertyAdapter this[string name]
		{
			get
			{
				if (name == "Name")
				{
					return m_NameAdapter;
				}

				return base[name];
			}
		}

		private bool IsForcingEnabled()
		{
			var targets = GetTargetBroker().DetermineValidTargetSystems(m_BrowsingParent.GetTarget(false));
			// Zero or several valid targets count as no forcing; with exactly one, its
			// ForcingAccess feature flag decides.
			if (targets.Count == 1)
			{
				return (targets[0].Features & TargetFeatures.ForcingAccess) != 0;
			}
			return false;
		}
	}
}
