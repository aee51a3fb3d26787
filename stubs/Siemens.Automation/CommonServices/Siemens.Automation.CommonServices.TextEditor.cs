// Stand-in for the engineering platform's Siemens.Automation.CommonServices.TextEditor (outside host).
namespace Siemens.Automation.CommonServices.TextEditor
{
    public partial class ChangeNode { }
    public enum ChangeNodeGranularity { Byte, CharacterLevel, CngGranularityText, Deep, Node, Sentence, WholeRow }
    public enum ChangeNodeOrientation { AffectedBlockAndChildNodes, AffectedBlockVisually, After, Begin, ChangeLeftInformationList, CnoDontKnow, First, Last, Left, LeftAlignment, Right, Self }
    public partial class ChangeRange { }
    public partial class ConfirmedFinishResult { }
    public partial interface IChangeNodeRC { }
    public partial interface IPLIBookmarkManager { }
    public partial interface IPLICaretHandler { }
    public partial interface IPLICodeFormatting { }
    public partial interface IPLIContextMenuProvider { }
    public partial interface IPLIDrawSettings { }
    public partial interface IPLIFoldingManager { }
    public partial interface IPLIIntellisenseProvider { }
    public partial interface IPLINode { }
    public partial interface IPLISelectionHandler { }
    public partial interface IPLISuggestionManager { }
    public partial interface IPLITextView { }
    public partial interface IPLLNodeInformation { }
    public partial interface IPLLObserveNodes { }
    public partial interface IPLLRestoreNodes { }
    public partial interface IPLLRuleManager { }
    public partial interface IPLLStubbing { }
    public partial interface IPLLogic { }
    public partial class PLICaretEventArgs : System.EventArgs { }
    public partial class PLIChangedEventArgs : System.EventArgs { }
    public partial class PLICommandSentEventArgs : System.EventArgs { }
    public partial class PLIDrawSettings { }
    public enum PLIDrawSquiggleStyleID { Default, GreenDefault, GreenImperative, Imperative, Undefined }
    public enum PLIErrorClass { Any, AnySemantic, CheckError, Parser, Semantic, WrongXMLLayout }
    public enum PLIErrorNodeLocation { Below, Enclosing, NotFound, Occurred }
    public partial class PLIPersistedFoldingEventArgs : System.EventArgs { }
    public partial class PLISelectionEventArgs : System.EventArgs { }
    public partial class PLITextView : global::Siemens.Automation.UI.Controls.WindowlessFramework.UIElement { }
    public enum PLLAction { Delete, Input, Overwrite, Paste, Replace }
    public partial class PLLBookmarkManager { }
    public enum PLLCaretMode { None }
    public partial class PLLChangeAction { }
    public enum PLLChangeActionType { None }
    public partial class PLLCodeFormatting { }
    public partial class PLLConfigurator { }
    public partial class PLLFoldingManager { }
    public enum PLLKwCasing { LowerCase, Off, UpperCase }
    public partial class PLLNodeInformation { }
    public partial class PLLObserveNodes { }
    public partial class PLLRestoreNodes { }
    public partial class PLLRulesBase { }
    public partial class PLLStubbing { }
    public partial class PLLSuggestionsManager { }
}
