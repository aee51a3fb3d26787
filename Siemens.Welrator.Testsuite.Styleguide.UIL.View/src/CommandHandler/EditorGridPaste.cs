/*
 * Enables and runs the paste command for the styleguide ruleset grid. It handles two clipboard
 * cases: text copied from fewer columns than the grid shows, and platform-independent clipboard
 * objects such as rules or additional properties. OnUpdateCommandUi finds the grid from the
 * ruleset that owns the first command object. It then tests the clipboard with helpers that each
 * open and dispose their own destination clipboard utility. OnExecute finds the same grid in the
 * same way and hands the paste to the grid's standard paste handler.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.AddIn;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.CopyPaste;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using ClipboardUtility = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility;
using StyleguideClipboardUtility = Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport.ClipboardUtility;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Styleguide grid clipboard paste handler
    /// </summary>
    partial class EditorGridPaste : BaseCommandHandler
    {

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Matches only the generic paste command ID, so this handler competes for every paste
            // request. OnUpdateCommandUi then decides whether paste is enabled here.
            return "Common.Paste" == command.CommandID;
        }

        /// <see cref="BaseCommandHandler.OnGetUndoBehavior"/>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // AutoBegin asks the framework to open an undo transaction around OnExecute, so the
            // grid paste can be undone as one step.
            return TargetUndoBehavior.AutoBegin;
        }

        /// <see cref="BaseCommandHandler.OnGetDescription"/>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.Arguments.Count < 0)
            {
                throw new ArgumentException("Invalid command arguments.");
            }

            // The undo text is loaded by resource key from the module and type name of the
            // Resources class, with no format arguments. Every paste, whether of text or of
            // objects, is described with this same text.
            MultiLanguageString str = new MultiLanguageString("Undo_CopyRule",
                                                              typeof(Resources).Assembly.ManifestModule.Name,
                                                              typeof(Resources).FullName,
                                                              new object[] { });

            // The same string serves as the simple description, the detailed description and the
            // tooltip.
            simpleDescription = detailedDescription = tooltipText = str;
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            ValidateCommandOnUpdateCommandUi(command, updateUi);
            // An empty selection has no ruleset grid to paste into, so the command is disabled.
            if (command.CommandObjects.Count == 0)
            {
                updateUi.Enabled = false;
                return true;
            }
            // The session and the owning ruleset browsable are needed to find the grid control
            // that shows the ruleset. The view frame that is returned is not used here.
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            IViewFrame viewFrame;
            // check paste available
            IGrid browserGrid = BrowsableGridUtility.GetGridControl(RulesetBrowsableUtility.GetRulesetBrowsable(command.CommandObjects[0] as IBrowsable), sessionInformation, out viewFrame);
            // The text case is tested first. When it matches, the object checks below are skipped,
            // even if the clipboard also holds copied objects.
            if (IsTextCopy(command.WorkingContext, browserGrid.Body.VisibleColumns.Count))
            {
                BrowsableGridUtility browsableGridUtility = new BrowsableGridUtility();
                // Enabled is set only when the current cell is writable. Otherwise the method
                // still returns true without changing Enabled, so the value the framework passed
                // in is left unchanged.
                if (!browsableGridUtility.IsCellReadOnly(browserGrid))
                {
                    updateUi.Enabled = true;
                }
                return true;
            }
            if (IsValidObjectCopied(command.WorkingContext))
            {
                if (IsRuleCopied(command.WorkingContext))
                {
                    bool isValidTarget = false;
                    // Each command object is tested and the results are combined with OR. With the
                    // objects [Ruleset, Rule], the first test gives false and the second gives
                    // true, so paste is enabled.
                    foreach (var obj in command.CommandObjects)
                    {
                        string browsableTypeName = ((IBrowsable)obj).GetBrowsableType().TypeName;
                        isValidTarget = CheckIfTheTargetIsValidForRulePaste(isValidTarget, browsableTypeName);
                    }
                    updateUi.Enabled = isValidTarget;
                }

                // This check runs even after the rule check. If both kinds are on the clipboard,
                // HandleAdditionalPropertyCopyEnabling can overwrite the Enabled value set just
                // above.
                if (IsAdditionalPropertyCopied(command.WorkingContext))
                {
                    HandleAdditionalPropertyCopyEnabling(command, updateUi);
                }
            }
            return true;
        }

        private bool IsTextCopy(IWorkingContext commandWorkingContext, int visibleColumnCount)
        {
            using (IClipboardUtility clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(commandWorkingContext))
            {
                ITextGridFormatter textGridFormatter = (ITextGridFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(ITextGridFormatter));
                // A text formatter counts as a text copy only when it holds fewer columns than the
                // grid shows. For example, 2 copied columns into 5 visible columns gives true. 5
                // copied columns into 5 visible columns gives false, and the caller goes on to the
                // object checks.
                return textGridFormatter != null && textGridFormatter.ColumnCount < visibleColumnCount;
            }
        }

        private bool IsValidObjectCopied(IWorkingContext workingContext)
        {
            using (IClipboardUtility clipboardUtil = ClipboardUtility.CreateDestinationSiteUtility(workingContext))
            {
                // Only the presence of a platform-independent formatter is tested here. What it
                // contains is checked by IsRuleCopied and IsAdditionalPropertyCopied.
                if ((IIndependentFormatter)clipboardUtil.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) != null)
                {
                    return true;
                }
                return false;
            }
        }

        private bool IsAdditionalPropertyCopied(IWorkingContext workingContext)
        {
            using (IClipboardUtility clipboardUtil = ClipboardUtility.CreateDestinationSiteUtility(workingContext))
            {
                // Passes null as the second argument and hands the formatter straight to the
                // additional-property check.
                return AdditionalPropertyClipboardUtility.DoesTheFormatterHaveCopiedAdditionalProperty((IIndependentFormatter)clipboardUtil.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)), null, workingContext);
            }
        }

        private bool IsRuleCopied(IWorkingContext workingContext)
        {
            using (IClipboardUtility clipboardUtil = ClipboardUtility.CreateDestinationSiteUtility(workingContext))
            {
                List<IBrowsable> rules = StyleguideClipboardUtility.GetRuleClipboardObjects((IIndependentFormatter)clipboardUtil.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)));

                // The rule list must be non-empty and the copied rules must still be alive in this
                // working context. A rule whose source was deleted after copying therefore leaves
                // paste disabled.
                return rules.Count > 0 && StyleguideClipboardUtility.CheckCopiedRuleIsAlive(rules, workingContext);
            }
        }

        private bool CheckIfTheTargetIsValidForRulePaste(bool isValidTarget, string browsableTypeName)
        {
            // The flag that is passed in is combined with OR, so once any target is a rule or an
            // empty row, the result stays true for the rest of the loop.
            isValidTarget |= browsableTypeName == "Styleguide.Browsable.Rule" || browsableTypeName == "Styleguide.Browsable.EmptyRow";
            return isValidTarget;
        }

        private void ValidateCommandOnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                // These checks run before the grid lookup and the clipboard queries. A null
                // working context or object list is reported here as an argument error rather than
                // failing later on a null reference.
                throw new ArgumentException("WorkingContext");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            // The first entry, when there is one, identifies the ruleset whose grid is queried.
            if (command.CommandObjects.Count > 0 && command.CommandObjects[0] == null)
            {
                throw new ArgumentException("command");
            }
        }

        /// <summary>
        /// Execution assumes OnUpdateCommandUi has already enabled the command. It does not repeat
        /// the clipboard tests and leaves the choice of format to the grid's paste handler.
        /// </summary>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null || command.CommandObjects[0] == null)
            {
                throw new ArgumentException("command");
            }

            var item = command.CommandObjects[0] as IBrowsable;
            var rulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(item);
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            IViewFrame viewFrame;
            IGrid browserGrid = BrowsableGridUtility.GetGridControl(rulesetBrowsable, sessionInformation, out viewFrame);

            // The grid's IBrowsableGridStandardPasteHandler service does the paste and supplies
            // the command result. The ruleset browsable is passed along as the paste context.
            return browserGrid.GetService<IBrowsableGridStandardPasteHandler>().DoPaste(command, rulesetBrowsable);
        }
    }
}
