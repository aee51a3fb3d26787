/*
 * Adjusts the columns of the ruleset grid on top of StandardColumnSupport. The base class builds
 * the column infos, painters and editors, and this class changes some of them by exact column
 * name.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System;
    using System.Collections.Generic;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls.Grid;

    internal class EditorColumnSupport : StandardColumnSupport {

        internal EditorColumnSupport(
         IBrowsable rulesetBrowsable,
         IGenericBrowser genericBrowser)
         : base(rulesetBrowsable, genericBrowser) {
        }

        protected override CellPainter OnCreatePainter(
         BrowsableGridColumnInfo columnInfo) {

            if (columnInfo == null) {
                throw new System.ArgumentNullException("columnInfo");
            }
            // The match is exact and case-sensitive, so only the "Enabled" column is drawn as a
            // centered check box; every other column keeps the painter the base class chooses.
            if (columnInfo.ColumnName == "Enabled") {
                return new CheckBoxCellPainter { CheckBoxAlignment = Alignment.MiddleCenter };
            }
            return base.OnCreatePainter(columnInfo);
        }

        /// <summary>
        /// Creates the column info
        /// </summary>
        protected override IList<BrowsableGridColumnInfo> OnCreateColumnInfos() {
            // The list from the base class is changed in place and then returned, so the
            // adjustments land on the same column info objects the base class created.
            IList<BrowsableGridColumnInfo> infos = base.OnCreateColumnInfos();

            foreach (BrowsableGridColumnInfo columnInfo in infos) {
                switch (columnInfo.ColumnName) {
                    // "Name" is the column that shows the tree hierarchy. It is locked and 200
                    // wide.
                    case "Name":
                        columnInfo.DisplaysHierarchy = true;
                        columnInfo.Lock = true;
                        columnInfo.ColumnWidth = 200;
                        break;
                    // "Type" is locked and 100 wide but keeps the base read-only setting.
                    case "Type":
                        columnInfo.Lock = true;
                        columnInfo.ColumnWidth = 100;
                        break;
                    // "Target" only becomes read-only. Columns not named in this switch keep every
                    // base setting.
                    case "Target":
                        columnInfo.ReadOnly = true;
                        break;
                }
            }
            return infos;
        }

        protected override CellEditor OnCreateEditor(
         BrowsableGridColumnInfo columnInfo) {

            // After the null check, every column, "Enabled" included, gets the editor the base
            // class creates.
            if (columnInfo == null) {
                throw new System.ArgumentNullException("columnInfo");
            }
            return base.OnCreateEditor(columnInfo);
        }
    }
}
