/*
 * Pastes copied rulesets under a target parent as master copies and resolves name clashes with
 * existing rulesets. OnExecute lets RulesetUniqueNameChecker split the selection into rulesets to
 * paste and existing ones. If existing ones are found, a conflict dialog returns Replace, Copy or
 * Cancel; otherwise Copy is used without asking. Replace inserts the listed rulesets and replaces
 * each existing one with a master copy, calling RepaintGridControl with beginUpdate true before
 * and false after. Copy inserts every selected root browsable. The created rulesets go into the
 * command result, and the undo text depends on the CopySourceType argument.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Control;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Resources = Siemens.Welrator.Testsuite.Styleguide.Common.Resources;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using CopySourceType = Siemens.Welrator.Testsuite.Common.Resources.Constants.CopySourceType; 
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Command handler for PasteWithOptions Command
    /// </summary>
    internal class PasteWithOptions : BaseCommandHandler
    {
        /// <summary><see cref="BaseCommandHandler.OnIsResponsible"/></summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            return "Testsuite.PasteWithOptions" == command.CommandID;
        }

        /// <summary><see cref="BaseCommandHandler.OnUpdateCommandUi"/></summary>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments");
            }

            // In the device details view the method returns true without assigning Enabled; ViewId
            // is read only when that key is present.
            if ((command.Arguments.AllKeys.Contains("ViewId")) && (command.Arguments["ViewId"].ToString() == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default"))
            {
                return true;
            }

            // Every other view enables the command; responsibility is not rechecked here.
            return updateUi.Enabled = true;
        }

        /// <summary><see cref="BaseCommandHandler.OnExecute"/></summary>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            // Every command object is cast to IBrowsable. The Parent argument is the paste target
            // and supplies the working context used for the session. The conflict dialog uses the
            // command's own working context instead.
            var rootBrowsableList = command.CommandObjects.Cast<IBrowsable>().ToList();
            var objectTarget = command.Arguments["Parent"] as IBrowsable;
            var copiedRulesets = new List<IRulesetDO>();
            var workingContext = objectTarget.GetService<IWorkingContextProvider>().WorkingContext;
            var factoryInstance = StyleguideManager.GetSessionInstance(workingContext);

            IList<IBrowsable> existingRulesets = null;
            IList<IBrowsable> copiedRulesetsToPaste = null;

            var rulesetUniqueNameChecker = new RulesetUniqueNameChecker();
            // Both lists are out parameters. The Replace branch inserts copiedRulesetsToPaste and
            // overwrites existingRulesets, while the Copy branch ignores both lists.
            rulesetUniqueNameChecker.FindBrowsablesWithUniqueName(rootBrowsableList, objectTarget, factoryInstance, out copiedRulesetsToPaste, out existingRulesets);

            // With no existing rulesets, Copy is chosen without a dialog. Cancel matches neither
            // branch below, so nothing is pasted and OK is returned with an empty list.
            var tempConflictResolveMode = existingRulesets.Count > 0 ? ShowPasteConflictDialog(command.WorkingContext): PasteConflictResolution.Copy;
            var rulesetCopyPasteHandler = new RulesetCopyPasteHandler();
            if (tempConflictResolveMode == PasteConflictResolution.Replace)
            {
                // The as-cast yields null if the collection service is of another type, and
                // HandleOpenedEditor then returns at once.
                var pnvRulesetCollection = workingContext.DlcManager.Load("RulesetBrowsingExtension")
                    .GetService<IBaseBrowsingExtension>()
                    .GetService(typeof(IBrowsableCollection)) as RulesetCollection;

                // Grids of open editors for the rulesets about to be replaced get beginUpdate true
                // before any change. The matching call with false follows after the replacements.
                HandleOpenedEditor(existingRulesets, pnvRulesetCollection, factoryInstance, true);

                foreach (var rootBrowsable in copiedRulesetsToPaste)
                {
                    copiedRulesets.AddRange(rulesetCopyPasteHandler.InsertRulesetMasterCopy(rootBrowsable, objectTarget, factoryInstance));
                }

                foreach (var existingRuleset in existingRulesets)
                {
                    rulesetCopyPasteHandler.ReplaceRulesetWithMasterCopy(existingRuleset, objectTarget, factoryInstance);
                }

                HandleOpenedEditor(existingRulesets, pnvRulesetCollection, factoryInstance, false);
            }
            else if (tempConflictResolveMode == PasteConflictResolution.Copy)
            {
                // Copy uses the full rootBrowsableList, clashing names included, so each is
                // inserted as a new master copy.
                foreach (var rootBrowsable in rootBrowsableList)
                {
                    copiedRulesets.AddRange(rulesetCopyPasteHandler.InsertRulesetMasterCopy(rootBrowsable, objectTarget, factoryInstance));
                }
            }
            return new CommandResult(CommandReturnCodes.OK, copiedRulesets);
        }

        /// <summary>
        /// For each browsable, reads its core Name attribute, looks up the ruleset in the
        /// collection whose IRulesetDO name matches, and passes beginUpdate to RepaintGridControl
        /// for that ruleset's grid.
        /// </summary>
        private void HandleOpenedEditor(IList<IBrowsable> copiedRulesets, RulesetCollection pnvRulesetCollection, SessionInformation factoryInstance, bool beginUpdate)
        {
            if (pnvRulesetCollection == null)
            {
                return;
            }

            foreach (var copiedRulesetBrowsable in copiedRulesets)
            {
                // The null-conditional chain gives a null name when the browsable has no property
                // container or no Name attribute.
                var copiedRulesetName =
                    copiedRulesetBrowsable.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?
                        .PropertyValue.ToString();

                var findBrowsable = pnvRulesetCollection.FoundOrNull<IBrowsable>(p => ((IRulesetDO)p.GetService<IRulesetDO>()).Name == copiedRulesetName);

                // Browsables with no matching ruleset in the collection are skipped.
                if (findBrowsable != null)
                {
                    new BrowsableGridUtility().RepaintGridControl(findBrowsable, factoryInstance, beginUpdate);
                }
            }
        }

        /// <summary><see cref="BaseCommandHandler.OnGetUndoBehavior"/> </summary>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.Log;
        }

        /// <summary><see cref="BaseCommandHandler.OnGetDescription"/></summary>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (command.Arguments.Count < 0)
                throw new ArgumentException("Invalid command arguments.");

            // MultipleRuleset selects the multiple-master-copy undo text; any other CopySourceType
            // selects the single-ruleset text. Both strings are resolved by the resource type's
            // module name and full name.
            var multiLanguageString = (CopySourceType)command.Arguments["CopySourceType"] == CopySourceType.MultipleRuleset ? new MultiLanguageString("Undo_MultipleMasterCopy", typeof(Resources).Assembly.ManifestModule.Name, typeof(Resources).FullName) : new MultiLanguageString("Undo_CopyRuleset", typeof(Resources).Assembly.ManifestModule.Name, typeof(Resources).FullName);
            simpleDescription = detailedDescription = tooltipText = multiLanguageString;
        }


        private PasteConflictResolution ShowPasteConflictDialog(IWorkingContext workingContext)
        {
            var dialogService = (IFeedbackService)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            var dataContainer = new DataContainer();
            // Replace is preselected in the dialog's data container, so it is returned if the user
            // confirms without changing the choice.
            dataContainer.ConflictResolution = PasteConflictResolution.Replace;

            // Cancel is the default and stays the result when the dialog answers Cancel.
            var returntype = PasteConflictResolution.Cancel;
            IMessageCellUI pasteConflictUIl = new MessageCellUIDlc(dataContainer, "PasteFlatConflict.UserControl");
            var oldtitle = dialogService.DefaultContext.TitleMultiLanguageString;
            try
            {
                dialogService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString(PasteFlatConflictRes.HeadingPaste);
                // For any answer other than Cancel, the resolution comes from the user control's
                // data container, not from the button pressed.
                var result = dialogService.DefaultContext.Log("FeedbackStyleguide", "PasteConflictDialog", DisplayStrategy.YesNoCancel,
                    new MessageCellParameters(null, null, false, pasteConflictUIl));
                    if(result.ConfirmationResult!= FeedbackService.ConfirmationResult.Cancel)
                    {
                        var dialogDataContainer = (DataContainer)pasteConflictUIl.DataContainer;
                        returntype = dialogDataContainer.ConflictResolution;
                    }
            }
            finally
            {
                // The finally block restores the previous title even if showing the dialog throws.
                dialogService.DefaultContext.TitleMultiLanguageString = oldtitle;
            }

            return returntype;
        }
    }
}
