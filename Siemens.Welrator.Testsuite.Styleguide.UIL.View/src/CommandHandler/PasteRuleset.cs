/*
 * Enables and runs paste of whole rulesets from the platform-independent clipboard format. Each
 * method opens and disposes its own destination clipboard utility. OnUpdateCommandUi collects the
 * ruleset clipboard objects and stores the detected copy source type in an instance field.
 * OnGetDescription later reads that field to choose the undo text, so the description depends on
 * an earlier UI update having set it. OnExecute passes the clipboard formatters and the target
 * ruleset to the styleguide ruleset paste and reports Processed only on success.
 */
using System;
using System.Linq;
using Siemens.Automation.AddIn;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport;
using ClipboardUtility = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility;
using StyleguideClipboardUtility = Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport.ClipboardUtility;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Styleguide ruleset paste handler
    /// </summary>
    class PasteRuleset : BaseCommandHandler
    {
        /// <summary>
        /// Used to determine the Source type of the copied objects
        /// </summary>
        private CopySourceType m_SourceType;

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Matches the same generic paste command ID as the grid paste handler.
            return "Common.Paste" == command.CommandID;
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (updateUi == null)
                throw new ArgumentNullException("updateUi");

            if (command.Arguments == null)
                throw new ArgumentException("Arguments");

            //don't update UI for Detailsview because there is no Behavior and the Paste is done in the Paste Command
            if (command.Arguments.AllKeys.Contains("ViewId") && command.Arguments["ViewId"].ToString() == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default")
            {
                // For the device details view, the method returns false and leaves Enabled
                // untouched, so this handler does not decide paste there.
                return false;
            }

            // The command starts disabled, so every early exit below leaves it off.
            updateUi.Enabled = false;
            using (IClipboardUtility clipboardUtil = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                if ((IIndependentFormatter)clipboardUtil.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter)) == null)
                {
                    // With no platform-independent formatter, the method returns false with paste
                    // disabled.
                    return false;
                }
                // clear previous source type value
                m_SourceType = CopySourceType.NotIdentified;
                // Passes the field by reference, so the clipboard utility can record where the
                // rulesets were copied from. A non-empty result enables paste.
                if (StyleguideClipboardUtility.GetRulesetClipboardObjects(clipboardUtil.FormatterCache, ref m_SourceType, command.WorkingContext).Count > 0)
                {
                    updateUi.Enabled = true;
                }
            }
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            var rulesetBrowsable = command.CommandObjects[0] as IBrowsable;
            using (IClipboardUtility clipboardUtil = ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // A true result from RulesetPaste maps to Processed. Any other result maps to
                // NotHandled.
                return new CommandResult(StyleguideClipboardUtility.RulesetPaste(clipboardUtil.FormatterCache, rulesetBrowsable, command.WorkingContext) == true ? CommandReturnCodes.Processed : CommandReturnCodes.NotHandled);
            }
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // AutoBegin wraps the paste in an undo transaction.
            return TargetUndoBehavior.AutoBegin;
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Uses the source type recorded by the last OnUpdateCommandUi. MultipleMaster selects
            // the multiple-master undo text, and every other value, including NotIdentified,
            // selects the ruleset copy text.
            var str = m_SourceType == CopySourceType.MultipleMaster ? new MultiLanguageString("Undo_MultipleMasterCopy",
                                                                    typeof(Resources).Assembly.ManifestModule.Name, typeof(Resources).FullName, new object[] { }) : new MultiLanguageString("Undo_CopyRuleset",
                                                                    typeof(Resources).Assembly.ManifestModule.Name, typeof(Resources).FullName, new object[] { });

            // The same string is used for all three descriptions.
            simpleDescription = detailedDescription = tooltipText = str;
        }
    }
}
