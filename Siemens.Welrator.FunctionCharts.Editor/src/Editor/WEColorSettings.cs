/*
 * Supplies the editor's drawing colors through static read-only properties, most taken from the
 * current UI theme and a few fixed. The theme is fetched once, when the type is first used, and
 * each color is stored in a field at that moment, so later theme changes are not seen by these
 * getters.
 */
using Siemens.Automation.UI.Theming;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  internal class WEColorSettings
  {
    /// <summary>
    /// Must stay declared above the color fields: static initializers run in textual order, so
    /// moving it lower would leave it null when they read it.
    /// </summary>
    private static Theme s_Theme = ThemeManager.Instance.GetTheme();
    private static Color Text = WEColorSettings.s_Theme.Color.Font;
    private static Color ErrorText = WEColorSettings.s_Theme.Color.Error;
    private static Color Hover = WEColorSettings.s_Theme.Color.SelectionHov;
    private static Color ControlBack = WEColorSettings.s_Theme.Color.WDControls;
    /// <summary>
    /// These three are fixed System.Drawing colors that do not follow the theme.
    /// </summary>
    private static Color ResizeRect = Color.Gray;
    private static Color ResizeBack = Color.White;
    private static Color ConnectionLine = Color.Black;
    private static Color FavoritesImageList = WEColorSettings.s_Theme.Color.Dialog;
    private static Color FavoritesText = WEColorSettings.s_Theme.Color.Font;
    private static Color FavoritesSelection = WEColorSettings.s_Theme.Color.Selection;
    /// <summary>
    /// Both instruction backgrounds read the same theme color, so the disabled and enabled
    /// backgrounds look alike.
    /// </summary>
    private static Color InstructionsDisabledBack = WEColorSettings.s_Theme.Color.Navigator;
    private static Color InstructionsBack = WEColorSettings.s_Theme.Color.Navigator;
    private static Color InstructionsSeparatorLine = WEColorSettings.s_Theme.Color.TreeSeparator;

    public static Color ResizeRectColor => WEColorSettings.ResizeRect;

    public static Color ResizeBackColor => WEColorSettings.ResizeBack;

    public static Color ConnectionLineColor => WEColorSettings.ConnectionLine;

    public static Color TextColor => WEColorSettings.Text;

    public static Color ErrorTextColor => WEColorSettings.ErrorText;

    public static Color MouseHoverColor => WEColorSettings.Hover;

    public static Color ControlBackColor => WEColorSettings.ControlBack;

    public static Color FavoritesImageListColor
    {
      get => WEColorSettings.FavoritesImageList;
    }

    public static Color FavoritesTextColor => WEColorSettings.FavoritesText;

    public static Color FavoritesSelectionColor => WEColorSettings.FavoritesSelection;

    /// <summary>
    /// Reuses the control background field, because no separate favorites item color exists.
    /// </summary>
    public static Color FavoriteItemBackColor => WEColorSettings.ControlBack;

    public static Color InstructionsDisabledBackColor
    {
      get => WEColorSettings.InstructionsDisabledBack;
    }

    public static Color InstructionsBackColor => WEColorSettings.InstructionsBack;

    public static Color InstructionsSeparatorLineColor
    {
      get => WEColorSettings.InstructionsSeparatorLine;
    }
  }
}
