/*
 * Shows a modal window holding a time input control and reports which button closed it, exposing
 * the entered delay time and sign. Show builds a new window and control on every call, wires the
 * OK and reject handlers, and waits in ShowDialog over the main window. The handlers record the
 * result, copy the values on OK and close the window, and then Show returns the recorded result.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.Basics.LogAndTrace;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.Sequence.Controls;

namespace Siemens.Welrator.PlcSim.Sequence.Dialog
{
   class DelayTimeDialog
   {  

      #region constants

      private const int DialogWidth = 300;
      private const int DialogHeight = 150;
      #endregion

      #region propertys

      private TimeInputControl TimeInput { get; set; }
      private DialogWindow DialogWindow { get; set; }
      /// <summary>
      /// Stays at its default, DialogResult.None, if the window closes without either button
      /// handler running. It also keeps its last value across calls to Show.
      /// </summary>
      private DialogResult DialogResult { get; set; }

      #endregion

      /// <summary>
      /// Set only on OK, so after a cancel it still holds null or the value from an earlier OK.
      /// </summary>
      public string DelayTime { get; private set; }
      public string Sign { get; private set; }

      
      public DialogResult Show()
      {
         DialogWindow = new DialogWindow
         {
            Text = Resource.DelayTimeDialogHeaderText
         };
         TimeInput = new TimeInputControl();

         DialogWindow.Height = DialogHeight;
         DialogWindow.Width = DialogWidth;
         DialogWindow.SizeGripStyle = SizeGripStyle.Hide;

         DialogWindow.Controls.Add(TimeInput);

         DialogWindow.ShowAcknowledgeArea = true;
         DialogWindow.ShowCloseButton = true;

         DialogWindow.OkButton.Click += OkButton_Click;
         DialogWindow.RejectButton.Click += RejectButton_Click;

         DialogWindow.StartPosition = FormStartPosition.CenterParent;

         DialogWindow.ShowDialog(Gui.PEMainWindow());

         return DialogResult;
      }

      private void RejectButton_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.Cancel;
         DialogWindow.Close();
      }

      private void OkButton_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
         if (TimeInput != null)
         {
            DelayTime = TimeInput.GetTime();
            Sign = TimeInput.GetSign();
         }
         DialogWindow.Close();
      }
   }
}
