/*
 * Builds and holds the pixel-sized fonts the setup GUI uses for headers, body text, button labels
 * and the progress display. The public constructor derives all eight fonts from one family name
 * and a few sizes. After that, each property setter can replace a single font without touching the
 * others. Forms read these fonts from the instance the resources object returns, as ApplyResources
 * does with ContentFont.
 */
using System;
using System.Drawing;
using System.Drawing.Text;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public class FontInformation
    {
        #region Properties

        private Font m_oHeaderFont;

        public Font HeaderFont
        {
            get { return m_oHeaderFont; }
            set { m_oHeaderFont = value; }
        }

        private Font m_oSubHeaderFont;

        public Font SubHeaderFont
        {
            get { return m_oSubHeaderFont; }
            set { m_oSubHeaderFont = value; }
        }
        
        private Font m_oContentFont;

        public Font ContentFont
        {
            get { return m_oContentFont; }
            set { m_oContentFont = value; }
        }
        
        private Font m_oButtonLabelFont;

        public Font ButtonLabelFont
        {
            get { return m_oButtonLabelFont; }
            set { m_oButtonLabelFont = value; }
        }

        private Font m_oProgressLabelFont;

        public Font ProgressLabelFont
        {
            get { return m_oProgressLabelFont; }
            set { m_oProgressLabelFont = value; }
        }

        private Font m_oProgressHeaderFont;

        public Font ProgressHeaderFont
        {
            get { return m_oProgressHeaderFont; }
            set { m_oProgressHeaderFont = value; }
        }
        
        private Font m_oProgressItemFont;

        public Font ProgressItemFont
        {
            get { return m_oProgressItemFont; }
            set { m_oProgressItemFont = value; }
        }

        private Font m_oProgressSubItemFont;

        public Font ProgressSubItemFont
        {
            get { return m_oProgressSubItemFont; }
            set { m_oProgressSubItemFont = value; }
        }

        #endregion
        
        #region Constructor
        /// <summary>
        /// The parameterless constructor is private, so outside code can only create an instance
        /// through the sized constructor, which assigns every font field.
        /// </summary>
        private FontInformation()
        {
        }

        /// <summary>
        /// Every size is in pixels rather than points, because each Font is built with
        /// GraphicsUnit.Pixel. There is no separate size for the sub-header or the progress label:
        /// with nContentSize 12, SubHeaderFont, ContentFont and ProgressLabelFont all come out at
        /// 12 px, and only ContentFont is Regular rather than Bold.
        /// </summary>
        public FontInformation(string strFontName, int nHeaderSize, int nContentSize, int nButtonLabelSize, int nProgressHeaderSize, int nProgressItemSize, int nProgressSubItemSize)
        {
            this.m_oHeaderFont = new Font(strFontName, nHeaderSize, FontStyle.Bold, GraphicsUnit.Pixel);
            this.m_oSubHeaderFont = new Font(strFontName, nContentSize, FontStyle.Bold, GraphicsUnit.Pixel);
            this.m_oContentFont = new Font(strFontName, nContentSize, FontStyle.Regular, GraphicsUnit.Pixel);
            // Button labels ignore strFontName and use a fixed family picked by the operating
            // system's major version: this first name, replaced by the second one below when the
            // major version is greater than 5.
            string fontButton = "Tahoma";

            if (System.Environment.OSVersion.Version.Major > 5)
                fontButton = "Segoe UI";

            this.m_oButtonLabelFont = new Font(fontButton, nButtonLabelSize, FontStyle.Regular, GraphicsUnit.Pixel);
            this.m_oProgressHeaderFont = new Font(strFontName, nProgressHeaderSize, FontStyle.Bold, GraphicsUnit.Pixel);
            this.m_oProgressItemFont = new Font(strFontName, nProgressItemSize, FontStyle.Bold, GraphicsUnit.Pixel);
            this.m_oProgressSubItemFont = new Font(strFontName, nProgressSubItemSize, FontStyle.Bold, GraphicsUnit.Pixel);
            this.m_oProgressLabelFont = new Font(strFontName, nContentSize, FontStyle.Bold, GraphicsUnit.Pixel);

        }
        #endregion

      }// End of Class
}
