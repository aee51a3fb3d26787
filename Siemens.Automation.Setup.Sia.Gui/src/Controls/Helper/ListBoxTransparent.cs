/*
 * Shows a transparent, non-selectable, owner-drawn list of bold headers, indented rows and blank
 * vertical spacers inside a user control. Each Add method appends a ListItem to m_items and a
 * matching entry to the inner list box, keeping both at the same index. The list box then raises
 * MeasureItem and DrawItem, and the handlers look the item up by that index to pick font, width
 * and height and to paint it. A dictionary stops AddHeader and AddRow from adding the same entry
 * twice, and ListHeight reports the sum of the measured heights.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Helper
{
	/// <summary>
	/// Kind of entry, which decides font, indent and height; Undefined and Item get no special case
	/// in either handler and are drawn as nothing.
	/// </summary>
	public enum ListItemType
	{
		Undefined,
		Item,
		Header,
		Row,
		MarginTitleVertical,
		MarginItemVertical
	}
	public class ListItem
	{
		public ListItemType type;
		public string text;

		public ListItem(ListItemType otype, string otext)
		{
			type = otype;
			text = otext;
		}
	}
	public class OverviewList: UserControl
	{
		/// <summary>
		/// Parallel to lstItems.Items: position i in both describes the same entry, so every add
		/// and clear must touch both.
		/// </summary>
		private List<ListItem> m_items = new List<ListItem>();

		private int m_TitleMargin;
		private int m_ItemMargin;

		private System.Drawing.Font m_TitleFont;
		private System.Drawing.Font m_ItemFont;
		private int m_Tabsize;

		private int m_Height;

		private System.ComponentModel.IContainer components;
		private ListBoxTransparent lstItems;

		/// <summary>
		/// Keys are the type name followed by the text, e.g. "Header" + "Setup" gives
		/// "HeaderSetup", so a header and a row with equal text are kept apart.
		/// </summary>
		private Dictionary<string, ListItem> dictList = new Dictionary<string, ListItem>();

		public OverviewList()
		{
			InitializeComponent();

			m_TitleMargin = 0;
			m_ItemMargin = 0;
			m_TitleFont = Font;
			m_ItemFont = Font;
			m_Tabsize = 0;
			dictList.Clear();
		}
		public System.Drawing.Font TitleFont
		{
			get { return m_TitleFont; }
			set { m_TitleFont = value; }
		}
		public System.Drawing.Font ItemFont
		{
			get { return m_ItemFont; }
			set { m_ItemFont = value; }
		}
		public int Tabsize
		{
			get { return m_Tabsize; }
			set { m_Tabsize = value; }
		}
		public int TitleMargin
		{
			get { return m_TitleMargin; }
			set { m_TitleMargin = value; }
		}
		public int ItemMargin
		{
			get { return m_ItemMargin; }
			set { m_ItemMargin = value; }
		}
		public int ListHeight
		{
			get { return m_Height; }
		}
		public void Clear()
		{
			m_items.Clear();
			lstItems.Items.Clear();
			dictList.Clear();
		}
		private void DrawItemHandler(object sender, DrawItemEventArgs e)
		{
			if (m_items == null || m_items.Count == 0)
				return;

			int maxIndex = m_items.Count - 1;			
			System.Drawing.Font TextFont = m_ItemFont;

			ListItem item = m_items[e.Index];

			e.DrawBackground();

			e.DrawFocusRectangle();

			if (e.Index < 0 || e.Index > maxIndex)
			{
				e.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Transparent), this.ClientRectangle);
				return;
			}

			int fontHeight = e.Font.Height;
			System.Drawing.Rectangle backRect = e.Bounds;

			// The last item's background is stretched to the bottom of the client area, e.g.
			// bounds starting at 400 in a 469-high client give a height of 69.
			if (e.Index == maxIndex)
			{
				backRect.Height = ClientRectangle.Top + ClientRectangle.Height - e.Bounds.Top;
			}
			e.Graphics.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.Transparent), backRect);
			System.Drawing.Rectangle rectF = e.Bounds;
			switch (item.type)
			{
				case ListItemType.Header:
					{
						TextFont = m_TitleFont;
						System.Drawing.StringFormat Format = new System.Drawing.StringFormat();
						Format.Alignment = System.Drawing.StringAlignment.Near;
						// Far line alignment sits the header text at the bottom of its row, so any
						// extra measured height ends up above it.
						Format.LineAlignment = System.Drawing.StringAlignment.Far;
						e.Graphics.DrawString(item.text, TextFont, new System.Drawing.SolidBrush(ModulSiaSkin.StandardForeColor), rectF, Format);
					}
					break;
				case ListItemType.Row:
					{
						TextFont = m_ItemFont;
						// Rows are shifted right by Tabsize and narrowed by the same amount,
						// matching the width MeasureItemHandler wraps them to.
						rectF.X += this.Tabsize;
						rectF.Width -= this.Tabsize;

						e.Graphics.DrawString(item.text, TextFont, new System.Drawing.SolidBrush(ModulSiaSkin.StandardForeColor), rectF);
					}
					break;
				case ListItemType.MarginTitleVertical:
					break;
				case ListItemType.MarginItemVertical:
					break;
			}
		}
		public void AddMarginTitleVertical()
		{
			// The empty list box entry only reserves an index; spacers skip the dictionary, so any
			// number can be added.
			ListItem oItem = new ListItem(ListItemType.MarginTitleVertical, String.Empty);
			m_items.Add(oItem);
			lstItems.Items.Add(String.Empty);
		}
		public void AddMarginItemVertical()
		{
			ListItem oItem = new ListItem(ListItemType.MarginItemVertical, String.Empty);
			m_items.Add(oItem);
			lstItems.Items.Add(String.Empty);
		}
		public void AddHeader(string text)
		{
			string key = ListItemType.Header.ToString() + text;

			ListItem oItem;
			if (dictList.TryGetValue(key, out oItem) == false)
			{
				oItem = new ListItem(ListItemType.Header, text);
				m_items.Add(oItem);
				lstItems.Items.Add(text);
				dictList.Add(key, oItem);
			}
		}
		public void AddRow(string text)
		{
			string key = ListItemType.Row.ToString() + text;
			
			ListItem oItem;
			if (dictList.TryGetValue(key, out oItem) == false)
			{
				oItem = new ListItem(ListItemType.Row, text);
				m_items.Add(oItem);
				lstItems.Items.Add(text);
				dictList.Add(key, oItem);
			}
		}
		/// <summary>
		/// Always appends and never records a dictionary entry, so the same text can repeat, and a
		/// later AddRow with that text still adds another row.
		/// </summary>
		public void AddDuplicateRow(string text)
		{
			string key = ListItemType.Row.ToString() + text;

			ListItem oItem = new ListItem(ListItemType.Row, text);
			m_items.Add(oItem);
			lstItems.Items.Add(text);
		}
		private void MeasureItemHandler(object sender, MeasureItemEventArgs e)
		{
			System.Drawing.Font TextFont = m_ItemFont;

			ListItem item = m_items[e.Index];
			int itemWidth = ClientRectangle.Width;
			switch (item.type)
			{
				case ListItemType.Header:
					TextFont = m_TitleFont;
					break;
				case ListItemType.Row:
					TextFont = m_ItemFont;
					itemWidth -= Tabsize;
					break;
				case ListItemType.MarginTitleVertical:
					// Spacers start at their margin height; the measurement below can only raise
					// it.
					e.ItemHeight = TitleMargin;
					break;
				case ListItemType.MarginItemVertical:
					e.ItemHeight = ItemMargin;
					break;
			}

			e.ItemWidth = itemWidth;
			if (TextFont != null)
			{
				System.Drawing.SizeF textSize = e.Graphics.MeasureString(item.text, TextFont, itemWidth);
				// The truncated measured height wins only if larger, plus 2 pixels: 15.7 against
				// 13 gives 17.
				if ((int)textSize.Height > e.ItemHeight)
					e.ItemHeight = (int)textSize.Height + 2;
			}

			// Index 0 restarts the running total, so a pass from the top recomputes ListHeight
			// instead of adding to the old value.
			if (e.Index == 0)
			{
				m_Height = e.ItemHeight;
				return;
			}

			m_Height += e.ItemHeight;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OwnerDrawVariable makes the list box ask for each item's height and drawing, which the
		/// two handlers wired here provide.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lstItems = new ListBoxTransparent(components);
			SuspendLayout();

			lstItems.BackColor = System.Drawing.Color.Transparent;
			lstItems.BorderStyle = BorderStyle.None;
			lstItems.DrawMode = DrawMode.OwnerDrawVariable;
			lstItems.FormattingEnabled = true;
			lstItems.Location = new System.Drawing.Point(0, 0);
			lstItems.Margin = new Padding(0);
			lstItems.Name = "lstItems";
			lstItems.SelectionMode = SelectionMode.None;
			lstItems.Size = new System.Drawing.Size(445, 469);
			lstItems.TabIndex = 0;
			lstItems.TabStop = false;
			lstItems.DrawItem += new DrawItemEventHandler(DrawItemHandler);
			lstItems.MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);

			AutoScaleMode = AutoScaleMode.None;
			BackColor = System.Drawing.Color.Transparent;
			Controls.Add(lstItems);
			ForeColor = System.Drawing.Color.Transparent;
			Name = "OverviewList";
			Size = new System.Drawing.Size(445, 469);
			ResumeLayout(false);
		}
	}
}
