/*
 * Extends the editor's rule context so it also records a node, AddAsChild, taken from the target
 * range when the context is built. Both constructors call InitAddAsChild after the base
 * constructor has run, so Target is read only then. GetContextNodeOf maps a node to the Context of
 * its BaseNode and, given two nodes, climbs their parents until both meet. Clear resets AddAsChild
 * along with the base state, and ClearCall makes that reachable inside the assembly.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using System.Runtime.CompilerServices;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules
{
	internal class RuleContext : PLLRuleContext
	{
		/// <summary>
		/// Set only by InitAddAsChild and Clear; stays null when there is no target or no context
		/// node.
		/// </summary>
		public PLINode? AddAsChild
		{
			get;
			private set;
		}

		public RuleContext(string insertText, ChangeRange crTarget, ChangeRange? crCaret, bool isPlaceHolder = false)
			: base(insertText, crTarget, crCaret, isPlaceHolder)
		{
			// Set default AddAsChild
			InitAddAsChild();
		}

		public RuleContext(ChangeRange crTarget, ChangeRange? crMoveTarget, bool isPlaceHolder = false)
			: base(crTarget, crMoveTarget, isPlaceHolder)
		{
			// Set default AddAsChild
			InitAddAsChild();
		}

		/// <summary>
		/// With a null Target this returns early, leaving AddAsChild as it was.
		/// </summary>
		private void InitAddAsChild()
		{
			if (Target == null)
			{
				return;
			}

			// A null end node makes GetContextNodeOf return the start node's context without any
			// climbing.
			AddAsChild = GetContextNodeOf(Target.StartNode, null);
			// A foldable first child is used in place of the context node itself.
			if (AddAsChild?.FirstChild != null && AddAsChild.FirstChild.IsFoldable)
			{
				AddAsChild = AddAsChild.FirstChild;
			}
		}

		protected override void Clear()
		{
			base.Clear();
			AddAsChild = null;
		}

		internal void ClearCall()
		{
			this.Clear();
		}

		/// <summary>
		/// From the two nodes, calculates the higher node on the tree
		/// </summary>
		protected override PLINode? GetContextNodeOf(PLINode startNode, PLINode? endNode)
		{
			// Null means the start node, after the EoT and root substitutions, is not a BaseNode.
			BaseNode? contextBaseNode = GetContextBaseNode(startNode);
			if (contextBaseNode == null)
			{
				return null;
			}

			BaseNode currentNode = contextBaseNode.Context;
			if (endNode == null || startNode == endNode)
			{
				return currentNode;
			}

			BaseNode? endContextBaseNode = GetContextBaseNode(endNode);
			if (endContextBaseNode == null)
			{
				return null;
			}

			BaseNode endNodeNxt = endContextBaseNode.Context;
			// The loop climbs the deeper side one parent Context at a time. For example, with the
			// start at level 3 and the end at level 5, the end climbs to 4 and then 3; if the
			// nodes still differ, both climb together.
			int iCurrentParentLevel = currentNode.GetLevelOfNode();
			int iEndNodeParentLevel = endNodeNxt.GetLevelOfNode();
			while (endNodeNxt != currentNode)
			{
				BaseNode previousNode = currentNode;
				BaseNode previousEndNode = endNodeNxt;
				if (iCurrentParentLevel < iEndNodeParentLevel)
				{
					endContextBaseNode = endNodeNxt.Parent as BaseNode;
					if (endContextBaseNode != null)
					{
						endNodeNxt = endContextBaseNode.Context;
						iEndNodeParentLevel = endNodeNxt.GetLevelOfNode();
					}
				}
				else if (iCurrentParentLevel > iEndNodeParentLevel)
				{
					contextBaseNode = currentNode.Parent as BaseNode;
					if (contextBaseNode != null)
					{
						currentNode = contextBaseNode.Context;
						iCurrentParentLevel = currentNode.GetLevelOfNode();
					}
				}
				else if (iCurrentParentLevel > 1 || iEndNodeParentLevel > 1) // Avoid EOT
				{
					// Equal levels but different nodes: both sides climb one step, as long as
					// either is above level 1.
					contextBaseNode = currentNode.Parent as BaseNode;
					if (contextBaseNode != null)
					{
						currentNode = contextBaseNode.Context;
						iCurrentParentLevel = currentNode.GetLevelOfNode();
					}
					endContextBaseNode = endNodeNxt.Parent as BaseNode;
					if (endContextBaseNode != null)
					{
						endNodeNxt = endContextBaseNode.Context;
						iEndNodeParentLevel = endNodeNxt.GetLevelOfNode();
					}
				}

				// Neither side can climb any further, so there is no common context.
				if (previousNode == currentNode && previousEndNode == endNodeNxt)
				{
					return null;
				}
			}

			// Reached only when both sides have arrived at the same node.
			return currentNode;
		}

		private BaseNode? GetContextBaseNode(PLINode referredNode)
		{
			if (referredNode == null)
			{
				return null;
			}

			// An end-of-text node is replaced by its predecessor and a root by its first child;
			// anything that is not a BaseNode yields null.
			PLINode referredNodeTemp = (referredNode.IsEoT) ? referredNode.Previous : referredNode;

			return (referredNodeTemp.IsRoot)
				? referredNodeTemp.FirstChild as BaseNode
				: referredNodeTemp as BaseNode;
		}
	}
}
