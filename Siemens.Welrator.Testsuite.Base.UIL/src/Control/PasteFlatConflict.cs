using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Base.UIL.Control
{
   public partial class PasteFlatConflict : Automation.UI.Controls.UserControl, IMessageCellUIControl
   {
      #region Construction and destruction

      /// <summary>
      /// Constructor
      /// </summary>
      public PasteFlatConflict()
      {
         InitializeComponent();
         InitializeControls();
      }

      #endregion

      #region Private Methodes

      /// <summary>
      /// Initialize all strings.
      /// </summary>
      private void InitializeControls()
      {
         m_ObjectExistsLabel.Text = string.Format(PasteFlatConflictRes.HeadingLabelObjectExists);
         m_QuestionLabel.Text = PasteFlatConflictRes.HeadingLabelQuestion;
         m_ReplaceRadioButton.Text = string.Format(PasteFlatConflictRes.HeadingRadioReplace);
         m_NewNameRadioButton.Text = string.Format(PasteFlatConflictRes.HeadingRadioNewName);

         m_ObjectExistsLabel.BackColor = m_ObjectExistsLabel.Parent.BackColor;
         m_QuestionLabel.BackColor = m_QuestionLabel.Parent.BackColor;

         m_QuestionLabel.Parent.BackColorChanged += m_QuestionLabel_Parent__BackgroundChanged;
         m_ObjectExistsLabel.Parent.BackColorChanged += m_ObjectExistsLabel_Parent_BackgroundChanged;
         ResumeLayout(false);
      }

      /// <summary>
      /// EventHandling  for ReplaceRadioButton
      /// </summary>
      private void m_ReplaceRadioButton_CheckedChanged(object sender, EventArgs e)
      {
         if (m_ReplaceRadioButton.Checked)
         {
            DataContainer.ConflictResolution = Constants.PasteConflictResolution.Replace;
         }
      }

      /// <summary>
      /// EventHandling  for NewNameRadioButton
      /// </summary>
      private void m_NewNameRadioButton_CheckedChanged(object sender, EventArgs e)
      {
         if (m_NewNameRadioButton.Checked)
         {
            DataContainer.ConflictResolution = Constants.PasteConflictResolution.Rename;
         }
      }

      /// <summary>
      /// This event is thrown when the parent (containing the tasksource) is changing the background color
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_ObjectExistsLabel_Parent_BackgroundChanged(object sender, EventArgs e)
      {
         m_ObjectExistsLabel.BackColor = m_ObjectExistsLabel.Parent.BackColor;
      }

      /// <summary>
      /// This event is thrown when the parent (containing the tasksource) is changing the background color
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_QuestionLabel_Parent__BackgroundChanged(object sender, EventArgs e)
      {
         m_QuestionLabel.BackColor = m_QuestionLabel.Parent.BackColor;
      }

      #endregion

      #region IMessageCellUIControl Members

      /// <summary>
      /// IDlc.Attach implementation
      /// </summary>
      /// <param name="workingContext"></param>
      /// <returns></returns>
      public bool Attach(IWorkingContext workingContext)
      {
         return true;
      }

      /// <summary>
      /// IDlc.PostAttach implementation.
      /// </summary>
      public void PostAttach()
      {
      }

      /// <summary>
      /// IDlc.PreDetach implementations.
      /// </summary>
      public void PreDetach()
      {
         if (m_QuestionLabel?.Parent != null)
         {
            m_QuestionLabel.Parent.BackColorChanged -= m_QuestionLabel_Parent__BackgroundChanged;
            m_ObjectExistsLabel.Parent.BackColorChanged -= m_ObjectExistsLabel_Parent_BackgroundChanged;
         }
      }

      /// <summary>
      /// IDlc.Detach implementations.
      /// </summary>
      public void Detach()
      {
      }

      /// <summary>
      /// IDlc.Clone implementations.
      /// </summary>
      /// <param name="workingContext"></param>
      /// <returns></returns>
      public IDlc Clone(IWorkingContext workingContext)
      {
         return this;
      }

      /// <summary>
      /// SetData implementation
      /// </summary>
      /// <param name="data">Containig the DataContainer with significant Data</param>
      public void SetData(object data)
      {
         DataContainer  = (DataContainer)data;
         if (DataContainer.ConflictResolution == Constants.PasteConflictResolution.Rename)
         {
            m_NewNameRadioButton.Checked = true;
         }
         else
         {
            m_ReplaceRadioButton.Checked = true;
         }
      }

      /// <summary>
      /// IMessageCellUIControl.Control implementations.
      /// </summary>
      public System.Windows.Forms.Control Control
      {
         get
         {
            return this;
         }
      }

      /// <summary>
      /// Cleaning up any ressources being used.
      /// </summary>
      /// <param name="disposing"></param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// IDatachange implementation
      /// </summary>
      public PreDetachResults CanUnload { get; }

      /// <summary>
      /// IDlc implementation
      /// </summary>
      public string ClassName
      {
         get
         {
            return GetType().FullName;
         }
      }

      /// <summary>
      /// IDlc implementation
      /// </summary>
      public IWorkingContext WorkingContext { get; }

      #endregion
   }

   // class for transport data between PasteFlatConflict and validater.
   public class DataContainer
   {
      public Constants.PasteConflictResolution ConflictResolution { get; set; }
   }

   // Strongly typed resource class, for looking up localized strings, etc.
   [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"),
    DebuggerNonUserCode,
    CompilerGenerated]
   public class PasteFlatConflictRes
   {
      private static ResourceManager resourceMan;

      private static CultureInfo resourceCulture;

      internal PasteFlatConflictRes()
      {
      }
      [EditorBrowsable(EditorBrowsableState.Advanced)]
      public static ResourceManager ResourceManager
      {
         get
         {
            if (resourceMan == null)
            {
               resourceMan = new ResourceManager("Siemens.Welrator.Testsuite.Base.UIL.Control.PasteFlatConflictRes", typeof(PasteFlatConflictRes).Assembly);
            }
            return resourceMan;
         }
      }
      [EditorBrowsable(EditorBrowsableState.Advanced)]
      public static CultureInfo Culture
      {
         get
         {
            return resourceCulture;
         }
         set
         {
            resourceCulture = value;
         }
      }

      public static string HeadingLabelObjectExists
      {
         get
         {
            return ResourceManager.GetString("HeadingLabelObjectExists", resourceCulture);
         }
      }
      public static string HeadingLabelQuestion
      {
         get
         {
            return ResourceManager.GetString("HeadingLabelQuestion", resourceCulture);
         }
      }
      public static string HeadingPaste
      {
         get
         {
            return ResourceManager.GetString("HeadingPaste", resourceCulture);
         }
      }
      public static string HeadingPasteConflict
      {
         get
         {
            return ResourceManager.GetString("HeadingPasteConflict", resourceCulture);
         }
      }
      public static string HeadingRadioNewName
      {
         get
         {
            return ResourceManager.GetString("HeadingRadioNewName", resourceCulture);
         }
      }
      public static string HeadingRadioReplace
      {
         get
         {
            return ResourceManager.GetString("HeadingRadioReplace", resourceCulture);
         }
      }
   }
}
