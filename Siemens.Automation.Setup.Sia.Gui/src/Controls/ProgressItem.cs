using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Represents the single items of the progress tree.
    /// </summary>
    public partial class ProgressItem : UserControl, ISerializable
    {
		/// <summary>
		/// Represents the status of the item.
		/// </summary>
		/// <see cref="ProgState"/>
		public ProgressState.ProgState Status
		{
			// The status lives only in the status image, and the item keeps no copy of it.
			get { return this.m_statusImage.Status; }
			set { this.m_statusImage.Status = value; }
		}

        /// <summary>
        /// Indicates whether the item is a subitem or not.
        /// </summary>
        public bool IsItemNotSubItem
        {
            // The designer sets true for the top-level items (36 px indent) and false for the
            // sub-items (60 px indent).
            get { return this.m_statusImage.IsItemNotSubItem; }
            set { this.m_statusImage.IsItemNotSubItem = value; }
        }

		/// <summary>
        /// Sets/returns the font.
        /// </summary>
        /// <see cref="System.Drawing.Font"/>
        public override System.Drawing.Font Font
        {
            // Only the label's font changes, and the getter reads it back from the label.
            get { return this.m_lblText.Font; }
            set { this.m_lblText.Font = value; }
        }

		/// <summary>
		/// References the text value of the control.
		/// </summary>
		public string Txt
		{
			get { return this.m_lblText.Text; }
			set { this.m_lblText.Text = value; }
		}

		/// <summary>
		/// Constructor which uses the designer based initializer.
		/// </summary>
		public ProgressItem()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Needed for ISerializable. Serialization is not supported.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Always throws, so any attempt to serialize this control fails.
            throw new NotSupportedException();
        }
    }
}
