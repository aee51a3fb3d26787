/*
 * Creates folder wrappers for one folder type. Initialize builds and initializes a generic
 * virtual-folder factory from the folder service and records the meta's universal type, and must
 * run before any instance is created. CreateInstance then wraps each generic folder in a
 * trend-watch or plain snap-in depending on that type. Object-id resolution is delegated to the
 * standard folder factory, loaded by identifier.
 */
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics.NamingService;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.DomainServices.FolderService.Meta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Factory für VirtualFolders
	/// </summary>
	internal sealed class VirtualFolderSnapInFactory : AbstractDlcBase,
		IVirtualFolderFactory,
		IStrongCommonObjectIdResolver
	{
		private IVirtualFolderFactory m_GenericFactory;
		private string m_UniversalType;

		public void Initialize(IFolderService folderService, IVirtualFolderMeta vFMeta)
		{
			m_GenericFactory = folderService.CreateGenericVirtualFolderFactory();
			m_GenericFactory.Initialize(folderService, vFMeta);
			m_UniversalType = vFMeta.UniversalType;
		}

		public IVirtualFolder CreateInstance(IBrowsable parent)
		{
			var genericVFolder = m_GenericFactory.CreateInstance(parent);

			// Only the trend-watch universal type gets the specialised wrapper; every other value,
			// null included, falls to the plain one.
			switch (m_UniversalType)
			{
				case "FunctionChartsTrendWatchFolder":
					{
						return new VirtualTrendWatchFolderSnapIn(genericVFolder, parent);
					}
				default:
					{
						return new VirtualFolderSnapIn(genericVFolder, parent);
					}
			}
		}

		public bool IsProjectVersionCompatible(IVirtualFolderMeta virtualFolderMeta)
		{
			return true;
		}

		/// <summary>
		/// Unique instances come straight from the generic factory and are not wrapped.
		/// </summary>
		public IVirtualFolder CreateUniqueInstance(IBrowsable parent)
		{
			return m_GenericFactory.CreateUniqueInstance(parent);
		}

		#region IStrongCommonObjectIdResolver Members

		object IStrongCommonObjectIdResolver.Resolve(ICommonObjectIdReader reader, object parent)
		{
			// The resolver is loaded on every call by the same identifier the snap-ins report as
			// ResolverDlcId.
			var resolverObj = Tools.LoadDlc<IStrongCommonObjectIdResolver>(WorkingContext, "Siemens.Automation.DomainServices.FolderService.StandardVirtualFolderFactory");
			return resolverObj.Resolve(reader, parent);
		}

		#endregion
	}
}
