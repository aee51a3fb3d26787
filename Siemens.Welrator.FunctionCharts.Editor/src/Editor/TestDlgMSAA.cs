/*
 * A debugging form for browsing a tree of WinForms accessibility objects. Display records the
 * given object as both the start and the current object, builds the whole tree view from it once,
 * fills the text fields and child list through Init, and shows the form modally. The navigation
 * buttons call Navigate with a direction, and double-clicks on the child list or the tree pick a
 * new current object. Every one of these paths sets m_ActObject and then calls Init, which reads
 * only that field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Siemens.Welrator.FunctionCharts.Editor
{
	public class TestDlgMSAA : System.Windows.Forms.Form
	{
		/// <summary>
		/// Wraps a child object so the ListBox shows its Name through ToString; the double-click
		/// handler unwraps it again.
		/// </summary>
		private struct ListItem
		{
			public AccessibleObject Object;

			public override string ToString()
			{
				return Object.Name;
			}
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox m_Name;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_Parent;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_ChildCount;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox m_Children;
		private System.Windows.Forms.Button m_Next;
		private System.Windows.Forms.Button m_Previous;
		private System.Windows.Forms.Button m_Up;
		private System.Windows.Forms.Button m_Down;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.TextBox m_Status;
		private System.Windows.Forms.TreeView m_Tree;
		private System.Windows.Forms.Button m_FirstChild;
		private System.Windows.Forms.Button m_LastChild;
		private System.Windows.Forms.Timer m_Timer;

		/// <summary>
		/// The object shown in the text fields and child list. Every navigation or double-click
		/// replaces it and then calls Init.
		/// </summary>
		private AccessibleObject m_ActObject;
		/// <summary>
		/// Keeps the object passed to Display; PrintHierarchy starts from it even after m_ActObject
		/// has moved on.
		/// </summary>
		private AccessibleObject m_StartObject;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TestDlgMSAA()
		{
			//
			// Required for Windows Form designer support
			//
			m_ActObject = null;
			m_Timer = null;
			m_StartObject = null;
			InitializeComponent();
			m_Children.DoubleClick += new EventHandler(m_Children_DoubleClick);
			m_Tree.DoubleClick += new EventHandler(m_Tree_DoubleClick);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (m_Timer != null)
			{
				m_Timer.Dispose();
			}
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.m_Name = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_Parent = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_ChildCount = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_Children = new System.Windows.Forms.ListBox();
			this.m_Next = new System.Windows.Forms.Button();
			this.m_Previous = new System.Windows.Forms.Button();
			this.m_Up = new System.Windows.Forms.Button();
			this.m_Down = new System.Windows.Forms.Button();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_Status = new System.Windows.Forms.TextBox();
			this.m_Tree = new System.Windows.Forms.TreeView();
			this.m_FirstChild = new System.Windows.Forms.Button();
			this.m_LastChild = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			// 
			// m_Name
			// 
			this.m_Name.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Name.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_Name.Location = new System.Drawing.Point(84, 12);
			this.m_Name.Name = "m_Name";
			this.m_Name.Size = new System.Drawing.Size(201, 13);
			this.m_Name.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(38, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Parent";
			// 
			// m_Parent
			// 
			this.m_Parent.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Parent.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_Parent.Location = new System.Drawing.Point(84, 38);
			this.m_Parent.Name = "m_Parent";
			this.m_Parent.Size = new System.Drawing.Size(201, 13);
			this.m_Parent.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(45, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Children";
			// 
			// m_ChildCount
			// 
			this.m_ChildCount.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_ChildCount.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_ChildCount.Location = new System.Drawing.Point(186, 65);
			this.m_ChildCount.Name = "m_ChildCount";
			this.m_ChildCount.Size = new System.Drawing.Size(99, 13);
			this.m_ChildCount.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(145, 65);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Count";
			// 
			// m_Children
			// 
			this.m_Children.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Children.FormattingEnabled = true;
			this.m_Children.Location = new System.Drawing.Point(15, 92);
			this.m_Children.Name = "m_Children";
			this.m_Children.Size = new System.Drawing.Size(270, 264);
			this.m_Children.TabIndex = 7;
			// 
			// m_Next
			// 
			this.m_Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Next.Location = new System.Drawing.Point(305, 12);
			this.m_Next.Name = "m_Next";
			this.m_Next.Size = new System.Drawing.Size(75, 23);
			this.m_Next.TabIndex = 8;
			this.m_Next.Text = "Next";
			this.m_Next.UseVisualStyleBackColor = true;
			this.m_Next.Click += new System.EventHandler(this.m_Next_Click);
			// 
			// m_Previous
			// 
			this.m_Previous.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Previous.Location = new System.Drawing.Point(305, 43);
			this.m_Previous.Name = "m_Previous";
			this.m_Previous.Size = new System.Drawing.Size(75, 23);
			this.m_Previous.TabIndex = 9;
			this.m_Previous.Text = "Previous";
			this.m_Previous.UseVisualStyleBackColor = true;
			this.m_Previous.Click += new System.EventHandler(this.m_Previous_Click);
			// 
			// m_Up
			// 
			this.m_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Up.Location = new System.Drawing.Point(305, 72);
			this.m_Up.Name = "m_Up";
			this.m_Up.Size = new System.Drawing.Size(75, 23);
			this.m_Up.TabIndex = 10;
			this.m_Up.Text = "Up";
			this.m_Up.UseVisualStyleBackColor = true;
			this.m_Up.Click += new System.EventHandler(this.m_Up_Click);
			// 
			// m_Down
			// 
			this.m_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Down.Location = new System.Drawing.Point(305, 101);
			this.m_Down.Name = "m_Down";
			this.m_Down.Size = new System.Drawing.Size(75, 23);
			this.m_Down.TabIndex = 11;
			this.m_Down.Text = "Down";
			this.m_Down.UseVisualStyleBackColor = true;
			this.m_Down.Click += new System.EventHandler(this.m_Down_Click);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Cancel.Location = new System.Drawing.Point(27, 418);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(815, 23);
			this.m_Cancel.TabIndex = 12;
			this.m_Cancel.Text = "Close";
			this.m_Cancel.UseVisualStyleBackColor = true;
			this.m_Cancel.Click += new System.EventHandler(this.m_Cancel_Click);
			// 
			// m_Status
			// 
			this.m_Status.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Status.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_Status.Location = new System.Drawing.Point(15, 366);
			this.m_Status.Multiline = true;
			this.m_Status.Name = "m_Status";
			this.m_Status.Size = new System.Drawing.Size(365, 46);
			this.m_Status.TabIndex = 13;
			// 
			// m_Tree
			// 
			this.m_Tree.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.m_Tree.Location = new System.Drawing.Point(409, 12);
			this.m_Tree.Name = "m_Tree";
			this.m_Tree.Size = new System.Drawing.Size(448, 400);
			this.m_Tree.TabIndex = 14;
			// 
			// m_FirstChild
			// 
			this.m_FirstChild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_FirstChild.Location = new System.Drawing.Point(305, 131);
			this.m_FirstChild.Name = "m_FirstChild";
			this.m_FirstChild.Size = new System.Drawing.Size(75, 23);
			this.m_FirstChild.TabIndex = 15;
			this.m_FirstChild.Text = "First Child";
			this.m_FirstChild.UseVisualStyleBackColor = true;
			this.m_FirstChild.Click += new System.EventHandler(this.m_FirstChild_Click);
			// 
			// m_LastChild
			// 
			this.m_LastChild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_LastChild.Location = new System.Drawing.Point(305, 161);
			this.m_LastChild.Name = "m_LastChild";
			this.m_LastChild.Size = new System.Drawing.Size(75, 23);
			this.m_LastChild.TabIndex = 16;
			this.m_LastChild.Text = "Last Child";
			this.m_LastChild.UseVisualStyleBackColor = true;
			this.m_LastChild.Click += new System.EventHandler(this.m_LastChild_Click);
			// 
			// TestDlgMSAA
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(869, 453);
			this.Controls.Add(this.m_LastChild);
			this.Controls.Add(this.m_FirstChild);
			this.Controls.Add(this.m_Tree);
			this.Controls.Add(this.m_Status);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Down);
			this.Controls.Add(this.m_Up);
			this.Controls.Add(this.m_Previous);
			this.Controls.Add(this.m_Next);
			this.Controls.Add(this.m_Children);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_ChildCount);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_Parent);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_Name);
			this.Controls.Add(this.label1);
			this.Name = "TestDlgMSAA";
			this.Text = "Test Dialog MSAA (nur in Debug verfügbar)";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Updates only the text fields and child list; the tree stays as built by FillTree for the
		/// start object. An object without a parent shows an empty parent name.
		/// </summary>
		private void Init()
		{
			if (m_ActObject != null)
			{
				m_Name.Text = m_ActObject.Name;
				m_Parent.Text = m_ActObject.Parent != null ? m_ActObject.Parent.Name : "";
				int count =  m_ActObject.GetChildCount();
				m_ChildCount.Text = count.ToString();
				// Clearing first stops the previous object's children from staying in the list; a
				// count of zero leaves the list empty.
				m_Children.Items.Clear();
				for (int i = 0; i < count; ++i)
				{
					ListItem item = new ListItem();
					item.Object = m_ActObject.GetChild(i);
					m_Children.Items.Add(item);
				}
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			base.Dispose();
		}

		private void FillTree()
		{
			// Rebuilds from scratch. Display calls this while m_ActObject still equals the start
			// object, so the tree always shows the start object's subtree.
			m_Tree.Nodes.Clear();
			TreeNode node = new TreeNode(m_ActObject.Name);
			// The tag holds the object so m_Tree_DoubleClick can recover it from the selected
			// node.
			node.Tag = m_ActObject;
			m_Tree.Nodes.Add(node);
			int count =  m_ActObject.GetChildCount();
			for (int i = 0; i < count; ++i)
			{
				AddTreeNodes(m_ActObject.GetChild(i), node);
			}
		}

		/// <summary>
		/// Depth-first recursion adds the complete subtree, creating one node for every descendant.
		/// </summary>
		private void AddTreeNodes(AccessibleObject accObject, TreeNode parent)
		{
			TreeNode node = new TreeNode(accObject.Name);
			node.Tag = accObject;
			parent.Nodes.Add(node);
			int count =  accObject.GetChildCount();
			for (int i = 0; i < count; ++i)
			{
				AddTreeNodes(accObject.GetChild(i), node);
			}
		}

		private void PrintHierarchy()
		{
			// Walks from the start object's parent, so the start object and all its siblings are
			// visited at level 1.
			AccessibleObject startParent = m_StartObject;
			AccessibleObject realParent = startParent.Parent;
			int count = realParent.GetChildCount();
			for (int i = 0; i < count; ++i)
			{
				PrintSubHierarchy(realParent.GetChild(i), 1);
			}
		}

		private void PrintSubHierarchy(AccessibleObject accObject, int level)
		{
			string prefix = "";
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			// Indentation is three spaces per level: level 1 gives three spaces, level 2 gives
			// six.
			for (int i = 0; i < level; ++i)
			{
				builder.Append("   ");
			}
			prefix = builder.ToString();
			int count =  accObject.GetChildCount();
			for (int i = 0; i < count; ++i)
			{
				PrintSubHierarchy(accObject.GetChild(i), level+1);
			}
		}

		private void m_Children_DoubleClick(object sender, EventArgs e)
		{
			// When nothing is selected, SelectedItem is null and the type test fails, so the
			// double-click does nothing.
			if (m_Children.SelectedItem is ListItem)
			{
				ListItem item = (ListItem)m_Children.SelectedItem;
				m_ActObject = item.Object;
				Init();
			}
		}

		private void m_Tree_DoubleClick(object sender, EventArgs e)
		{
			// Ignores double-clicks that leave no node selected or hit a node whose tag is not an
			// accessible object.
			if (m_Tree.SelectedNode != null && m_Tree.SelectedNode.Tag is AccessibleObject)
			{
				m_ActObject = m_Tree.SelectedNode.Tag as AccessibleObject;
				Init();
			}
		}

		private void m_Next_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.Next);			
		}

		private void m_Previous_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.Previous);
		}

		private void m_Up_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.Up);
		}

		private void m_Down_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.Down);
		}

		private void m_FirstChild_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.FirstChild);
		}

		private void m_LastChild_Click(object sender, System.EventArgs e)
		{
			Navigate(AccessibleNavigation.LastChild);
		}

		/// <summary>
		/// If Navigate returns null, the current object stays unchanged and the status shows a
		/// message. On success, the status is cleared after Init refreshes the fields.
		/// </summary>
		private void Navigate(AccessibleNavigation accessibleNavigation)
		{
			AccessibleObject nextObj = m_ActObject.Navigate(accessibleNavigation);
			if (nextObj != null)
			{
				m_ActObject = nextObj;
                Init();
				m_Status.Text = "";
			}
			else
			{
				m_Status.Text = "no element found";
			}
		}

		private void m_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		internal void Display(AccessibleObject obj)
		{
			// Both fields must be set before FillTree, which reads m_ActObject.
			m_ActObject = obj;
			m_StartObject = obj;
			FillTree();
			Init();
			// ShowDialog blocks until the form closes, so the timer below is created and started
			// only after it returns.
			ShowDialog();
			m_Timer = new Timer();
			// 5000 ms is five seconds. timer_Tick disposes the timer on its first tick, so it
			// fires at most once.
			m_Timer.Interval = 5000;
			m_Timer.Tick += new EventHandler(timer_Tick);
			m_Timer.Start();
		}

		// The Hierarchy of accessible objects must be printed in a timer event, because in this event the hierarchy
		// is completely built. At time of writing this code the application is already recieving accessible events,
		// but the Hierarchy is not yet completed. Therefore some containers contain no elements, so we have to print
		// the hierarchy after the application has really finished the start.
		private void timer_Tick(object sender, EventArgs e)
		{
			// Nulling the field after disposal lets the Dispose override skip the timer, and it
			// ensures PrintHierarchy runs only once.
			m_Timer.Dispose();
			m_Timer = null;
			PrintHierarchy();
		}
	}
}
