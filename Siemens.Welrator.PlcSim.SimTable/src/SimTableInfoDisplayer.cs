/*
 * Shows simulation table import and export results as message boxes through the default feedback
 * context, mapping each message code to a feedback service name and a text key.
 */
namespace Siemens.Welrator.PlcSim.SimTable
{
   using System.Collections.Generic;
   using Automation.Basics;
   using Siemens.Automation.CommonServices;

   public class SimTableInfoDisplayer
   {
      private readonly IFeedbackContext FeedbackContext;

      private const string ServiceFeedback = "SimTableFeedback";

      /// <summary>
      /// Each value is a pair, with the service name at index 0 and the text key at index 1; codes
      /// missing from the map are ignored by DisplayInfoMessage.
      /// </summary>
      private readonly Dictionary<SimMessageCodes, string[]> Feedback = new Dictionary<SimMessageCodes, string[]>
      {
         { SimMessageCodes.ExportExcelFailed, new[] { ServiceFeedback, "SimTableExportExcelFailed" } },
         { SimMessageCodes.ExportExcelSucceed, new[] { ServiceFeedback, "SimTableExportExcelSucceed" } },
         { SimMessageCodes.ImportExcelFailed, new[] { ServiceFeedback, "SimTableImportExcelFailed" } },
         { SimMessageCodes.ImportExcelSucceed, new[] { ServiceFeedback, "SimTableImportExcelSucceed" } },
         { SimMessageCodes.ImportExcelFailedOfWrongRowCount, new[] { ServiceFeedback, "SimTableImportExcelFailedOfWrongRowCount" } },
         { SimMessageCodes.WrongFormat, new[] { ServiceFeedback, "SimTableWrongFormat" } },
         { SimMessageCodes.ImportExcelWithErrors, new[] { ServiceFeedback, "ImportExcelWithErrors" } },
      };

      internal SimTableInfoDisplayer(IFeedbackService feedbackService)
      {
         FeedbackContext = feedbackService.DefaultContext;
      }

      internal void DisplayInfoMessage(SimMessageCodes code)
      {
         if (!Feedback.TryGetValue(code, out string[] values))
         {
            return;
         }

         var service = values[0];
         var text = values[1];
         // The context's title is saved, blanked while the message box is logged and then put
         // back, so later messages from the same context keep their title.
         var title = FeedbackContext.TitleMultiLanguageString;

         FeedbackContext.TitleMultiLanguageString = "";
         FeedbackContext.Log(service, text, DisplayStrategy.MessageBox, null);

         FeedbackContext.TitleMultiLanguageString = title;
      }
   }
}
