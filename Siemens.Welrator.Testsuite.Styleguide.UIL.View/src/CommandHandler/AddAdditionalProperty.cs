/*
 * Handles the "Testsuite.Ruleset.AddAdditionalProperty" command, which gives a selected rule its
 * additional property. OnUpdateCommandUi enables the command only when exactly one object is
 * selected, that object is a rule browsable, and the rule has no additional property yet.
 * OnExecute gets the session from the browsable's own working context. It then finds the owning
 * ruleset and that ruleset's grid view frame, creates the property domain object and adds it to
 * the rule's AdditionalPropertyCollection. The view frame is stored in a field so that the
 * NullReferenceException handler can select the grid's bottom row before it reports failure.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    internal class AddAdditionalProperty : BaseCommandHandler
    {
        /// <summary>
        /// Written by GetGridControl through the out argument in OnExecute and read in the catch
        /// block. The field keeps its value between executions, so it holds whatever the most
        /// recent assignment left in it.
        /// </summary>
        private IViewFrame viewframe;

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            // An exact, case-sensitive comparison. Any other command ID, including one that
            // differs only in casing, is not handled.
            return command.CommandID == "Testsuite.Ruleset.AddAdditionalProperty";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // A multi-selection returns false and leaves updateUi untouched. The disabled cases
            // below instead set Enabled to false and return true.
            if (command.CommandObjects.Count > 1)
            {
                return false;
            }

            // An empty selection has no rule to add a property to, so the command is disabled.
            if (command.CommandObjects.Count == 0)
            {
                updateUi.Enabled = false;
                return true;
            }

            // The `as` cast yields null for an object that is not an IBrowsable, and that null is
            // turned into an ArgumentException.
            IBrowsable browsable = command.CommandObjects[0] as IBrowsable;
            if (browsable == null)
            {
                throw new ArgumentException("browsable");
            }

            // Only rule browsables qualify. Rulesets, rule properties and any other browsable type
            // leave the command disabled.
            if (browsable.GetBrowsableType().TypeName != "Styleguide.Browsable.Rule")
            {
                updateUi.Enabled = false;
                return true;
            }

            // A rule may carry at most one additional property. With a Count of 0 the check
            // continues; with 1 or more the command is disabled.
            if (browsable.GetService<AdditionalPropertyCollection>().Count >= 1)
            {
                updateUi.Enabled = false;
                return true;
            }

            // The assignment expression yields the value it assigns, so Enabled and the return
            // value are both the result of the command-ID check.
            return updateUi.Enabled = OnIsResponsible(command);
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            try
            {
                // Uses the first selected object, which matches the single selection that
                // OnUpdateCommandUi requires.
                IBrowsable browsable = command.CommandObjects[0].As<IBrowsable>();
                // The session is resolved from the browsable's working-context provider.
                // command.WorkingContext is only null-checked above and is not used here.
                SessionInformation information = StyleguideManager.GetSessionInstance(browsable.GetService<IWorkingContextProvider>().WorkingContext);
                IBrowsable rulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(browsable);
                // Without an owning ruleset there is no grid to work in, so the command fails
                // before anything is created.
                if (rulesetBrowsable == null)
                {
                    return new CommandResult(CommandReturnCodes.Failed);
                }
                // Passing the field as the out argument writes the frame straight into viewframe,
                // which the catch block then reads.
                BrowsableGridUtility.GetGridControl(rulesetBrowsable, information, out viewframe);
                if (viewframe == null)
                {
                    return new CommandResult(CommandReturnCodes.Failed);
                }
                // The property domain object is created first and then added to the rule's
                // collection, with the rule itself given as the owner.
                IAdditionalPropertyDO additionalPropertyDO = new AdditionalPropertyCreateHandler().CreateAdditionalPropertyBrowsable(browsable, information);
                browsable.GetService<AdditionalPropertyCollection>().Add(additionalPropertyDO, browsable);
            }
            catch (NullReferenceException)
            {
                ((IGridViewOperation)viewframe?.View)?.CreateSelection(AreaDescription.AllColumns, new object[] { AreaDescription.BottomRow }, true);
                // Any NullReferenceException from the steps above ends here. The null-conditional
                // operators keep the selection call from throwing again when viewframe or its View
                // is null, and the command then reports Failed.
                return new CommandResult(CommandReturnCodes.Failed);
            }

            // Reached only when no early return and no caught exception occurred.
            return new CommandResult(CommandReturnCodes.OK);
        }
    }
}
