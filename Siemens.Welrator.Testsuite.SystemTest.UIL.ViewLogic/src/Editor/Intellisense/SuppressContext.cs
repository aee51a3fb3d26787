using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Automation.CommonServices.TextEditor;
using PLLogic = Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// Prepares everything for suppressing the completion list.
  /// </summary>
  class SuppressContext : BaseContext
  {
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="editorLogic">The editor control</param>
    /// <param name="crTarget">The targeted change range</param>
    /// <param name="targetDataProvider">Used to access types for the completion list.</param>
    /// <param name="startedByShortCut">set to true if in Visual Studio the short cut key of the intellisense was pressed.</param>
    internal SuppressContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
      : base(editorLogic, crTarget, targetDataProvider, startedByShortCut)
    {
    }

    /// <see cref="BaseContext.InitializeIntellisenseRange()"/>
    protected override PLLogic.IntellisenseRange InitializeIntellisenseRange()
    {
      // A null range means no completion range is built for this context.
      return null;
    }

    /// <see cref="BaseContext.InitializeMatchCondition()"/>
    protected override CompLstCxtCondition InitializeMatchCondition()
    {
      // True here means the list is suppressed, so each true branch is a place where completion
      // must not appear.
      string working = NodeLeftOfCaret?.Text;

      if (working == null)
      {
        // No node left of the caret, or a node without text, also suppresses the list.
        return CompLstCxtCondition.TrueCondition;
      }

      if (NodeLeftOfCaret is LineCommentNode)
      {
        return CompLstCxtCondition.TrueCondition;
      }

      // Unparsed text that starts with '/' is handled like a comment being started and is
      // suppressed as well.
      if (NodeLeftOfCaret is ErrorNode && working.StartsWith("/"))
      {
        return CompLstCxtCondition.TrueCondition;
      }

      return CompLstCxtCondition.FalseCondition;
    }

    /// <see cref="BaseContext.InitializeIntellisenseData()"/>
    protected override IntellisenseData InitializeIntellisenseData()
    {
      return new IntellisenseData(SearchKind.Undef);
    }
  }
}
