/*
 * Handles "Application.Styleguide.CreateRuleset". It runs a license check, creates rulesets
 * through RulesetCreateHandler and adds them to a ruleset collection under an owner. The first
 * command object decides the path. For a virtual folder, the folder's model parent is the creation
 * target and the request names a core folder type; afterwards the owner becomes the styleguide
 * folder, and the collection comes from the browsing extension's IBrowsableCollection service. Any
 * other browsable is both target and owner, and its collection is the extension's additional
 * children for "AggregatedElements". The result is OK only if the collection reports at least one
 * added ruleset.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    internal class CreateRuleset : BaseCommandHandler
    {
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // CommandID is not null-checked; a null ID compares unequal and the command is simply
            // not handled.
            return "Application.Styleguide.CreateRuleset" == command.CommandID;
        }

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

            // Enablement depends only on the command ID. No selection or license check happens at
            // this point.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The result starts as Failed so that the early license return below needs no further
            // setup.
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Failed);
            // The license checker is loaded by name from the DLC manager and cast directly.
            // Without a valid license nothing is created.
            if (!((ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker")).HasValidLicense())
            {
                return commandResult;
            }

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            IBrowsable browsable = null;
            IBaseBrowsingExtension service = command.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            RulesetCollection rulesetCollection = null;
            IVirtualFolder virtualFolder = command.CommandObjects[0] as IVirtualFolder;
            // The same first object is viewed both as a possible folder and as a browsable. The
            // direct cast throws for an object that is neither.
            IBrowsable owner = (IBrowsable)command.CommandObjects[0];
            if (virtualFolder != null)
            {
                browsable = virtualFolder.ModelParent;
                // In the folder case the creation request carries a folder data type name under
                // "CreateCoreFolder"; in the other case that key is set to an empty string.
                dictionary.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
            }
            else
            {
                browsable = owner;
                dictionary.Add("CreateCoreFolder", string.Empty);
                // In the non-folder case the target collection is fetched before creation, as the
                // extension's "AggregatedElements" children of the selected browsable.
                rulesetCollection = (RulesetCollection)service.GetAdditionalChildren(browsable, new string[1] { "AggregatedElements" }, null, null, null);
            }

            List<IRulesetDO> rulesets = new RulesetCreateHandler().CreateRuleset(dictionary, browsable, StyleguideManager.GetSessionInstance(command.WorkingContext));
            if (virtualFolder != null)
            {
                // The owner is replaced only after creation, so rulesets are created under the
                // model parent but added with the styleguide folder as owner.
                owner = FolderParentHelper.GetStyleguideFolder(owner);
                rulesetCollection = (RulesetCollection)((IServiceProvider)service).GetService(typeof(IBrowsableCollection));
            }

            // For example, if one ruleset is added, Add returns a count of 1 and the result is OK;
            // a count of 0 gives Failed.
            bool added = rulesetCollection.Add(rulesets, owner, true).Count > 0;
            commandResult.ReturnCode = (added ? CommandReturnCodes.OK : CommandReturnCodes.Failed);
            return commandResult;
        }
    }
}
