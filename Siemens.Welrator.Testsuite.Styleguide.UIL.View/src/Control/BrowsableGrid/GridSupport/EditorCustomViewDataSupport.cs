/*
 * Builds the grid's view data with StandardViewDataFactory and adds one custom cell description, a
 * LineNumberCellDescriptionFactory, for the "_rowheadercolumn_" column.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport {
    using System.Collections.Generic;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
    using Siemens.Automation.UI.Controls.Grid;

    internal class EditorCustomViewDataSupport : ICustomViewDataSupport {

        IViewData ICustomViewDataSupport.Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport) {
            ICellDescriptionFactory factory = new LineNumberCellDescriptionFactory("_rowheadercolumn_");
            // The dictionary key has to be the same string the factory was constructed with; both
            // use "_rowheadercolumn_".
            IDictionary<string, ICellDescriptionFactory> customCellDescriptions = new Dictionary<string, ICellDescriptionFactory> { { "_rowheadercolumn_", factory } };
            return StandardViewDataFactory.Create(columnSupport, browsingSupport, customCellDescriptions);
        }

        bool ICustomViewDataSupport.TakeOwnership {
            get {
                return false;
            }
        }
    }
}
