using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Object oriented representation of a DCB library that contains a collection of block types.
    /// </summary>
    public class DcbLibrary : System.IEquatable<DcbLibrary>
    {
        /// <summary>
        /// This library owns the folder list, and DcbFolders returns it directly.
        /// </summary>
        private readonly IList<DcbFolder> m_Folders;

        /// <summary>
        /// Library with folders.
        /// </summary>
        public IList<DcbFolder> DcbFolders 
        {
            get
            {
                return m_Folders;
            }
        }

        private DccOaApplicationDescriptor m_OaDescriptor;
        /// <summary>
        /// Gets or sets the oa descriptor. this library was parsed from.
        /// </summary>
        /// <value>
        /// The oa descriptor.
        /// </value>
        public DccOaApplicationDescriptor OaDescriptor
        {
            get { return m_OaDescriptor; }
            set { m_OaDescriptor = value; }
        }

        /// <summary>
        /// DCB text table
        /// </summary>
        private readonly DcbTextTable m_TextTable = new DcbTextTable();
        /// <summary>
        /// Property for getting DCB text table data
        /// </summary>
        public DcbTextTable DcbTextTable { get { return m_TextTable; } }

        /// <summary>
        /// Property for giving OA SD Info
        /// </summary>
        public IDccOaSdInfo SdOaInfo
        {
            get; set;
        }

        /// <summary>
        /// Specify the path to the folder containing all required soft and hardware extras for this library
        /// </summary>
        public string ExtrasFolderPath
        {
            get;
            set;
        }

        public List<uint> Licenses { get; set; }

        /// <summary>
        /// Creates a new library object.
        /// </summary>
        public DcbLibrary(DccOaApplicationDescriptor oaDescriptor)
        {
            m_OaDescriptor = oaDescriptor;
            m_Folders = new List<DcbFolder>();
            // Starts empty. The parser replaces it with the licenses read from the XML.
            Licenses = new List<uint>();
        }

        /// <summary>
        /// Adds a new block type to library.
        /// </summary>
        /// <param name="blockTypeFamily">BlockType representing the block type family in the palette of the entered block.</param>
        /// <param name="blockType">block type to add.</param>
        public void AddBlockType(string blockTypeFamily, DcbType blockType)
        {
            // A folder is created the first time a family appears, and folders keep first-seen
            // order. A family missing from the XML arrives as an empty string, so its folder is
            // named "".
            var folder = FindFolder(blockTypeFamily);
            if (folder == null)
            {
                var folderName = blockTypeFamily;
                folder = new DcbFolder(folderName, this);
                m_Folders.Add(folder);
            }
            folder.AddBlockType(blockType);
        }

        /// <summary>
        /// Returns the block type with the given ID.
        /// </summary>
        /// <param name="index">Block type ID.</param>
        /// <returns>Block type object.</returns>
        public DcbType GetDcbType(uint index)
        {
            // Searches every folder and returns the first match. Parsed types whose Id could not
            // be read all have Id 0, so only the first of them is found.
            foreach (var folder in m_Folders)
            {
                foreach (var bt in folder.BlockTypes)
                {
                    if (bt.Id == index)
                    {
                        return bt;
                    }
                }
            }

            return null;
        }

        public DcbType GetDcbType(string name)
        {
            foreach (var folder in m_Folders)
            {
                foreach (var bt in folder.BlockTypes)
                {
                    // Uses an exact ordinal match and returns null when no type matches.
                    if (bt.Name.Equals(name))
                    {
                        return bt;
                    }
                }
            }

            return null;
        }

        private DcbFolder FindFolder(string name)
        {
            foreach (var folder in m_Folders)
            {
                if (folder.Name == name)
                {
                    return folder;
                }
            }

            return null;
        }

        /// <summary>
        /// Equality depends only on the OA descriptor; folders, block types and licenses are
        /// ignored. A null argument is rejected by VerifyNotNull.
        /// </summary>
        public virtual bool Equals(DcbLibrary other)
        {
            ArgumentForSQ.VerifyNotNull(other, "other");

            if (!m_OaDescriptor.Equals(other.m_OaDescriptor))
            {
                return false;
            }

            return true;
        }
    }
}
