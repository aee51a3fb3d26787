/*
 * Handles the shared delete command for selected rulesets. Every command object goes to the
 * ruleset delete handler together with the first object's parent and the session. Only if that
 * call succeeds are the same objects removed from the ruleset collection loaded through the
 * RulesetBrowsingExtension DLC. A refused handler call or an empty selection gives Cancel;
 * otherwise the collection's Delete decides between Ok and Error.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
   [AddinHandler(AddinType = AddinTypes.Handler, AuthorizationId = Features.Styleguide)]
   internal class DeleteRuleset : BaseCommandHandler
   {
      protected override CommandResult OnExecute(ICommand command)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         if (command.CommandObjects == null)
         {
            throw new ArgumentException("CommandObjects");
         }

         List<IBrowsable> browsables = new List<IBrowsable>();
         // Copies the non-generic CommandObjects into a list; the foreach casts each element to
         // IBrowsable, so an element of another type throws InvalidCastException.
         foreach (IBrowsable browsable in command.CommandObjects)
         {
            browsables.Add(browsable);
         }

         // The empty-row browsable comes from the first object's parent, and all objects are taken
         // to share it. No command objects cancels the command here.
         if (browsables.Count == 0)
         {
            return new CommandResult(CommandReturnCodes.Cancel);
         }
         IBrowsable emptyRow = browsables[0].GetService<ParentBrowsable>().Parent;
         if (!new RulesetDeleteHandler().DeleteRuleset(browsables, emptyRow, 
                                                       StyleguideManager.GetSessionInstance(command.WorkingContext)))
         {
            return new CommandResult(CommandReturnCodes.Cancel);
         }

         // The collection comes from the working context's DLC manager, not from the objects
         // themselves, and the cast throws unless it is a RulesetCollection.
         RulesetCollection rulesetCollection = (RulesetCollection)command.WorkingContext.DlcManager.Load("RulesetBrowsingExtension")
                                                      .GetService<IBrowsableCollection>();

         return new CommandResult(rulesetCollection.Delete(browsables)
                                     ? CommandReturnCodes.Ok
                                     : CommandReturnCodes.Error);
      }

      protected override bool OnIsResponsible(ICommand command)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         // A null or blank CommandID simply gives false here instead of an exception.
         return "Common.Delete" == command.CommandID;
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

         // The enabled state follows responsibility alone, with no selection checks, and true is
         // returned in every case.
         updateUi.Enabled = OnIsResponsible(command);

         return true;
      }
   }
}
