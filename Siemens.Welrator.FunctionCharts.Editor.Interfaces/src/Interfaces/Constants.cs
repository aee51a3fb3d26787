namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Commonly used constant strings.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Arguments, you can atach to your ICommands.
        /// <br/><br/>
        /// <b>Important:</b> Don't use a function charts constant for any other purpose the which is mentioned here.
        /// And don't use other constants as the ones prescribed here.
        /// </summary>
        public static class Arguments
        {
            /// <summary>
            /// Location of some object (Point). The location corresponds to the position of the object on the page.
            /// </summary>
            public const string Location = "Location";

            /// <summary>
            /// Location offset (Size). The location corresponds to the positional shift of the concerned object on the page.
            /// </summary>
            public const string LocationOffset = "LocationOffset";

            /// <summary>
            /// Size of some object (Size). The size corresponds to the size of the object on the page.
            /// </summary>
            public const string Size = "Size";

            /// <summary>
            /// A reference to IEsEditor.
            /// </summary>
            public const string FunctionChartsView = nameof(FunctionChartsView);

            /// <summary>
            /// A reference to the DomainGrid.GridItem
            /// </summary>
            public const string GridItem = "GridItem";

            /// <summary>
            /// A reference to the DomainGrid.GridColumn
            /// </summary>
            public const string GridColumn = "GridColumn";

            /// <summary>
            /// Shows the row headers (bool).
            /// </summary>
            public const string RowHeader = "RowHeader";

            /// <summary>
            /// Specifies if the selection should be set after an object is created (bool).
            /// </summary>
            public const string SetSelection = "SetSelection";
        }

        /// <summary>
        /// Commands, you can use like this:
        /// commandProcessor.CreateCommand(<b>PictureList.Editor.StatusBarCommand</b>, 1, 1);
        /// </summary>
        public static class Commands
        {
            /// <summary>
            /// Creates a command to initiate a connection between a diagram element and an operand.
            /// </summary>
            public const string ConnectToOperand = "FunctionCharts.Editor.ConnectToOperand";

            /// <summary>
            /// Creates a command to initiate a connection between a diagram element and a chart.
            /// </summary>
            public const string ConnectToChart = "FunctionCharts.Editor.ConnectToChart";

            /// <summary>
            /// Creates a command to initiate a connection between a diagram element and a textual function written in the expression editor.
            /// </summary>
            public const string ConnectToChartTextual = "FunctionCharts.Editor.ConnectToChartTextual";

            /// <summary>
            /// Creates a command to reload layouts from filesystem.
            /// </summary>
            public const string ReloadLayouts = "FunctionCharts.Editor.ReloadLayouts";

            /// <summary>
            /// Expands the whole tree in the DomainGrid.
            /// </summary>
            public const string GridExpandTree = "FunctionCharts.ExpandTree";

            /// <summary>
            /// Collapses the whole tree in the DomainGrid.
            /// </summary>
            public const string GridCollapseTree = "FunctionCharts.CollapseTree";

            /// <summary>
            /// Updates the view of the DomainGrid.
            /// </summary>
            public const string GridUpdate = "FunctionCharts.Update";

            /// <summary>
            /// Sets all enabled properties of the selected elements to enabled in the DomainGrid.
            /// </summary>
            public const string GridSetAll = "FunctionCharts.SetAll";

            /// <summary>
            /// Sets all enabled properties of the selected elements to disabled in the DomainGrid.
            /// </summary>
            public const string GridResetAll = "FunctionCharts.ResetAll";

            /// <summary>
            /// Scrolls to the specified GridItem in the DomainGrid.
            /// </summary>
            public const string ScrollToGridItem = "DomainGrid.ScrollToGridItem";
        }


        /// <summary>
        /// PropertyAdapters used by function chart elements.
        /// </summary>
        public static class PropertyAdapters
        {
            /// <summary>
            /// Used by Ladder.Task.
            /// </summary>
            public const string Task = "ControlFlow.Task";

            /// <summary>
            /// Location (position of an element absolute on the page).
            /// </summary>
            public const string Location = "FunctionCharts.Location";

            /// <summary>
            /// Size.
            /// </summary>
            public const string Size = "FunctionCharts.Size";

            /// <summary>
            /// PageSize for page formatting.
            /// </summary>
            public const string PageSize = "FunctionCharts.PageSize";

            /// <summary>
            /// Number of columns for page formatting.
            /// </summary>
            public const string Columns = "FunctionCharts.Columns";

            /// <summary>
            /// Number of rows for page formatting.
            /// </summary>
            public const string Rows = "FunctionCharts.Rows";

            /// <summary>
            /// MarginMode for page formatting.
            /// </summary>
            public const string MarginMode = "FunctionCharts.MarginMode";

            /// <summary>
            /// MarginSizeLeft for page formatting.
            /// </summary>
            public const string MarginSizeLeft = "FunctionCharts.MarginSize";

            /// <summary>
            /// MarginSizeRight for page formatting.
            /// </summary>
            public const string MarginSizeRight = "FunctionCharts.MarginSize";

            /// <summary>
            /// Indicates a two line margin.
            /// </summary>
            public const string TwoLineMargin = "FunctionCharts.MarginTwoLine";
        }
    }
}
