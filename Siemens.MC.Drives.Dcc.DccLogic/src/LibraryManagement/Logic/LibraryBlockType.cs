/*
 * Pairs a block type's data with its version object in the project library. The constructor is
 * private, so instances come only from the two factory methods. ConstructExtensionLibraryBlockType
 * stores the version object it is given. ConstructStandardLibraryBlockType always stores null.
 * Both fields are readonly and fixed at construction.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Data model for standard and extension lib block types
    /// </summary>
    internal class LibraryBlockType
    {
        #region Properties
        /// <summary>
        /// Value object storing the properties and statistics for deriving the block type's name.
        /// </summary>
        public DcbLibType BlockTypeData { get { return m_BlockTypeData; } }
        /// <summary>
        /// Null for every instance made by ConstructStandardLibraryBlockType, so callers must allow
        /// for null.
        /// </summary>
        public Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.IULibraryDcbTypeVersionObject BlockVersionObject
        {
            get { return m_BlockVersionObject; }
        }
        #endregion

        #region Constructors
        private LibraryBlockType(DcbLibType blockTypeData, Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.IULibraryDcbTypeVersionObject versionObjectInProjectLibrary)
        {
            m_BlockVersionObject = versionObjectInProjectLibrary;
            m_BlockTypeData = blockTypeData;
        }

        #endregion

        public static LibraryBlockType ConstructExtensionLibraryBlockType(DcbLibType blockTypeData, BusinessLogic.IULibraryDcbTypeVersionObject blockVersionObject)
        {
            return new LibraryBlockType(blockTypeData, blockVersionObject);
        }

        public static LibraryBlockType ConstructStandardLibraryBlockType(DcbLibType blockTypeData)
        {
            return new LibraryBlockType(blockTypeData, null);
        }

        #region Private members
        private readonly DcbLibType m_BlockTypeData;
        private readonly Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.IULibraryDcbTypeVersionObject m_BlockVersionObject;
        #endregion
    }
}
