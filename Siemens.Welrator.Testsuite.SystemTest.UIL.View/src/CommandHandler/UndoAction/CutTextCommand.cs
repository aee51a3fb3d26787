/*
 * Handles the cut command for the textual editor view. UpdateCommandUI enables the command from
 * selection data carried in the command arguments. Execute turns the selection's start and end
 * nodes into an ordered range and fills the supplied data object from that range. It then cuts the
 * range from the view, adds plain text and a marker entry to the data object, and hands it to the
 * clipboard service. All of this runs inside a clipboard utility scope. Undo is offered, and the
 * description reuses the delete-text resource.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;
using Siemens.Automation.CommonServices.TextEditor;
using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Text Change Command for Cut
    /// </summary>
    class CutTextCommand : ICommandHandler
    {
        /// <summary>
        /// View control whose working context and view logic Execute uses. It is set once in the
        /// constructor, which rejects null.
        /// </summary>
        private readonly ViewControl m_ViewControl;

        /// <summary>
        /// Constructor of Cut Command
        /// </summary>
        /// <param name="viewControl">View COntrol</param>
        internal CutTextCommand(ViewControl viewControl)
        {
            if (viewControl == null)
            {
                throw new ArgumentNullException("viewControl");
            }

            m_ViewControl = viewControl;
        }

        /// <summary>
        /// Checks if the command is responsible or not.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>Is Responsible - True or False</returns>
        public bool IsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            return string.Equals(command.CommandID, "Common.Cut");
        }

        /// <summary>
        /// Updates UI if required.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="updateUi">updateUi</param>
        /// <returns>True / False</returns>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // A missing or non-bool HasSelection argument becomes false through GetValueOrDefault,
            // so the command is then disabled.
            var hasSelection = (command.Arguments["SelectionHandler.HasSelection"] as bool?).GetValueOrDefault();
            var cacheStartOnChangedRangeStackChanged = command.Arguments["SelectionHandler.StartRangeNode"] as ChangeNode;
            var cacheEndOnChangedRangeStackChanged = command.Arguments["SelectionHandler.EndRangeNode"] as ChangeNode;
            // Enabled only when the selection flag is true and both nodes are present and differ.
            // Equal start and end nodes describe an empty range with nothing to cut.
            if (hasSelection && cacheStartOnChangedRangeStackChanged != null && cacheEndOnChangedRangeStackChanged != null && !cacheStartOnChangedRangeStackChanged.Equals(cacheEndOnChangedRangeStackChanged))
            {
                updateUi.Enabled = true;
            }
            else
            {
                updateUi.Enabled = false;
            }

            // Returns true in both branches; only Enabled differs.
            return true;
        }

        /// <summary>
        /// Execute function.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>Command Result</returns>
        public CommandResult Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            IDataObject pliDataObj = command.Arguments["PLITextView.IDataObject"] as IDataObject;
            var cacheStartOnChangedRangeStackChanged = command.Arguments["SelectionHandler.StartRangeNode"] as ChangeNode;
            var cacheEndOnChangedRangeStackChanged = command.Arguments["SelectionHandler.EndRangeNode"] as ChangeNode;

            // Without a data object nothing is cut or copied, and Ok is still returned, so the
            // text stays unchanged.
            if (pliDataObj == null)
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }

            // The utility is created for a Cut operation on the view's working context and is
            // disposed when the block ends, after the clipboard has been set.
            using (IClipboardUtility clipboardUtility = ClipboardUtility.CreateSourceSiteUtility(m_ViewControl.WorkingContext, Operation.Cut))
            {
                ChangeRange clipboardDocoumentRange;

                // ChangeRange is built start-first. If the end node compares greater, the nodes
                // are used as given; otherwise they are swapped. For example, a selection dragged
                // backwards has an end that precedes its start and takes the else branch.
                if (cacheEndOnChangedRangeStackChanged.CompareTo(cacheStartOnChangedRangeStackChanged) > 0)
                {
                    clipboardDocoumentRange = new ChangeRange(cacheStartOnChangedRangeStackChanged, cacheEndOnChangedRangeStackChanged);
                }
                else
                {
                    clipboardDocoumentRange = new ChangeRange(cacheEndOnChangedRangeStackChanged, cacheStartOnChangedRangeStackChanged);
                }

                // The data object is filled before CutRange, while the range's content is still in
                // the view.
                m_ViewControl.ViewLogic.PLLogic.FillDataObject(pliDataObj, clipboardDocoumentRange);

                // The text is read before CutRange so the clipboard receives the text as it was
                // before the cut.
                string text = clipboardDocoumentRange.Text;
                m_ViewControl.ViewLogic.CutRange(clipboardDocoumentRange);

                // If the formatter cache yields a detached data object, it replaces pliDataObj.
                // The text and marker entries then go onto that object, and the one filled above
                // is not handed to the clipboard.
                IDataObject optionalFormat = clipboardUtility.FormatterCache.Detach();
                if (optionalFormat != null)
                {
                    pliDataObj = optionalFormat;
                }

                // Adds the range text in the standard text format next to whatever formats
                // FillDataObject or the formatter cache supplied.
                pliDataObj.SetData(DataFormats.Text, text);
                // Adds an application-specific marker entry to the same data object.
                pliDataObj.SetData("Siemens.Welrator.Testsuite.SystemTest", "SystemTestEditor");
                clipboardUtility.ClipboardService.SetClipboardData(pliDataObj);
            }
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Gets the Undo Behavior
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>Undo Behavior</returns>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Always Offer, for any command.
            return TargetUndoBehavior.Offer;
        }

        /// <summary>
        /// Creates Macro
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>Macro</returns>
        public string CreateMacro(ICommand command)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the description
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="simpleDescription">simple description string</param>
        /// <param name="detailedDescription">detailed description string</param>
        /// <param name="tooltipText">Tool tip string</param>
        public void GetDescription(ICommand command, out Siemens.Automation.Basics.MultiLanguageString simpleDescription, out Siemens.Automation.Basics.MultiLanguageString detailedDescription, out Siemens.Automation.Basics.MultiLanguageString tooltipText)
        {
            // All three out values share one MultiLanguageString instance built from the
            // delete-text resource key.
            simpleDescription = detailedDescription = tooltipText = new Siemens.Automation.Basics.MultiLanguageString("UndoRedo_DeleteText", typeof(Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Editor));
        }
    }
}
