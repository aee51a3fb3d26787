/*
 * A tree node with a three-state check kept in m_checkState. The state is mirrored into
 * base.Checked, which is true for both Checked and Indeterminate, and into StateImageIndex. The
 * Deep methods push a state down the subtree. The Parent methods walk up: they set the parent's
 * state, then either continue upward or mark the remaining ancestors Indeterminate. The static
 * finders collect matching nodes recursively.
 */
using System.Runtime.Serialization;
using System.Windows.Forms;
namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
	[System.Serializable]
	public sealed class TriStateTreeNode : TreeNode, IStateTreeNode
	{
		private CheckState m_checkState;

		private string m_logPath;

		public string LogPath
		{
			get
			{
				return this.m_logPath;
			}
		}

		/// <summary>
		/// Indeterminate counts as checked here. The setter updates base.Checked and the stored
		/// state but not the state image.
		/// </summary>
		public new bool Checked
		{
			get
			{
				return this.m_checkState != CheckState.Unchecked;
			}
			set
			{
				base.Checked = value;
				this.m_checkState = (value ? CheckState.Checked : CheckState.Unchecked);
			}
		}

		public new CheckState CheckState
		{
			get
			{
				return this.m_checkState;
			}
			set
			{
				this.m_checkState = value;
				base.Checked = this.Checked;
				// The enum value doubles as the state image index: 0 Unchecked, 1 Checked, 2
				// Indeterminate.
				base.StateImageIndex = (int)value;
			}
		}

		public new bool HasChildren
		{
			get
			{
				return base.Nodes.Count > 0;
			}
		}

		public TriStateTreeNode(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			// Only the Text is restored from the serialized data.
			this.Text = info.GetString("Text");
		}

		public TriStateTreeNode(string text, bool checkbox) : base(text)
		{
			if (checkbox)
			{
				this.CheckState = CheckState.Unchecked;
			}
		}

		public TriStateTreeNode(string text, string position, string logpath, int iconIndex, bool checkbox) : this(text, position, logpath, iconIndex)
		{
			if (checkbox)
			{
				this.CheckState = CheckState.Unchecked;
			}
		}

		private TriStateTreeNode(string text, string position, string logpath, int iconIndex) : base(text)
		{
			// The position is kept in Tag, and the icon serves as both the normal and the selected
			// image.
			base.Tag = position;
			this.m_logPath = logpath;
			base.ImageIndex = iconIndex;
			base.SelectedImageIndex = iconIndex;
		}

		/// <summary>
		/// Looks at every child of the parent, this node included. Returns true only when all are
		/// fully Checked, and also when there is no parent. Each child must be a TriStateTreeNode,
		/// or the foreach cast throws.
		/// </summary>
		internal bool HasJustCheckedSiblings()
		{
			bool allChecked = true;
			if (base.Parent != null)
			{
				foreach (TriStateTreeNode triStateTreeNode in base.Parent.Nodes)
				{
					allChecked &= (triStateTreeNode.Checked && triStateTreeNode.CheckState == CheckState.Checked);
				}
			}
			return allChecked;
		}

		/// <summary>
		/// True when no child of the parent, this node included, is Checked or Indeterminate.
		/// </summary>
		internal bool HasJustUncheckedSiblings()
		{
			bool anyChecked = false;
			if (base.Parent != null)
			{
				foreach (TriStateTreeNode triStateTreeNode in base.Parent.Nodes)
				{
					anyChecked |= triStateTreeNode.Checked;
				}
			}
			return !anyChecked;
		}

		/// <summary>
		/// Works depth-first and assigns only to nodes not already in the target state; CheckDeep
		/// does the same with Checked.
		/// </summary>
		internal void UncheckDeep()
		{
			if (this.m_checkState != CheckState.Unchecked)
			{
				this.CheckState = CheckState.Unchecked;
			}
			foreach (TreeNode treeNode in base.Nodes)
			{
				(treeNode as TriStateTreeNode).UncheckDeep();
			}
		}

		internal void CheckDeep()
		{
			if (this.m_checkState != CheckState.Checked)
			{
				this.CheckState = CheckState.Checked;
			}
			foreach (TreeNode treeNode in base.Nodes)
			{
				(treeNode as TriStateTreeNode).CheckDeep();
			}
		}

		/// <summary>
		/// Marks every ancestor, up to the root, Indeterminate.
		/// </summary>
		internal void IndeterminateParent()
		{
			if (base.Parent != null)
			{
				(base.Parent as TriStateTreeNode).CheckState = CheckState.Indeterminate;
				(base.Parent as TriStateTreeNode).IndeterminateParent();
			}
		}

		/// <summary>
		/// Example: root R has children P and Q, and A is under P. A.CheckParent sets P to Checked.
		/// If P and Q are both Checked, the walk repeats from P and sets R to Checked. Otherwise R
		/// becomes Indeterminate.
		/// </summary>
		internal void CheckParent()
		{
			if (base.Parent != null)
			{
				(base.Parent as TriStateTreeNode).CheckState = CheckState.Checked;
				if ((base.Parent as TriStateTreeNode).HasJustCheckedSiblings())
				{
					(base.Parent as TriStateTreeNode).CheckParent();
					return;
				}
				(base.Parent as TriStateTreeNode).IndeterminateParent();
			}
		}

		/// <summary>
		/// Mirrors CheckParent. The parent becomes Unchecked, and the walk continues upward only if
		/// the parent and its siblings are all unchecked; otherwise the parent's ancestors become
		/// Indeterminate.
		/// </summary>
		internal void UncheckParent()
		{
			if (base.Parent != null)
			{
				(base.Parent as TriStateTreeNode).CheckState = CheckState.Unchecked;
				if ((base.Parent as TriStateTreeNode).HasJustUncheckedSiblings())
				{
					(base.Parent as TriStateTreeNode).UncheckParent();
					return;
				}
				(base.Parent as TriStateTreeNode).IndeterminateParent();
			}
		}

		/// <summary>
		/// Collects Checked and Indeterminate nodes in depth-first pre-order; a null collection
		/// gives an empty array.
		/// </summary>
		public static TriStateTreeNode[] FindAllIntermediateOrCheckedNodes(TreeNodeCollection tnc)
		{
			System.Collections.Generic.List<TriStateTreeNode> list = new System.Collections.Generic.List<TriStateTreeNode>();
			if (tnc == null)
			{
				return list.ToArray();
			}
			foreach (TriStateTreeNode triStateTreeNode in tnc)
			{
				if (triStateTreeNode.CheckState != CheckState.Unchecked)
				{
					list.Add(triStateTreeNode);
				}
				TriStateTreeNode[] array = TriStateTreeNode.FindAllIntermediateOrCheckedNodes(triStateTreeNode.Nodes);
				if (array != null && array.Length > 0)
				{
					list.AddRange(array);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Same walk, but only fully Checked nodes are collected.
		/// </summary>
		public static TriStateTreeNode[] FindAllCheckedNodes(TreeNodeCollection tnc)
		{
			System.Collections.Generic.List<TriStateTreeNode> list = new System.Collections.Generic.List<TriStateTreeNode>();
			if (tnc == null)
			{
				return list.ToArray();
			}
			foreach (TriStateTreeNode triStateTreeNode in tnc)
			{
				if (triStateTreeNode.CheckState == CheckState.Checked)
				{
					list.Add(triStateTreeNode);
				}
				TriStateTreeNode[] array = TriStateTreeNode.FindAllCheckedNodes(triStateTreeNode.Nodes);
				if (array != null && array.Length > 0)
				{
					list.AddRange(array);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Click cycle: Unchecked and Indeterminate go to Checked, and Checked goes to Unchecked.
		/// Children and parents are not updated here.
		/// </summary>
		void IStateTreeNode.UpdateState(TreeViewCancelEventArgs e)
		{
			switch (this.CheckState)
			{
			case CheckState.Unchecked:
				this.CheckState = CheckState.Checked;
				return;
			case CheckState.Checked:
				this.CheckState = CheckState.Unchecked;
				return;
			case CheckState.Indeterminate:
				this.CheckState = CheckState.Checked;
				return;
			default:
				return;
			}
		}
	}
}
