/*
 * Keeps a static registry of domain grids keyed by their core object. A mass-import refresh
 * reaches only grids registered there and does nothing for unknown objects.
 */
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.ObjectFrame;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	internal class SequenceGridControls
	{
		internal static Dictionary<ICoreObject, IDomainGrid> DomainGrids
		{
			get;
		} = new Dictionary<ICoreObject, IDomainGrid>();

		public static void RefreshGridForMassImport(ICoreObject coreObject, string serviceId)
		{
			if (DomainGrids.TryGetValue(coreObject, out var grid))
			{
				grid.RefreshData(serviceId);
			}
		}
	}
}
