// Stand-in for the engineering platform's Siemens.Automation.UI.Theming (outside host): one plain theme built from the system colors and fonts.
using System.Drawing;

namespace Siemens.Automation.UI.Theming
{
    public partial class ThemeManager
    {
        private static readonly ThemeManager s_Instance = new ThemeManager();
        private readonly Theme m_DefaultTheme = new Theme();

        public static ThemeManager Instance { get { return s_Instance; } }
        public static ThemeColor ThemeColor { get { return s_Instance.m_DefaultTheme.Color; } }
        public Theme DefaultTheme { get { return m_DefaultTheme; } }

        public Theme GetTheme()
        {
            return m_DefaultTheme;
        }
    }

    public partial class Theme
    {
        public Theme()
        {
            Color = new ThemeColor();
            Font = new ThemeFont();
            Brush = new ThemeBrush();
        }

        public ThemeColor Color { get; private set; }
        public ThemeFont Font { get; private set; }
        public ThemeBrush Brush { get; private set; }
    }

    public partial class ThemeColor
    {
        public Color Dialog { get { return SystemColors.Control; } }
        public Color DialogDark { get { return SystemColors.ControlDark; } }
        public Color Error { get { return Color.Red; } }
        public Color FolderBarDis { get { return SystemColors.InactiveCaption; } }
        public Color Font { get { return SystemColors.ControlText; } }
        public Color GridBody { get { return SystemColors.Window; } }
        public Color GridBorder { get { return SystemColors.ControlDark; } }
        public Color GridCellOnline { get { return Color.Orange; } }
        public Color GridSelect { get { return SystemColors.Highlight; } }
        public Color GridSelectInact { get { return SystemColors.InactiveCaption; } }
        public Color Hover { get { return SystemColors.HotTrack; } }
        public Color Navigator { get { return SystemColors.Window; } }
        public Color OnlineCellColor { get { return Color.Orange; } }
        public Color RolloutError { get { return Color.Red; } }
        public Color RolloutErrorInput { get { return Color.MistyRose; } }
        public Color RolloutWarningInput { get { return Color.LightYellow; } }
        public Color ScrollbarBG { get { return SystemColors.ScrollBar; } }
        public Color Selection { get { return SystemColors.Highlight; } }
        public Color SelectionHov { get { return SystemColors.HotTrack; } }
        public Color SliderDark { get { return SystemColors.ControlDark; } }
        public Color SliderTrack { get { return SystemColors.ControlLight; } }
        public Color TBButtonFrame { get { return SystemColors.ControlDark; } }
        public Color TabDisabled { get { return SystemColors.GrayText; } }
        public Color TreeSeparator { get { return SystemColors.ControlLight; } }
        public Color WDControls { get { return SystemColors.Control; } }
    }

    public partial class ThemeFont
    {
        public Font Default { get { return SystemFonts.DefaultFont; } }
        public Font DialogHeadlineLV1 { get { return SystemFonts.CaptionFont; } }
        public Font MsgCoreInfo { get { return SystemFonts.MessageBoxFont; } }
    }

    public partial class ThemeBrush
    {
        public Brush White { get { return Brushes.White; } }
    }
}
