using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Object oriented representation of a DCB library that contains a collection of block types.
    /// </summary>
    public class DcbFolder
    {
        /// <summary>
        /// The name is the folder key. DcbLibrary.FindFolder matches it with ==, so families that
        /// differ only in case get separate folders.
        /// </summary>
        private readonly string m_Name;
        private readonly IList<DcbType> m_BlockTypes;
        /// <summary>
        /// Back reference to DcbLibrary
        /// </summary>
        private readonly DcbLibrary m_Library;

        /// <summary>
        /// Name of this block type folder (e.g. length basic 3 library).
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// List of block types in this library.
        /// </summary>
        public IList<DcbType> BlockTypes
        {
            // Returns the live list, in insertion order.
            get { return m_BlockTypes; }
        }

        /// <summary>
        /// Back reference to corresponding library.
        /// </summary>
        public DcbLibrary Library
        {
            get { return m_Library; }
        }

        /// <summary>
        /// Creates a new hierarchical folder.
        /// </summary>
        /// <param name="name">Display name of folder.</param>
        /// <param name="library">Reference to direct parent library.</param>
        public DcbFolder(string name, DcbLibrary library = null)
        {
            m_Name = name;
            // Null when the folder was created without a library. Library then stays null.
            m_Library = library;
            m_BlockTypes = new List<DcbType>();
        }

        /// <summary>
        /// Adds a new block type to library.
        /// </summary>
        /// <param name="blockType">block type to add.</param>
        public void AddBlockType(DcbType blockType)
        {
            m_BlockTypes.Add(blockType);
        }
    }
}
