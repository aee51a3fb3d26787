using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    /// <summary>
    /// A block library as the paper licence report sees it: the paper licences it needs.
    /// </summary>
    internal interface IDcbLibrary
    {
        List<DccPaperLicenceTypes> GetRequiredPaperLicences();
    }

    /// <summary>
    /// The block libraries imported into the project or used by a device.
    /// </summary>
    internal interface IPaperLicenceProjectDcbLibraryRepository
    {
        List<IDcbLibrary> GetImportedDcbLibs();
    }
}
