namespace Siemens.Welrator.Testsuite.Common.NodeCreator
{
	using System;

	using Siemens.Automation.CommonServices.TextEditor;
	using Siemens.Automation.CommonServices.TextEditor.Tree;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
	using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;

	/// <summary>
	/// Retrieves the root node for succesful or unsuccesful parsing result.
	/// </summary>
	public class TreeHelper
	{
		/// <summary>
		/// Root node of the parse result. It receives a node whenever a rebuild leaves that node
		/// with no sibling to attach to.
		/// </summary>
		private readonly PLINode m_ResultNode;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeHelper"/> class.
		/// </summary>
		/// <param name="resultNode">LogicalRootNode node. Can not be null.</param>
		/// <exception cref="ArgumentNullException">Argument resultNode can not be null.</exception>
		public TreeHelper(PLINode resultNode)
		{
			// The null check runs before assignment, so m_ResultNode is never null for the life of
			// the helper.
			if (resultNode == null)
			{
				throw new ArgumentNullException("resultNode");
			}

			this.m_ResultNode = resultNode;
		}

		/// <summary>
		/// Adds the children to found existing parent node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="firstChild">The first child.</param>
		/// <param name="lastChild">The last child.</param>
		/// <returns>Parent node.</returns>
		/// <exception cref="ArgumentNullException">Argument parent can not be null.</exception>
		public PLINode AddChildrenToExistingParent(PLINode parent, PLINode firstChild, PLINode lastChild)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			// Both ends are raised to their ancestors that sit directly under a LogicalRootNode,
			// so whole top-level nodes are moved rather than nested parts of them.
			firstChild = this.Find(firstChild);

			lastChild = this.Find(lastChild);

			// If firstChild has no top-level ancestor, nothing is cut or added, and parent is
			// returned unchanged.
			firstChild = firstChild?.CutSiblings(lastChild, true, true);

			if (firstChild != null)
			{
				parent.AddChild(firstChild, true, true);
			}

			return parent;
		}

		/// <summary>
		/// Climbs until the parent is a LogicalRootNode. Returns null if the chain ends first, or
		/// if the node passed in is null.
		/// </summary>
		private PLINode Find(PLINode node)
		{
			while (node != null && !(node.Parent is LogicalRootNode))
			{
				node = node.Parent;
			}

			return node;
		}

		/// <summary>
		/// Builds Tree based on parent , child.
		/// </summary>
		/// <param name="parent">The Parent.</param>
		/// <param name="child">The child.</param>
		/// <returns>The parent.</returns>
		/// <exception cref="ArgumentNullException">If either of the argument is null.</exception>
		public PLINode BuildTree(PLINode parent, PLINode child)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (child == null)
			{
				throw new ArgumentNullException("child");
			}

			// Both neighbours are read before the cut, so that parent can take the child's old
			// position afterwards.
			PLINode prevChildNode = child.PrevSib;
			PLINode nextChildNode = child.NextSib;
			child = child.Cut(true, true);

			parent.AddChild(child, true, true);

			// Parent goes after the old previous sibling, or else before the old next sibling. If
			// the child had neither, parent is appended to the result node.
			if (prevChildNode != null)
			{
				prevChildNode.InsertAfter(parent, true, true);
			}
			else if (nextChildNode != null)
			{
				nextChildNode.InsertBefore(parent, true, true);
			}
			else
			{
				this.m_ResultNode.AddChild(parent, true, true);
			}

			return parent;
		}

		/// <summary>
		/// Example Variables \n \n \n
		/// Add child before newline,blank and return true; or else false.
		/// </summary>
		/// <param name="newNode">The new Node.</param>
		/// <returns>bool True | false.</returns>
		public bool AddChildBeforeNewLineAndWhitespace(PLINode newNode)
		{
			PLINode lastChild = this.m_ResultNode.LastChild;
			PLINode lastNonConstructNode = lastChild;

			// Walks backwards over the trailing run of blank and new-line nodes.
			// lastNonConstructNode ends on the first node of that run, e.g. for "Variables \n \n"
			// it stops on the blank right after "Variables".
			while (lastChild != null && IsNonConstructNode(lastChild))
			{
				lastNonConstructNode = lastChild;
				lastChild = lastChild.PrevSib;
			}

			// This is only reached as null when the result node has no children. Nothing is
			// inserted in that case.
			if (lastNonConstructNode == null)
			{
				return false;
			}

			// When the last child is not blank or new line, the loop never runs.
			// lastNonConstructNode is then the last child itself, so newNode is appended at the
			// end.
			if (IsNonConstructNode(lastNonConstructNode))
			{
				lastNonConstructNode.InsertBefore(newNode, true, true);
			}
			else
			{
				this.m_ResultNode.AddChild(newNode, true, true);
			}

			return true;
		}

		/// <summary>
		/// Example Variables \n \n \n newLineNode Blank \n \n \n blank
		/// Add child before newline,blank and return true; or else false.
		/// </summary>
		/// <param name="newNode">The new node.</param>
		/// <param name="referenceNode">The reference node.</param>
		/// <exception cref="ArgumentNullException">The Arguments are null.</exception>
		public void AddChildBeforeNewLineAndWhitespace(PLINode newNode, PLINode referenceNode)
		{
			if (newNode == null)
			{
				throw new ArgumentNullException("newNode");
			}

			if (referenceNode == null)
			{
				throw new ArgumentNullException("referenceNode");
			}

			// The walk starts at the sibling before referenceNode. With no previous sibling,
			// lastNonConstructNode is null, IsNonConstructNode returns false, and newNode goes
			// directly before referenceNode.
			PLINode prevChildNode = referenceNode.PrevSib;
			PLINode lastNonConstructNode = prevChildNode;
			while (prevChildNode != null && IsNonConstructNode(prevChildNode))
			{
				lastNonConstructNode = prevChildNode;
				prevChildNode = prevChildNode.PrevSib;
			}

			if (IsNonConstructNode(lastNonConstructNode))
			{
				lastNonConstructNode.InsertBefore(newNode, true, true);

				return;
			}

			referenceNode.InsertBefore(newNode, true, true);
		}

		/// <summary>
		/// Determines whether the specified node is blank or newLine node.
		/// </summary>
		/// <param name="node">The node to retrieve.</param>
		/// <returns>True | false.</returns>
		public static bool IsNonConstructNode(PLINode node)
		{
			// Null and nodes that are not a BaseNode both count as construct nodes. Comments are
			// neither BlankNode nor NewLineNode, so they count too.
			if (!(node is BaseNode baseNode))
			{
				return false;
			}

			return node is BlankNode || baseNode is NewLineNode;
		}

		/// <summary>
		/// Builds Tree based on parent , child.
		/// </summary>
		/// <param name="parent">The Parent.</param>
		/// <param name="firstChild">First Child.</param>
		/// <param name="lastChild">Last Child.</param>
		/// <returns>The parent.</returns>
		/// <exception cref="ArgumentNullException">The parent can not be null.</exception>
		public PLINode BuildTree(PLINode parent, PLINode firstChild, PLINode lastChild)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			firstChild = this.Find(firstChild);

			lastChild = this.Find(lastChild);

			// If either end lies outside a top-level node, nothing is moved and parent stays
			// unattached.
			if (firstChild == null || lastChild == null)
			{
				return parent;
			}

			// The neighbours taken are those outside the range firstChild..lastChild, read before
			// the range is cut out.
			PLINode prevChildNode = firstChild.PrevSib;
			PLINode nextChildNode = lastChild.NextSib;

			firstChild = firstChild.CutSiblings(lastChild, true, true);

			parent.AddChild(firstChild, true, true);

			if (prevChildNode != null)
			{
				prevChildNode.InsertAfter(parent, true, true);
			}
			else if (nextChildNode != null)
			{
				nextChildNode.InsertBefore(parent, true, true);
			}
			else
			{
				this.m_ResultNode.AddChild(parent, true, true);
			}

			return parent;
		}

		/// <summary>
		/// Builds Tree for line comment.
		/// </summary>
		/// <param name="nodeCreator">The node creator.</param>
		/// <param name="commentLine">The comment line.</param>
		/// <returns>Line comment node.</returns>
		/// <exception cref="ArgumentNullException">If null arugments passed.</exception>
		public static PLINode BuildTreeForLineComment(NodeCreatorFactory nodeCreator, string commentLine)
		{
			if (nodeCreator == null)
			{
				throw new ArgumentNullException("nodeCreator");
			}

			// The first two characters are dropped without any check. commentLine therefore needs
			// at least two characters, or Substring throws ArgumentOutOfRangeException.
			if (commentLine == null)
			{
				throw new ArgumentNullException("commentLine");
			}

			//// Remove the leading "//"
			string commentLineRemovedLeadingSlash = commentLine.Substring(2);

			//// Remove the trailing line feed '\r'
			commentLineRemovedLeadingSlash = commentLineRemovedLeadingSlash.Replace("\r", null);

			PLINode node;
			// Tested after every "\r" is removed, so both "\r\n" and "\n" endings qualify. "//
			// abc\r\n" gives TEBase " abc" plus a NewLine child, while "// abc" gives " abc" with
			// no child.
			if (commentLineRemovedLeadingSlash.EndsWith("\n", StringComparison.Ordinal))
			{
				//// Remove the trailing line feed '\n'
				commentLineRemovedLeadingSlash = commentLineRemovedLeadingSlash.Replace("\n", null);

				//// build the linecomment node
				node = nodeCreator.Create(NodeType.LineComment);
				// Replace above removes every "\n", not only the trailing one.
				node.TEBase = commentLineRemovedLeadingSlash;

				//// If it is the end of a line, we add a new line node under this line comment node.
				node.AddChild(nodeCreator.Create(NodeType.NewLine), true, true);
			}
			else
			{
				node = nodeCreator.Create(NodeType.LineComment);
				node.TEBase = commentLineRemovedLeadingSlash;
			}

			return node;
		}
	}
}
