/*
 * Gives short local names to integer ids from the Common, IOAssignment, Cfc, Program and TextBlock
 * groups of DomainObjectIds. Each is a const, so it equals the source id exactly and holds no
 * state.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>The domain attribute ids the property adapters of charts, connectors and text blocks edit.</summary>
    internal static class DomainAttributes
    {
        public const int IName = DomainObjectIds.Common.Attributes.Name;
        public const int IConValue = DomainObjectIds.Common.Attributes.Value;
        public const int IUnitTo = DomainObjectIds.Common.Attributes.Unit;
        public const int IForTest = DomainObjectIds.Common.Attributes.ForTest;
        /// <summary>
        /// IPosition and ISize take the IOAssignment source location and size, while IPosition2 and
        /// ISize2 take the sink ones.
        /// </summary>
        public const int IPosition = DomainObjectIds.IOAssignment.Attributes.SourceLocation;
        public const int ISize = DomainObjectIds.IOAssignment.Attributes.SourceSize;
        public const int IPosition2 = DomainObjectIds.IOAssignment.Attributes.SinkLocation;
        public const int ISize2 = DomainObjectIds.IOAssignment.Attributes.SinkSize;
        /// <summary>
        /// IPageType holds the Cfc PageSize id, not an id named for a type.
        /// </summary>
        public const int IPageType = DomainObjectIds.Cfc.Attributes.PageSize;
        public const int IPageRows = DomainObjectIds.Cfc.Attributes.Rows;
        public const int IPageColumns = DomainObjectIds.Cfc.Attributes.Columns;
        public const int IMarginMode = DomainObjectIds.Cfc.Attributes.MarginMode;
        public const int IMarginSize = DomainObjectIds.Cfc.Attributes.MarginSize;
        /// <summary>
        /// IOptimizeChartEnable is the Program Optimizable id.
        /// </summary>
        public const int IOptimizeChartEnable = DomainObjectIds.Program.Attributes.Optimizable;
        public const int IWallpaper = DomainObjectIds.TextBlock.Attributes.Wallpaper;
    }
}
