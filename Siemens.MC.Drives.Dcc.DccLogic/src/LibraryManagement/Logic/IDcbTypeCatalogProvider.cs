/*
 * Gets the block type catalog for a chart container and unloads it again; both calls take that
 * container, which picks the catalog they act on.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal interface IDcbTypeCatalogProvider
    {
        DcbTypeCatalog GetCatalog(Siemens.Welrator.ES.Interfaces.IDomainObject chartContainer);
        void UnloadCatalog(Siemens.Welrator.ES.Interfaces.IDomainObject chartContainer);
    }
}
