/*
 * Claims a fixed set of application and library commands (print, print preview, going online or
 * offline, search-scope validation, and text import and export) and keeps them unavailable while
 * this handler is active. OnUpdateCommandUi sets Enabled to false for those commands, and
 * OnExecute returns Error for any command that reaches it.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
   [AddinHandler(AddinType = AddinTypes.Handler, AuthorizationId = Features.Styleguide)]
   internal class DisableContextMenu : BaseCommandHandler
   {
      protected override bool OnIsResponsible(ICommand command)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }

         // Exact, case-sensitive string comparisons; a null CommandID matches none of them, so the
         // result is false.
         return ("Application.Print" == command.CommandID
                          || "Application.PrintPreviewSem" == command.CommandID
                          || "Application.GoOnline" == command.CommandID
                          || "Application.GoOffline" == command.CommandID
                          || "Application.SearchReplace.OpenEditorWithSearchScopeValidation" == command.CommandID
                          || "Library.ImportTexts" == command.CommandID
                          || "Library.ExportTexts" == command.CommandID);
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

         // Enabled is only ever lowered, never raised; other commands leave updateUi unchanged but
         // still get true.
         if (OnIsResponsible(command))
         {
            updateUi.Enabled = false;
         }
         return true;
      }
      protected override CommandResult OnExecute(ICommand command)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         // Nothing is executed; every call ends with Error.
         return new CommandResult(CommandReturnCodes.Error);
      }
   }
}
