/*
 * Shows the two axes as captions and enables Link and Unlink to match them; setting either axis
 * property refreshes its caption and the buttons. Link only passes both axes to the callback and
 * leaves the linking to it, while Unlink clears the leading axis' LinkedAxis itself. Both clicks
 * then re-read the button state, so the enabled buttons always follow LinkedAxis as it stands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Drop-down panel that names the leading and the following axis. Link hands both to the
    /// callback given at construction; Unlink clears the leading axis' link.
    /// </summary>
    internal class LinkAxesControl : UserControl
    {
        internal delegate void LinkAxesHandler(object sender, AxisControl leadingAxis, AxisControl followingAxis);

        private AxisControl m_leadingAxis;
        private AxisControl m_followingAxis;
        /// <summary>
        /// Receives this panel as sender together with the current leading and following axis.
        /// </summary>
        private readonly LinkAxesHandler m_linkAxes;
        private readonly Label m_leadingLabel = new Label();
        private readonly Label m_followingLabel = new Label();
        private readonly Button m_linkButton = new Button();
        private readonly Button m_unlinkButton = new Button();

        public LinkAxesControl(AxisControl leadingAxis, AxisControl followingAxis, LinkAxesHandler linkAxes)
        {
            m_linkAxes = linkAxes;
            m_leadingLabel.AutoSize = true;
            m_leadingLabel.Location = new Point(5, 5);
            m_followingLabel.AutoSize = true;
            m_followingLabel.Location = new Point(5, 30);
            m_linkButton.Text = ResourceStrings.BUTTON_LINK;
            m_linkButton.Location = new Point(5, 55);
            m_linkButton.Click += new EventHandler(LinkButton_Click);
            m_unlinkButton.Text = ResourceStrings.BUTTON_UNLINK;
            m_unlinkButton.Location = new Point(90, 55);
            m_unlinkButton.Click += new EventHandler(UnlinkButton_Click);
            this.Controls.AddRange(new Control[] { m_leadingLabel, m_followingLabel, m_linkButton, m_unlinkButton });
            this.Size = new Size(200, 85);
            // The axes are assigned through the properties only after the labels and buttons
            // exist, because each setter writes a label text and calls UpdateButtons.
            this.LeadingAxis = leadingAxis;
            this.FollowingAxis = followingAxis;
        }

        public AxisControl LeadingAxis
        {
            get { return m_leadingAxis; }
            set
            {
                m_leadingAxis = value;
                // A null axis leaves the caption followed by a single space.
                m_leadingLabel.Text = ResourceStrings.CAPTION_LEAD_AXIS + " " + (value == null ? "" : value.Label);
                UpdateButtons();
            }
        }

        public AxisControl FollowingAxis
        {
            get { return m_followingAxis; }
            set
            {
                m_followingAxis = value;
                m_followingLabel.Text = ResourceStrings.CAPTION_FOLLOW_AXIS + " " + (value == null ? "" : value.Label);
                UpdateButtons();
            }
        }

        /// <summary>
        /// For example, a leading axis with no LinkedAxis and a null following axis disables both
        /// buttons.
        /// </summary>
        private void UpdateButtons()
        {
            m_linkButton.Enabled = m_leadingAxis != null && m_followingAxis != null;
            // Unlink depends on the leading axis' current LinkedAxis, not on whether this panel
            // ran Link.
            m_unlinkButton.Enabled = m_leadingAxis != null && m_leadingAxis.LinkedAxis != null;
        }

        private void LinkButton_Click(object sender, EventArgs e)
        {
            // Unlink becomes enabled afterwards only if the callback set the leading axis'
            // LinkedAxis.
            m_linkAxes(this, m_leadingAxis, m_followingAxis);
            UpdateButtons();
        }

        private void UnlinkButton_Click(object sender, EventArgs e)
        {
            // Reached only while the button is enabled, which requires a non-null leading axis.
            m_leadingAxis.LinkedAxis = null;
            UpdateButtons();
        }
    }
}
