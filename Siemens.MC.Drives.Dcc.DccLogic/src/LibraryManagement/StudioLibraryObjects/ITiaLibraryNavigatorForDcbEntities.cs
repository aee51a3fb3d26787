using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    /// <summary>
    /// Lawful enumerator for a projects document and master copy folder's type objects.
    /// </summary>
    public interface ITiaLibraryNavigatorForDcbEntities
    {
        /// <summary>
        /// Returns an iterator type for all library type objects of master copy folder and the document folder.
        /// </summary>
        IEnumerable<BusinessLogic.IULibraryTypeObject> GetDcbLibraryTypeObjects();
    }
}
