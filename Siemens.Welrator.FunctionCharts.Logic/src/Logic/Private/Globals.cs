using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Property names (as the editor and the grids ask for them), domain attribute ids and undo
    /// texts of the task, resource and text block property containers.
    /// </summary>
    internal static class Globals
    {
        public const string NAME_PROPERTY = "FunctionCharts.Name";
        public const string COMMENT_PROPERTY = "FunctionCharts.Comment";
        public const string PROP_TYPE = "FunctionCharts.Type";
        public const string PROP_STATUS = "FunctionCharts.Status";
        public const string PROP_MESSAGE = "FunctionCharts.Message";
        public const string PROP_INTERVAL = "FunctionCharts.Interval";
        public const string PROP_LOCATION = "FunctionCharts.Location";
        public const string PROP_SIZE = "FunctionCharts.Size";
        public const string PROP_AUTOPOS = "FunctionCharts.AutoPos";
        public const string PROP_ALIGNMENT = "FunctionCharts.Alignment";
        public const string PROP_AUTOWRAP = "FunctionCharts.AutoWrap";
        public const string PROP_BACKCOLOR = "FunctionCharts.BackColor";
        public const string PROP_BACKGROUND = "FunctionCharts.Background";
        public const string PROP_FONT = "FunctionCharts.Font";
        public const string PROP_FONTSIZE = "FunctionCharts.FontSize";
        public const string PROP_TEXTCOLOR = "FunctionCharts.TextColor";
        public const string PROP_LINECOLOR = "FunctionCharts.LineColor";
        public const string PROP_LINEWIDTH = "FunctionCharts.LineWidth";
        public const string PROP_WALLPAPER = "FunctionCharts.Wallpaper";
        public const string PROP_WALLPAPERFILE = "FunctionCharts.WallpaperFile";
        public const string PROP_WALLPAPERGAMMA = "FunctionCharts.WallpaperGamma";

        public const int PROP_INTERVAL_ID = DomainObjectIds.Task.Attributes.Interval;
        public const int PROP_LOCATION_ID = DomainObjectIds.TextBlock.Attributes.Location;
        public const int PROP_SIZE_ID = DomainObjectIds.TextBlock.Attributes.Size;
        public const int PROP_ALIGNMENT_ID = DomainObjectIds.TextBlock.Attributes.Alignment;
        public const int PROP_AUTOWRAP_ID = DomainObjectIds.TextBlock.Attributes.AutoWrap;
        public const int PROP_BACKCOLOR_ID = DomainObjectIds.TextBlock.Attributes.BackColor;
        public const int PROP_BACKGROUND_ID = DomainObjectIds.TextBlock.Attributes.Background;
        public const int PROP_FONT_ID = DomainObjectIds.TextBlock.Attributes.Font;
        public const int PROP_FONTSIZE_ID = DomainObjectIds.TextBlock.Attributes.FontSize;
        public const int PROP_TEXTCOLOR_ID = DomainObjectIds.TextBlock.Attributes.TextColor;
        public const int PROP_LINECOLOR_ID = DomainObjectIds.TextBlock.Attributes.LineColor;
        public const int PROP_LINEWIDTH_ID = DomainObjectIds.TextBlock.Attributes.LineWidth;
        public const int PROP_WALLPAPER_ID = DomainObjectIds.TextBlock.Attributes.Wallpaper;
        public const int PROP_WALLPAPERGAMMA_ID = DomainObjectIds.TextBlock.Attributes.WallpaperGamma;

        /// <summary>The constant type names the containers show.</summary>
        public const string TASK_CONTAINER = "Task";
        public const string TEXT_BLOCK_CONTAINER = "TextBlock";

        /// <summary>Ids of the undo texts (UndoText table).</summary>
        public const string UNDO_TEXTBLOCK = "UndoTextBlock";
        public const string UNDO_TEXTBLOCK_BACKCOLOR = "UndoTextBlockBackColor";
        public const string UNDO_TEXTBLOCK_BACKGROUND = "UndoTextBlockBackground";
        public const string UNDO_TEXTBLOCK_GAMMA = "UndoTextBlockGamma";
        public const string UNDO_TEXTBLOCK_LINECOLOR = "UndoTextBlockLineColor";
        public const string UNDO_TEXTBLOCK_TEXTCOLOR = "UndoTextBlockTextColor";
        public const string UNDO_TEXTBLOCK_WALLPAPER = "UndoTextBlockWallpaper";
    }
}
