/*
 * Holds style settings for an input control as plain read-write properties with no validation:
 * back and text color, font information, combo box style and a string format.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for InputControlStyle.
	/// </summary>
	public class EsInputControlStyle
	{
    /// <summary>
    /// Both colors default to Transparent until a caller sets them.
    /// </summary>
    private Color          m_BackColor      = Color.Transparent;
    private Color          m_TextColor      = Color.Transparent;
    /// <summary>
    /// Font and Format both start as null until set, so readers of either must allow for null.
    /// </summary>
    private CommonGlobals.FontInformation m_Font = null;
    /// <summary>
    /// DropDown is the combo box style unless changed.
    /// </summary>
    private ComboBoxStyle  m_ComboBoxStyle  = ComboBoxStyle.DropDown;
    private StringFormat   m_Format;

    public ComboBoxStyle ComboBoxStyle {
      get {
        return m_ComboBoxStyle;
      }
      set {
        m_ComboBoxStyle = value;
      }
    }
    public CommonGlobals.FontInformation Font {
      get {
        return m_Font;
      }
      set {
        m_Font = value;
      }
    }

    public Color BackColor {
      get {
        return m_BackColor;
      }
      set {
        m_BackColor = value;
      }
    }
    public Color TextColor {
      get {
        return m_TextColor;
      }
      set {
        m_TextColor = value;
      }
    }

    public StringFormat Format {
      get {
        return m_Format;
      }
      set {
        m_Format = value;
      }
    }

    public EsInputControlStyle(){
    }
	}
}
