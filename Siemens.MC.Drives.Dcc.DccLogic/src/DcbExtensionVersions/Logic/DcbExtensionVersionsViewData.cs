/*
 * Grid view data that shows one DcbExtensionVersion per row in five columns, each bound by
 * property name to the name or to an online/offline version value. Init first adds the columns,
 * then inserts one row per list entry, each anchored at the row inserted just before it. InsertRow
 * takes its entry from the list through a running index rather than from its arguments, so rows
 * follow the list order.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls.Grid;
using static Siemens.MC.Drives.Dcc.DccLogic.UI.Resources;

namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic
{
    internal class DcbExtensionVersionsViewData : ViewData
    {
        private const string s_RowCaption = "RowCaption";
        /// <summary>
        /// Position in the list of the entry the next InsertRow will use; it starts at 0 and only
        /// grows.
        /// </summary>
        private int index;
        private readonly List<DcbExtensionVersion> m_DcbExtensionVersions;

        public DcbExtensionVersionsViewData(List<DcbExtensionVersion> dcbExtensionViewHashtable)
        {
            m_DcbExtensionVersions = dcbExtensionViewHashtable;
        }

        public void Init()
        {
            AddBaseColumns();

            object rowIdentifier = AreaDescription.TopRow;

            for (int i = 0; i < m_DcbExtensionVersions.Count; i++)
            {
                // The first row identifier of the area just inserted becomes the anchor for the
                // next insert, starting from the top row.
                rowIdentifier = ((object[])InsertRow(rowIdentifier, true, null, null).ContainedArea.RowIdentifiers)[0];
            }
        }

        public override IAreaData InsertRow(object startingRowIdent, bool directionFlag, object newRowIdent, IList unaffectedColumns)
        {
            // The newRowIdent argument is not used; the list entry itself becomes the row
            // identifier.
            DcbExtensionVersion dcbExtensionVersion = m_DcbExtensionVersions[index];
            index++;

            // The entry is passed as row identifier, and then it is added to the cell association
            // list stored under that identifier.
            IAreaData result = base.InsertRow(startingRowIdent, directionFlag, dcbExtensionVersion, null);

            ((System.Collections.ArrayList)RowCellAssoc[dcbExtensionVersion]).Add(dcbExtensionVersion);
            
            return result;
        }

        private void AddBaseColumns()
        {
            // Column keys come from nameof, so they stay in step with the DcbExtensionVersion
            // property names the cells read.
            AddColumn(new MultiLanguageString(DcbExtensionVersionsDialog_NameCaption).ToString(), nameof(DcbExtensionVersion.Name), null);
            AddColumn(new MultiLanguageString(DcbExtensionVersionsDialog_OnlineVersionCaption).ToString(), nameof(DcbExtensionVersion.OnlineVersion), null);
            AddColumn(new MultiLanguageString(DcbExtensionVersionsDialog_OnlineMinSINAMICSVersionCaption).ToString(), nameof(DcbExtensionVersion.OnlineMinimumSinamicsVersion), null);
            AddColumn(new MultiLanguageString(DcbExtensionVersionsDialog_OfflineVersionCaption).ToString(), nameof(DcbExtensionVersion.OfflineVersion), null);
            AddColumn(new MultiLanguageString(DcbExtensionVersionsDialog_OfflineMinSINAMICSVersionCaption).ToString(), nameof(DcbExtensionVersion.OfflineMinimumSinamicsVersion), null);
        }
    }
}
