/*
 * Keeps the item as wide as the strip that owns it, and lets the item switch the check margin of
 * an owning context menu. Both constructors set the item's drop-down to close by itself.
 */
using System;
using System.Windows.Forms;
namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
	public class ExtendedMenuItem : ToolStripMenuItem
	{
		internal bool isCheckboxItem;

		public bool IsCheckBoxItem
		{
			get
			{
				return this.isCheckboxItem;
			}
			set
			{
				this.isCheckboxItem = value;
				// ShowCheckMargin is changed only when the owner is a context menu. With no owner
				// or another kind of owner, the flag is only stored.
				if (this.Owner is ContextMenuStrip)
				{
					(this.Owner as ContextMenuStrip).ShowCheckMargin = this.isCheckboxItem;
				}
			}
		}

		public ExtendedMenuItem()
		{
			this.Init();
		}

		public ExtendedMenuItem(string text) : base(text)
		{
			this.Init();
		}

		private void Init()
		{
			this.DropDown.AutoClose = true;
		}

		protected override void OnOwnerChanged(EventArgs e)
		{
			base.OnOwnerChanged(e);
			if (this.Owner != null)
			{
				// Each new owner gets a size handler, so resizing the strip resizes this item to
				// match.
				this.Owner.SizeChanged += new EventHandler(this.Owner_SizeChanged);
			}
		}

		private void Owner_SizeChanged(object sender, EventArgs e)
		{
			if (this.Owner != null)
			{
				this.Width = this.Owner.Width;
			}
		}
	}
}
