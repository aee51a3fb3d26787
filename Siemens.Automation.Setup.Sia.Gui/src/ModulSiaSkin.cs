using System.Drawing;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Default Skin for all content controls.
    /// </summary>
    public class ModulSiaSkin
    {

        /// <summary>
        /// These sizes are plain public fields, so any caller can change them at run time and
        /// nothing here validates or reacts to the change.
        /// </summary>
        public static int DefaultHeaderSize = 12;
        public static int DefaultContentSize = 12;
        public static int DefaultButtonLabelSize = 12;
        public static int DefaultProgressHeaderSize = 18;
        public static int DefaultProgressItemSize = 16;
        public static int DefaultProgressSubItemSize = 14;

        public static string FontName
        {
            get
            {
                return m_FontName;
            }
            set
            {
                // Setting the name rebuilds both fonts at once, so BoldSkinFont and
                // StandardSkinFont always share the current name and size.
                m_FontName = value;
                InitializeFonts();
            }
        }
        public static float FontSize
        {
            get
            {
                return m_FontSize;
            }
            set
            {
                m_FontSize = value;
                InitializeFonts();
            }
        }
        /// <summary>
        /// These defaults must stay declared above the two fonts, because static initializers run
        /// in textual order and the fonts read them.
        /// </summary>
        private static float m_FontSize = 10;
        private static string m_FontName = "Arial";
        private static Font m_BoldFont = new Font(m_FontName, m_FontSize, FontStyle.Bold, GraphicsUnit.Pixel);
        private static Font m_StandardFont = new Font(m_FontName, m_FontSize, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// Initializes the Bold and Standard Font used by this skin
        /// </summary>
        private static void InitializeFonts()
        {
            // New Font objects replace the old ones without disposing them, so callers that kept
            // the previous instance go on using the old settings.
            m_BoldFont = new Font(m_FontName, m_FontSize, FontStyle.Bold, GraphicsUnit.Pixel);
            // GraphicsUnit.Pixel means FontSize counts pixels rather than points, so the text size
            // does not follow the display DPI setting.
            m_StandardFont = new Font(m_FontName, m_FontSize, FontStyle.Regular, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Enables double buffering for the ContentControls
        /// </summary>
        public static bool EnableDoubleBuffering
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// The standard background color used by the skin.
        /// </summary>
        public static Color StandardLightBackColor
        {
            get
            {
                // This colour is rebuilt on every read, so the value is fixed and callers cannot
                // change it.
                return Color.FromArgb(240, 240, 240);
            }
        }

        /// <summary>
        /// The standard forecolor used by the skin.
        /// </summary>
        public static Color StandardForeColor
        {
            get
            {
                return Color.FromArgb(0, 0, 64);
            }
        }
        /// <summary>
        /// The standard font used by the skin.
        /// </summary>
        public static Font StandardSkinFont
        {
            get
            {
                return m_StandardFont;
            }
        }
        /// <summary>
        /// The bold font used by the skin.
        /// </summary>
        public static Font BoldSkinFont
        {
            get
            {
                return m_BoldFont;
            }
        }
    }
}
