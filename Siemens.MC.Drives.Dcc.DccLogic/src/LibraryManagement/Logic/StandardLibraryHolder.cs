/*
 * Pairs a parsed DCB library with the name of its tooltip file; both are set once in the
 * constructor and only read afterwards, and the tooltip name may be null.
 */
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal class StandardLibraryHolder
    {
        private readonly DcbLibrary m_DcbLibrary;
        private readonly string m_ToolTipFileName;

		public DcbLibrary Library
		{
			get { return m_DcbLibrary; }
		}

        public string ToolTipFileName
        {
            get { return m_ToolTipFileName; }
        }

        public StandardLibraryHolder(DcbLibrary library, string toolTipFileName)
        {
            m_DcbLibrary = library;
            m_ToolTipFileName = toolTipFileName;
        }
    }
}
