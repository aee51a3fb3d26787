// Stand-in for the engineering platform's browsable grid (outside host): the editable empty rows the user inserts
// before or after a row (the ruleset editor's insert commands, 033), made by the grid's empty row support; a value
// entered in one of its cells makes the new object and the empty row goes (EditableEmptyRowBrowsableFactory).
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;

namespace Siemens.Automation.UI.Controls.Grid
{
    public partial class Grid : IServiceProvider, IEditableEmptyRowOperations
    {
        internal IEditableEmptyRowSupport EmptyRowSupport { get; set; }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IEditableEmptyRowOperations) && Main.EmptyRowSupport != null ? Main : null;
        }

        public void InsertEmptyRowBefore(IBrowsable browsable) { InsertEmptyRow(browsable, false); }
        public void InsertEmptyRowAfter(IBrowsable browsable) { InsertEmptyRow(browsable, true); }

        public void DeleteEmptyRow(IBrowsable emptyRow)
        {
            ((ViewData)GridData).InsertedRows.RemoveAll(row => row.Item3 == emptyRow);
            Rebuild();
        }

        private void InsertEmptyRow(IBrowsable browsable, bool after)
        {
            IBrowsable emptyRow = Main.EmptyRowSupport.CreateEmptyBrowsable(Main.EmptyRowSupport.RootLevelContextObject);
            ((ViewData)GridData).InsertedRows.Add(Tuple.Create((object)browsable, after, emptyRow));
            Rebuild();
        }
    }

    public partial class ViewData
    {
        // The empty rows inserted: the row beside it, after (true) or before it, and the empty row.
        internal List<Tuple<object, bool, IBrowsable>> InsertedRows { get; } = new List<Tuple<object, bool, IBrowsable>>();
    }
}
