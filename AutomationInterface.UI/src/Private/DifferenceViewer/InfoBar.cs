/*
 * Shows one line of text in a toolbar strip. InitializeComponent adds a single label with a fixed
 * width to the strip, SetText replaces the label's text, and EnableItem ignores every command.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    internal class InfoBar : Toolbar
    {
        private ToolStripLabel m_Label;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            //InfoBar
            m_ToolStrip.SuspendLayout();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(Toolbar));
            
            this.m_Label = new System.Windows.Forms.ToolStripLabel();

            m_ToolStrip.Items.Add(m_Label);
            
            m_Label.Name = "toolStripLabel1";
            m_Label.Size = new System.Drawing.Size(400, 22);

            m_ToolStrip.ResumeLayout(false);
            m_ToolStrip.PerformLayout();
        }

        // setting text...
        public void SetText(String text)
        {
            m_Label.Text = text;
        }

        public override void EnableItem(Commands command, bool enable)
        {
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes the label only when disposing is true, then calls the base Dispose once. Later
        /// calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (m_Label != null)
                    {
                        m_Label.Dispose();
                    }
                    m_Label = null;
                }

                disposedValue = true;

                // dispose the base types
                base.Dispose(disposing);
            }
        }


        #endregion
    }
}
