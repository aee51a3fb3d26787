using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
   /// <summary>
   /// CommandTarget for FChart-Editor
   /// </summary>
   /// <remarks>This CommandTarget just redirect its CommandHandling to the appropriate view.
   /// That is necessary e.g. for editors which support more than on view and therefore has
   /// to select the right command handling for the current view.</remarks>
   internal class EsEditorCommandTarget : FunctionChartsCommandTarget
   {
      // reference to related editor
      EsEditor m_Editor;

      /// <summary>
      /// Initializes a new instance of the <see cref="EsEditorCommandTarget"/> class.
      /// </summary>
      public EsEditorCommandTarget()
         : base()
      { }

      /// <summary>
      /// Sets the editor.
      /// </summary>
      /// <value>The editor.</value>
      internal EsEditor Editor
      {
         // Set by EsEditor.GetService right after loading. Until then, every member behaves as if
         // no view existed.
         set { this.m_Editor = value; }
      }

      /// <summary>
      /// executes a command
      /// </summary>
      /// <param name="command">command which should be executed</param>
      /// <returns>CommandResult</returns>
      protected override CommandResult ExecuteProtected(ICommand command)
      {
         // A missing command, editor or view yields Fail instead of throwing. The view is null
         // before SetPayload and after the chart is deleted or the editor closed.
         if (null == command || null == m_Editor || null == m_Editor.View) return new CommandResult(CommandReturnCodes.Fail);

         return m_Editor.View.ExecuteCommand(command);
      }

      /// <summary>
      /// Determines whether this instance is responsible for the specified command.
      /// </summary>
      /// <param name="command">The command.</param>
      /// <returns>true if the command could be handled; otherwise - false</returns>
      public override bool IsResponsible(ICommand command)
      {
         if (null == command || null == m_Editor || null == m_Editor.View) return false;

         return m_Editor.View.IsResponsible(command);
      }

      /// <summary>
      /// updates the UI for a command
      /// </summary>
      /// <remarks>
      /// pass command-state-changes to UI</remarks>
      /// <param name="command">command about which needs to update its UserInterface item</param>
      /// <param name="updateUi">Proxy for Receiving the UI update.</param>
      public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
      {
         if (null == command || null == m_Editor || null == m_Editor.View) return false;

         return m_Editor.View.UpdateCommandUI(command, updateUi);
      }

      /// <summary>
      /// Gets the undo behavior.
      /// </summary>
      /// <param name="command">The command which should be executed.</param>
      /// <returns>Target UndoBehavior</returns>
      public override TargetUndoBehavior GetUndoBehavior(ICommand command)
      {
         // Without a view to ask, undo is reported as not supported.
         return null == command || null == m_Editor || null == m_Editor.View ? TargetUndoBehavior.NowaySupported : m_Editor.View.GetUndoBehavior(command);
      }

      /// <summary>
      /// Gets the shown caption of a command (tooltip).
      /// </summary>
      /// <param name="command">The command which should be executed.</param>
      /// <param name="simpleDescription">simple description</param>
      /// <param name="detailedDescription">detailed description</param>
      /// <param name="tooltipText">tooltip text</param>
      public override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
      {
         // The out parameters are cleared first because the view call below is skipped when there
         // is no view.
         simpleDescription = null;
         detailedDescription = null;
         tooltipText = null;

         if (null != command && null != m_Editor && null != m_Editor.View)
            m_Editor.View.GetDescription(command, ref simpleDescription, ref detailedDescription, ref tooltipText);

         // The base description is used whenever the view left the simple description null,
         // including when there is no view. The base call rewrites all three outs, so any detailed
         // text or tooltip the view supplied is replaced.
         if (null == simpleDescription)
            base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
      }
   }
}
