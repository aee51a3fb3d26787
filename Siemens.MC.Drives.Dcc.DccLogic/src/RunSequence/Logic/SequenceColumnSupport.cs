/*
 * Supplies the grid's cell editors and painters for the sequence view, giving the column whose
 * caption resource id is "SequenceView_Column_SamplingInterval" a parameter-list combo box editor
 * and painter and leaving every other column to the standard column support.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI;
using Utilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class SequenceColumnSupport : StandardColumnSupport
    {
        public SequenceColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser)
            : base(rootObjectsParent, genericBrowser)
        {
        }

        /// <summary>
        /// The column is recognised only by its caption's resource id, so a different id makes that
        /// column fall back to the base editor.
        /// </summary>
        protected override CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo)
        {
            Utilities.Argument.VerifyNotNull(columnInfo, "columnInfo");
            if (columnInfo.Caption.ResourceId.Equals("SequenceView_Column_SamplingInterval"))
            {
                return new ParamListComboBoxCellEditor();
            }

            return base.OnCreateEditor(columnInfo);
        }

        /// <summary>
        /// Uses the same resource id test as the editor, so the sampling-interval column is drawn
        /// and edited by the matching combo box pair.
        /// </summary>
        protected override CellPainter OnCreatePainter(BrowsableGridColumnInfo columnInfo)
        {
            Utilities.Argument.VerifyNotNull(columnInfo, "columnInfo");
            if (columnInfo.Caption.ResourceId.Equals("SequenceView_Column_SamplingInterval"))
            {
                return new ParamListComboBoxCellPainter();
            }

            return base.OnCreatePainter(columnInfo);
        }

    }
}
