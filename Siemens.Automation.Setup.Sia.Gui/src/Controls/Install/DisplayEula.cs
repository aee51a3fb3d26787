/*
 * Shows the license texts a setup step requires and records whether the user has accepted them.
 * The constructor takes the name-to-EulaItem dictionary and merges every item's accept mode into
 * one collective value. Selecting a row, by selection change, click, Space or Return, loads that
 * item's text into the read-only rich text box or hands the file to ReadmeManager, and picks which
 * acceptance checkboxes appear. Toggling a checkbox writes Accept or Deny into the affected items,
 * redraws the list icons and raises AllEulasAccepted or EulaDenied to the host. AlignControls
 * re-flows the layout around whichever checkboxes are visible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Siemens.Automation.Setup.Core;
using static Siemens.Automation.Setup.Sia.Engine.Installer;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
  public partial class DisplayEula : BaseInstallCtrl
  {
    /// <summary>
    /// Shared with the caller, so Accept and Deny calls here change the caller's items too; may be
    /// null, which only the constructor and ShowInitialEulaText check.
    /// </summary>
    private Dictionary<string, EulaItem> m_dctEulaList;
    /// <summary>
    /// Created on first use by DisplayEulaFile and reused for later files.
    /// </summary>
    private ReadmeManager m_ReadmeManager;
    /// <summary>
    /// Starts from NoAcceptReq and collects the accept modes of all items; IsSet queries on it
    /// decide whether the other checkbox must appear next to the one the selected item needs.
    /// </summary>
    private AttributesManager<EulaAcceptMode> m_CollectiveAcceptMode = new AttributesManager<EulaAcceptMode>(EulaAcceptMode.NoAcceptReq);

    public DisplayEula(Dictionary<string, EulaItem> dctEulaList)
    {
      // Both checkboxes start hidden and unchecked until a selected item asks for them.
      InitializeComponent();
      m_rtbEulaText.DetectUrls = false;
      m_cbAccepted.Visible = false;
      m_cbAccepted.Checked = false;
      m_cbSecurityAccepted.Visible = false;
      m_cbSecurityAccepted.Checked = false;

      m_dctEulaList = dctEulaList;

      if (m_dctEulaList != null)
      {
        foreach (EulaItem oItem in m_dctEulaList.Values)
        {
          m_CollectiveAcceptMode.Set(oItem.GetAcceptMode());
        }
      }

      // Hooked after the initial Checked = false, so that setting does not reach
      // CheckBox_CheckedChanged.
      m_cbAccepted.CheckedChanged += new System.EventHandler(CheckBox_CheckedChanged);
      m_cbSecurityAccepted.CheckedChanged += new System.EventHandler(CheckBox_CheckedChanged);
    }

    public override void ApplyResources(Environ.Ressources oResources)
    {
      FontInformation = oResources.GetFontInformation();

      m_lvEulaList.Font = FontInformation.ContentFont;
      m_lbEulaList.Font = FontInformation.ContentFont;
      m_lbEulaText.Font = FontInformation.ContentFont;

      // Applying the font through a full selection also re-fonts text runs already loaded from an
      // RTF file, which setting Font alone would leave in their own fonts.
      m_rtbEulaText.SelectionStart = 0;
      m_rtbEulaText.SelectionLength = m_rtbEulaText.Text.Length;
      m_rtbEulaText.SelectionFont = FontInformation.ContentFont;
      m_rtbEulaText.Font = FontInformation.ContentFont;
      m_rtbEulaText.SelectionLength = 0;

      m_cbAccepted.Font = FontInformation.ContentFont;
      m_cbSecurityAccepted.Font = FontInformation.ContentFont;

      // Captions are read again only when the language differs from m_nCurrentLanguage; fonts are
      // applied on every call.
      if (m_nCurrentLanguage != oResources.GetActualLanguageID())
      {
        CaptionText = oResources.GetRessource(Ressources.RessourceID.License_InfoText2);

        m_lbEulaList.Text = oResources.GetRessource(Ressources.RessourceID.License_LicensesTitle);

        m_cbAccepted.Text = oResources.GetRessource(Ressources.RessourceID.License_CheckBox);
        m_cbSecurityAccepted.Text = oResources.GetRessource(Ressources.RessourceID.License_SecurityCheckBox);

        base.ApplyResources(oResources);
      }
    }

    public override FormTypes GetFormName()
    {
      return FormTypes.DisplayEula;
    }

    /// <summary>
    /// returns true if nothing has to be accepted or if all changes were accepted
    /// </summary>
    /// <returns></returns>
    public bool CheckForAllEulasAccepted()
    {
      // Items in NoAcceptReq mode are skipped, so an empty dictionary or one with only such items
      // yields true.
      foreach (EulaItem oItem in m_dctEulaList.Values)
      {
        if (oItem.GetAcceptMode() != EulaAcceptMode.NoAcceptReq)
        {
          if (!oItem.Accepted())
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Rebuilds every row so the icons match the current Accepted state; resetEulaSelection false
    /// keeps the user's place, since no row is then selected by this method.
    /// </summary>
    public void RefreshListView(bool resetEulaSelection)
    {
      int firstNotAccepted = -1;
      int firstEulaIndex = -1;

      // clear list view
      m_lvEulaList.Items.Clear();

      foreach (EulaItem oItem in m_dctEulaList.Values)
      {
        // Items that need no acceptance show the same icon as accepted ones.
        LicenseImageIndex imageIndex = LicenseImageIndex.Accepted;

        if (oItem.GetAcceptMode() != EulaAcceptMode.NoAcceptReq)
        {
          if (!oItem.Accepted())
          {
            imageIndex = LicenseImageIndex.NotAccepted;
          }
        }

        ListViewItem listViewItem = new ListViewItem(oItem.GetEulaName(), (int)imageIndex);
        listViewItem.Tag = oItem;

        m_lvEulaList.Items.Add(listViewItem);

        // Items opened in the external editor are never chosen for automatic selection, so
        // selecting a row does not pop up an external window.
        if (firstNotAccepted == -1 && imageIndex == LicenseImageIndex.NotAccepted && !oItem.UseExtEditor())
        {
          firstNotAccepted = listViewItem.Index;
        }
        if (firstEulaIndex == -1 && !oItem.UseExtEditor())
        {
          firstEulaIndex = listViewItem.Index;
        }
      }


      // Prefers the first unaccepted inline item; otherwise the first inline item; if every item
      // uses the external editor, nothing is selected.
      if ((resetEulaSelection) && (firstNotAccepted >= 0))
      {
        m_lvEulaList.Items[firstNotAccepted].Selected = true;
      }
      else if ((resetEulaSelection) && (firstEulaIndex >= 0))
      {
        m_lvEulaList.Items[firstEulaIndex].Selected = true;
      }
    }

    /// <summary>
    /// Shows only the first item in the dictionary's enumeration order; the return ends the loop
    /// after one pass.
    /// </summary>
    public void ShowInitialEulaText()
    {
      int count = 0;
      if (m_dctEulaList != null)
      {
        count = m_dctEulaList.Count;
      }
      MessageSender.RaiseLogMessage("ShowInitialEulaText", LogMessageSeverity.Info, "m_lstKeys.count: " + count, "", "ShowInitialEulaText()");

      if (count > 0)
      {
        foreach (EulaItem oItem in m_dctEulaList.Values)
        {
          ShowEulaText(oItem);
          return;
        }
      }
    }

    public void ShowEulaText(EulaItem oEulaItem)
    {
      m_lbEulaText.Visible = true;
      m_rtbEulaText.Visible = true;

      m_lbEulaText.Text = string.Empty;
      m_lbEulaText.Text = oEulaItem.GetEulaName();

      String strEulaFilePath = oEulaItem.GetEulaFilePath();

      // A path that does not exist as given is tried relative to SiaEnvironment.BundleDir, e.g.
      // "eula\\en.rtf" becomes BundleDir\\eula\\en.rtf.
      if (!string.IsNullOrEmpty(strEulaFilePath))
      {
        if (!File.Exists(strEulaFilePath))
        {
          // try to find file inside of the bundle directory
          strEulaFilePath = Path.GetFullPath(Path.Combine(SiaEnvironment.BundleDir, strEulaFilePath));
        }
      }

      // An empty path or a file still not found hides the label and text box instead of failing.
      if (File.Exists(strEulaFilePath))
      {
        if (!oEulaItem.UseExtEditor())
        {
          RichTextBoxStreamType FILE_TYPE = RichTextBoxStreamType.RichText;

          string fileExtension = System.IO.Path.GetExtension(strEulaFilePath);
          // Only a .txt extension, in any case, changes the load type; any other extension is
          // loaded as RTF. "License_unicode.TXT" becomes "LICENSE_UNICODE.TXT", contains
          // "_UNICODE", and loads as UnicodePlainText.
          if (String.Compare(fileExtension, ".txt", StringComparison.OrdinalIgnoreCase) == 0)
          {
            string fileName = System.IO.Path.GetFileName(strEulaFilePath).ToUpperInvariant();
            if (fileName.Contains("_UNICODE"))
            {
              FILE_TYPE = RichTextBoxStreamType.UnicodePlainText;
            }
            else
            {
              FILE_TYPE = RichTextBoxStreamType.PlainText;
            }
          }

          // Das sind zwei Zeilen, um die korrekte Anzeige des EULA Textes zu garantieren
          m_rtbEulaText.ScrollToCaret();
          m_rtbEulaText.LoadFile(strEulaFilePath, FILE_TYPE);
          m_rtbEulaText.SelectionStart = 0;
          m_rtbEulaText.ScrollToCaret();

          // Indents the whole loaded text by 4 pixels through a full selection, then clears the
          // selection so nothing stays highlighted.
          m_rtbEulaText.SelectionStart = 0;
          m_rtbEulaText.SelectionLength = m_rtbEulaText.Text.Length;
          m_rtbEulaText.SelectionIndent = 4;
          m_rtbEulaText.SelectionLength = 0;

          // FontInformation is only available after ApplyResources, so a file shown earlier keeps
          // its own fonts.
          if (FontInformation != null)
          {
            m_rtbEulaText.SelectionStart = 0;
            m_rtbEulaText.SelectionLength = m_rtbEulaText.Text.Length;
            m_rtbEulaText.SelectionFont = FontInformation.ContentFont;
            m_rtbEulaText.Font = FontInformation.ContentFont;
            m_rtbEulaText.SelectionLength = 0;
          }
        }
        else
        {
          // The inline viewer stays hidden while the external viewer shows the file.
          m_lbEulaText.Visible = false;
          m_rtbEulaText.Visible = false;

          DisplayEulaFile(strEulaFilePath);
        }
      }
      else
      {
        m_lbEulaText.Visible = false;
        m_rtbEulaText.Visible = false;
      }
    }

    private void DisplayEulaFile(string strEulaFilePath)
    {
      if (m_ReadmeManager == null)
      {
        m_ReadmeManager = new ReadmeManager();
      }

      if (m_ReadmeManager != null)
      {
        m_ReadmeManager.ShowFile(strEulaFilePath, true);
      }
      else
      {
        MessageSender.RaiseLogMessage("DisplayEula", LogMessageSeverity.Warning, "File " + strEulaFilePath, "ReadmeManager could not be initialized", "DisplayEulaFile()");
      }
    }

    public override void AlignControls()
    {
      base.AlignControls();

      // With 2 rows of bound height 17 the list gets (17+1)*3+1 = 55 pixels, since fewer than
      // three rows still reserve three; with 5 rows it gets 91.
      if ((m_lvEulaList != null) && (m_lvEulaList.Items.Count > 0))
      {
        // ensure a minimum height of three items
        int visibleItems = m_lvEulaList.Items.Count;
        if (visibleItems < 3)
        {
          visibleItems = 3;
        }

        m_lvEulaList.Height = ((m_lvEulaList.Items[0].Bounds.Height + 1) * visibleItems) + 1;
      }

      m_lbEulaText.Location = new System.Drawing.Point(m_lvEulaList.Left, m_lvEulaList.Bottom + 3);

      // Checkboxes are stacked upward from the security checkbox's current bottom. With bottom
      // 471, security height 34 and accepted height 18, the security box goes to 437, the accepted
      // box to 416, and the text box ends at 410.
      int cbTopBottom = m_cbSecurityAccepted.Bottom;
      if (m_cbSecurityAccepted.Visible)
      {
        cbTopBottom -= m_cbSecurityAccepted.Height;
        m_cbSecurityAccepted.Location = new System.Drawing.Point(m_lvEulaList.Left, cbTopBottom);
        cbTopBottom -= 3; // add some margin
      }

      if (m_cbAccepted.Visible)
      {
        cbTopBottom -= m_cbAccepted.Height;
        m_cbAccepted.Location = new System.Drawing.Point(m_lvEulaList.Left, cbTopBottom);
        cbTopBottom -= 6; // add some margin
      }

      m_rtbEulaText.Location = new System.Drawing.Point(m_lbEulaText.Left, m_lbEulaText.Bottom + 6);
      m_rtbEulaText.Size = new System.Drawing.Size(m_lvEulaList.Width, cbTopBottom - m_lbEulaText.Bottom - 6);
    }

    /// <summary>
    /// Only the checkboxes are locked; the list stays usable so texts can still be read.
    /// </summary>
    public override void LockUserControls(bool bLockControls)
    {
      m_cbSecurityAccepted.Enabled = !bLockControls;
      m_cbAccepted.Enabled = !bLockControls;
    }

    private void lvEulaList_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      System.Windows.Forms.MouseEventArgs mouseEvent = e as System.Windows.Forms.MouseEventArgs;
      System.Windows.Forms.KeyEventArgs keyEvent = e as System.Windows.Forms.KeyEventArgs;

      // True only for MouseEventArgs or KeyEventArgs, which the click and key handlers below pass;
      // a plain selection change therefore never opens the external editor.
      bool enableEditor = (mouseEvent != null) || (keyEvent != null);

      foreach (System.Windows.Forms.ListViewItem item in m_lvEulaList.SelectedItems)
      {
        EulaItem oEula = item.Tag as EulaItem;
        if (oEula != null)
        {
          if (oEula.UseExtEditor())
          {
            m_lbEulaText.Visible = false;
            m_rtbEulaText.Visible = false;

            if (enableEditor)
              ShowEulaText(oEula);
          }
          else
          {
            ShowEulaText(oEula);
          }

          // The checkbox for the item's own mode is shown, plus the other one when any item in the
          // list needs it, as the collected modes say.
          switch (oEula.GetAcceptMode())
          {
            case EulaAcceptMode.NoAcceptReq:
              m_cbAccepted.Visible = false;
              m_cbSecurityAccepted.Visible = false;
              break;
            case EulaAcceptMode.CollectiveAcceptReq:
              m_cbSecurityAccepted.Visible = m_CollectiveAcceptMode.IsSet(EulaAcceptMode.SecurityDisclaimer);
              m_cbAccepted.Visible = true;
              // Setting Checked with the handler attached raises CheckedChanged when the value
              // changes, which then applies this item's state to every collective item.
              m_cbAccepted.Checked = oEula.Accepted();
              break;
            case EulaAcceptMode.SingleAcceptReq:
              m_cbSecurityAccepted.Visible = m_CollectiveAcceptMode.IsSet(EulaAcceptMode.SecurityDisclaimer);
              m_cbAccepted.Visible = true;
              // Detaching the handler keeps this programmatic Checked change from writing back
              // into any item.
              m_cbAccepted.CheckedChanged -= new System.EventHandler(CheckBox_CheckedChanged);
              m_cbAccepted.Checked = oEula.Accepted();
              m_cbAccepted.CheckedChanged += new System.EventHandler(CheckBox_CheckedChanged);
              break;
            case EulaAcceptMode.SecurityDisclaimer:
              m_cbSecurityAccepted.Visible = true;
              m_cbAccepted.Visible = m_CollectiveAcceptMode.IsSet(EulaAcceptMode.CollectiveAcceptReq) || m_CollectiveAcceptMode.IsSet(EulaAcceptMode.SingleAcceptReq);
              break;
          }
        }
        // Only the first selected row is handled; the list allows one selection.
        break;
      }
    }

    private void CheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      // store the current checkbox state for the item
      foreach (ListViewItem item in m_lvEulaList.Items)
      {
        // Walks every row, not just the selected one: collective items all follow m_cbAccepted,
        // single items only when selected, and security items follow m_cbSecurityAccepted.
        EulaItem oEula = item.Tag as EulaItem;
        if (oEula != null)
        {
          switch (oEula.GetAcceptMode())
          {
            case EulaAcceptMode.NoAcceptReq:
              break;
            case EulaAcceptMode.CollectiveAcceptReq:
              if (m_cbAccepted.Checked)
              {
                oEula.Accept();
              }
              else
              {
                oEula.Deny();
              }
              break;
            case EulaAcceptMode.SingleAcceptReq:
              if (item.Selected)
              {
                if (m_cbAccepted.Checked)
                {
                  oEula.Accept();
                }
                else
                {
                  oEula.Deny();
                }
              }
              break;
            case EulaAcceptMode.SecurityDisclaimer:
              if (m_cbSecurityAccepted.Checked)
              {
                oEula.Accept();
              }
              else
              {
                oEula.Deny();
              }
              break;
          }

        }
      }

      // Redraws icons without changing the selection, so the current text stays shown.
      RefreshListView(false);

      GuiCommunicationEventArgs eventArgs = new GuiCommunicationEventArgs();
      if (CheckForAllEulasAccepted())
      {
        eventArgs.Type = GuiCommunicationEventArgs.EventType.AllEulasAccepted;
      }
      else
      {
        eventArgs.Type = GuiCommunicationEventArgs.EventType.EulaDenied;
      }
      eventArgs.CommunicationObject = true;
      OnGuiCommunicationOccured(this, eventArgs);
    }//CheckBoxCheckedChanged

    /// <summary>
    /// Passes the MouseEventArgs on, which lets a click on an external-editor item open the file.
    /// </summary>
    private void m_lvEulaList_MouseClick(object sender, MouseEventArgs e)
    {
      lvEulaList_SelectedIndexChanged(sender, e);
    }

    private void m_lvEulaList_KeyDown(object sender, KeyEventArgs e)
    {
      // Only Space and Return count as a deliberate open; other keys such as arrows move the
      // selection without opening the external editor.
      if ((e.KeyCode == Keys.Space) || (e.KeyCode == Keys.Return))
      {
        lvEulaList_SelectedIndexChanged(sender, e);
      }
    }
  } // end class DisplayEula
} // end namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
