/*
 * Posts scan-completion messages, or a clearing message, to the status bar of the feedback
 * service's default context. Each public method hands a message ID and its arguments to Display,
 * which appends the current time and queues the logging onto the UI thread without waiting.
 */
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
   public class ScanCompletionFeedback
   {
      private readonly ApplicationWorkingContext AppContext;
      private readonly ISynchronizeInvoke UiThread;

      public ScanCompletionFeedback(ApplicationWorkingContext appContext, ISynchronizeInvoke uiThread)
      {
         this.RegisterSingleton<ScanCompletionFeedback>();
         this.AppContext = appContext;
         this.UiThread = uiThread;
      }

      /// <summary>
      /// Resolved on every access rather than cached, so the lookup happens when the queued action
      /// runs.
      /// </summary>
      private IFeedbackService Feedback => this.AppContext.Context.GetDlc<IFeedbackService>();

      public void DisplayTimedScanCompletion(int duration, string timeUnits)
      {
         this.Display("ScansTimeComplete", duration.ToString(), timeUnits);
      }

      public void DisplayCountedScanCompletion(int scanCount)
      {
         this.Display("ScansNumberComplete", scanCount.ToString());
      }

      public void ClearMessageText()
      {
         this.Display("EmptyString");
      }

      private void Display(string messageId, params object[] parameters)
      {
         // Copying the params into a list lets the time be appended; ClearMessageText passes none,
         // so its list holds only the time.
         List<object> objectList = new List<object>(parameters);
         // Always the last argument, e.g. 14:05 after "5" and the units.
         string str = DateTime.Now.ToString("HH:mm");
         objectList.Add(str);
         Action action = () =>
         {
            Siemens.Automation.CommonServices.IFeedbackContext defaultContext = this.Feedback.DefaultContext;
            string messageGroup = "Siemens.Welrator.PlcSim.Application.Feedback.Main";
            string messageID = messageId;
            Siemens.Automation.CommonServices.MessageCellParameters messageParams = new Siemens.Automation.CommonServices.MessageCellParameters(null, objectList.ToArray());
            defaultContext.Log(messageGroup, messageID, Siemens.Automation.CommonServices.DisplayStrategy.DisplayOnStatusBar, messageParams);
         };
         try
         {
            // Any exception from queuing is swallowed, so a failed post leaves the status bar
            // unchanged.
            this.UiThread.BeginInvoke(action, null);
         }
         catch (Exception)
         {
         }
      }
   }
}
