/*
 * Shows the setup languages as radio buttons, together with a warning or record-mode notice and
 * buttons that open notes files listed in Sia.ini. CreateLanguageList builds one radio button per
 * resource language that the OS lists as an installed culture, through AddLanguage, and records
 * the skipped Japanese, Chinese and Korean ones. ApplyResources then relabels every control for
 * the active language, adds a warning naming those skipped East Asian languages, and sets which
 * labels, pictures and buttons are visible. AlignControls stacks the visible controls in
 * m_panContent, so it gives the intended layout only after ApplyResources has set visibility.
 * Checking a radio button raises a SetupLanguageChanged event that carries the button's language
 * ID.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System;


using Siemens.Automation.Setup.Core;
using static Siemens.Automation.Setup.Sia.Engine.Installer;
using Siemens.Automation.Setup.Sia.Engine.Param;

using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Properties;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
  /// <summary>
  /// Dialog to select the language for setup
  /// </summary>
  public class SetupLanguage : BaseInstallCtrl
  {
    #region Fields

    /// <summary>
    /// Radio buttons created by AddLanguage, in creation order; each Tag holds the language ID as
    /// an int, and AlignControls uses this order for position and tab order.
    /// </summary>
    protected List<RadioButton> m_oLanguages = new List<RadioButton>();

    /// <summary>
    /// Language IDs offered by the resources but not installed on the OS, kept only for Japanese,
    /// Chinese and Korean; CreateLanguageList fills it and ApplyResources names these languages in
    /// the warning text.
    /// </summary>
    private List<int> m_listNotOSSupportesLanguagesEastAsian
                              = new List<int>();

    /// <summary>
    /// Created on the first click of a notes button and reused for later clicks.
    /// </summary>
    private ReadmeManager m_ReadmeManager = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label m_lblSetupLanguage;
    private System.Windows.Forms.PictureBox m_picWarning;
    private System.Windows.Forms.PictureBox m_picInfo;
    private System.Windows.Forms.Label m_lblCloseApplications;
    private System.Windows.Forms.Label m_lblProductInformation;
    private System.Windows.Forms.Button m_btnReadProductInformation;
    private System.Windows.Forms.Label m_lblReadThis;
    private System.Windows.Forms.Button m_btnReadInstallInformation;
    private System.Windows.Forms.Button m_btnReadRecordModeInformation;
    private System.Windows.Forms.Label m_lblRecordMode;
    private System.Windows.Forms.PictureBox m_picRecordMode;

    #endregion//Fields

    #region Properties

    /// <summary>
    /// The setter gives the content font to four labels and the button font to two buttons, then
    /// stores the value in the base class.
    /// </summary>
    public override FontInformation FontInformation
    {
      get
      {
        return base.FontInformation;
      }
      set
      {
        m_lblSetupLanguage.Font = value.ContentFont;
        m_lblCloseApplications.Font = value.ContentFont;
        m_lblProductInformation.Font = value.ContentFont;
        m_lblReadThis.Font = value.ContentFont;
        m_btnReadProductInformation.Font =
                    value.ButtonLabelFont;
        m_btnReadInstallInformation.Font =
                    value.ButtonLabelFont;
        base.FontInformation = value;
      }
    }


    public override FormTypes GetFormName()
    {
      return FormTypes.SetupLanguage;
    }

    #endregion//Properties

    #region Constructors

    /// <summary>
    /// Construct the control
    /// </summary>
    public SetupLanguage()
    {
      InitializeComponent();
    }
    #endregion//Constructors



    #region Methods


    /// <summary>
    /// The whole refresh runs only when the resources' active language differs from
    /// m_nCurrentLanguage; the base class is called in every case. Because m_nCurrentLanguage is
    /// updated near the end, a second call for the same language changes nothing here.
    /// </summary>
    public override void ApplyResources(Ressources oResources)
    {
      if (this.m_nCurrentLanguage != oResources.GetActualLanguageID())
      {
        FontInformation oFontInformation
                    = oResources.GetFontInformation();

        this.m_lblCloseApplications.Font
                    = oFontInformation.ContentFont;
        this.m_lblProductInformation.Font
                    = oFontInformation.ContentFont;
        this.m_lblReadThis.Font
                    = oFontInformation.ContentFont;
        this.m_lblRecordMode.Font
                    = oFontInformation.ContentFont;
        this.m_btnReadProductInformation.Font
                    = oFontInformation.ButtonLabelFont;
        this.m_btnReadInstallInformation.Font
                    = oFontInformation.ButtonLabelFont;
        this.m_btnReadRecordModeInformation.Font
                    = oFontInformation.ButtonLabelFont;
        this.m_lblSetupLanguage.Font
                    = oFontInformation.ContentFont;

        this.CaptionFont = oFontInformation.HeaderFont;

        // Only the font of the radio buttons follows the active language; their texts stay as
        // CreateLanguageList set them, each in its own language.
        foreach (RadioButton oRadioButton in m_oLanguages)
        {
          if (oRadioButton.Font != oFontInformation.ContentFont)
          {
            oRadioButton.Font = oFontInformation.ContentFont;
          }
        }
        this.CaptionText = oResources.GetRessource(
                        Ressources.RessourceID.SetupLanguageTitle);
        //Warning
        this.m_lblCloseApplications.Text = oResources.GetRessource(
                        Ressources.RessourceID.InstallInfos_Warning);

        // The East Asian warning is added only when SiaTbRCacheIsValid is true and
        // CreateLanguageList recorded at least one such language, so it depends on
        // CreateLanguageList having run first.
        if (SiaEnvironment.SiaTbRCacheIsValid
                && (m_listNotOSSupportesLanguagesEastAsian.Count > 0))
        {
          //Inform user that installation will not run under selected setup
          //language, if no complete OS in this language is installed
          string strWarnText2
                      = oResources.GetRessource(
                          Ressources.RessourceID.InstallInfos_Warning2);

          // If the active language has no text for this warning, the 1033 (English) text is used
          // instead.
          if (string.IsNullOrEmpty(strWarnText2))
          {
            strWarnText2 = oResources.GetRessourceLocalized(
                            Ressources.RessourceID.InstallInfos_Warning2,
                            1033);
          } 

          string strLanguage = string.Empty;
          // Builds a comma-separated list of names: each ID is cast to a RessourceID and looked up
          // in the active resources, then in 1033, and finally taken from the culture's English
          // name. Example: two IDs that resolve to "A" and "B" give "A, B".
          foreach (int nNotSupportedLangId
                          in m_listNotOSSupportesLanguagesEastAsian)
          {
            string strLangName = m_Resources.GetRessource(
                            (Ressources.RessourceID)nNotSupportedLangId);
            if (string.IsNullOrEmpty(strLangName))
            {              
              strLangName = oResources.GetRessourceLocalized(
                              (Ressources.RessourceID)nNotSupportedLangId,
                              1033);                             
            }
            if (!string.IsNullOrEmpty(strLangName))
            {
              // Ampersands are removed from the name so that no access-key markers reach the label
              // text.
              strLangName = strLangName.Replace("&", "");
            }

            if (string.IsNullOrEmpty(strLangName))
            {
              strLangName = CultureInfo.GetCultureInfo(
                              nNotSupportedLangId).EnglishName;
            }
            
            if (!string.IsNullOrEmpty(strLanguage))
            {
              strLanguage = strLanguage + ", " + strLangName;
            }
            else
            {
              strLanguage = strLangName;
            }
          }
          // The list is put into the {0} placeholder of the warning format and appended to the
          // label, after a blank line when the label already has text; nothing is appended when
          // either string is empty.
          if (!string.IsNullOrEmpty(strWarnText2)
                  && !string.IsNullOrEmpty(strLanguage))
          {            
            if (!string.IsNullOrEmpty(this.m_lblCloseApplications.Text))
            {
              this.m_lblCloseApplications.Text += "\n\n";
            }

            this.m_lblCloseApplications.Text += string.Format(strWarnText2,
                        strLanguage);
          }
        }


        this.m_lblRecordMode.Text = oResources.GetRessource(
                            Ressources.RessourceID.RecordMainTopic);
        //Product Readme
        this.m_lblProductInformation.Text = oResources.GetRessource(
                        Ressources.RessourceID.InstallInfos_Notice);
        //Read this
        this.m_lblReadThis.Text = oResources.GetRessource(
                        Ressources.RessourceID.InstallInfos_Notice2);
        //m_btnReadProductInformation
        this.m_btnReadProductInformation.Text = oResources.GetRessource(
                        Ressources.RessourceID.InstallInfos_ReadMeButton);
        //m_btnReadInstallInformation
        this.m_btnReadInstallInformation.Text = oResources.GetRessource(
                        Ressources.RessourceID.InstallInfos_InstallInfoButton);
        this.m_btnReadRecordModeInformation.Text = oResources.GetRessource(
                            Ressources.RessourceID.RecordReadMe);

        //SetupLanguage
        this.m_lblSetupLanguage.Text = oResources.GetRessource(
                            Ressources.RessourceID.SetupLanguage_Title);
        

        // Storing the language here makes the guard at the top skip later calls for the same
        // language.
        this.m_nCurrentLanguage = oResources.GetActualLanguageID();

        // The info label, the read-this label and the info picture start visible and are hidden
        // below when no notes button remains or in ARP mode.
        this.m_lblProductInformation.Visible = true;
        this.m_lblReadThis.Visible = true;
        m_picInfo.Visible = true;

        string strPath = ReadFilePathFromSiaIni(
            SiaIni.Definition.InstInfo.Empty.SectionName,
            m_nCurrentLanguage);
        // A button is shown only when the resolved path is longer than two characters, so the
        // empty string that ReadFilePathFromSiaIni returns on failure hides it.
        this.m_btnReadInstallInformation.Visible = (strPath.Length > 2);

        strPath = ReadFilePathFromSiaIni(
           SiaIni.Definition.Readme.Empty.SectionName,
           m_nCurrentLanguage);
        this.m_btnReadProductInformation.Visible = (strPath.Length > 2);



        strPath = ReadFilePathFromSiaIni(
            SiaIni.Definition.AutoInstInfo.Empty.SectionName,
            m_nCurrentLanguage);
        // The record-mode notes button also needs CommandLine.RecordMode; outside record mode it
        // is hidden again further down.
        this.m_btnReadRecordModeInformation.Visible
                    = (strPath.Length > 2) && CommandLine.RecordMode;


        // With no notes button visible, the info label, read-this label and info picture are
        // hidden too, so no heading stands without buttons.
        if (!this.m_btnReadInstallInformation.Visible
                    && !this.m_btnReadProductInformation.Visible
                    && !this.m_btnReadRecordModeInformation.Visible)
        {
          this.m_lblReadThis.Visible = false;
          this.m_lblProductInformation.Visible = false;
          this.m_picInfo.Visible = false;
        }
        // ARP mode hides the readme and install-notes buttons and the info texts whatever the
        // Sia.ini lookups returned; the record-mode button is left to the record-mode branch.
        if (CommandLine.ARPMode)
        {
          MessageSender.RaiseLogMessage("SetupLanguage",
                      LogMessageSeverity.VerboseOnly,
                      "This is ARP Mode,"
                      + " Readme and Install notes buttons will be disabled",
                      "", "ApplyResources()");
          this.m_lblProductInformation.Visible = false;
          this.m_lblReadThis.Visible = false;
          this.m_btnReadProductInformation.Visible = false;
          this.m_btnReadInstallInformation.Visible = false;
          m_picInfo.Visible = false;
        }
        // Record mode and the normal warning exclude each other: in record mode the record notice
        // is shown and the close-applications warning, including any East Asian text appended to
        // it, is hidden; otherwise the reverse, and the record-mode button is hidden as well.
        if (CommandLine.RecordMode)
        {
          MessageSender.RaiseLogMessage("SetupLanguage",
                      LogMessageSeverity.VerboseOnly,
                      "This is RECORD Mode,"
                      + " warning label and read record notes button"
                      + " will be enabled",
                      "", "ApplyResources()");

          this.m_lblRecordMode.Visible = true;
          m_picRecordMode.Visible = true;
          this.m_lblCloseApplications.Visible = false;
          m_picWarning.Visible = false;
        }
        else
        {
          this.m_lblRecordMode.Visible = false;
          m_picRecordMode.Visible = false;
          this.m_btnReadRecordModeInformation.Visible = false;
          this.m_lblCloseApplications.Visible = true;
          m_picWarning.Visible = true;
        }
      }
      base.ApplyResources(oResources);
    }

    /// <summary>
    /// Creates the list of languages with the resources supported
    /// by current resource provider
    /// </summary>
    public void CreateLanguageList()
    {
      // Runs with the resources' current active language as the preselected one and may change
      // that language and SiaEnvironment.SetupLanguageId.
      MessageSender oSender = new MessageSender("SetupLanguage");
      oSender.SetContext("CreateLanguageList()");

      // The OS languages are the LCIDs of all installed Win32 cultures, plus 1034, which is always
      // treated as supported.
      CultureInfo[] aCultures = CultureInfo.GetCultures(
        CultureTypes.InstalledWin32Cultures);

      List<int> listLanguagesSupportedByOS
                  = new List<int>();
      foreach (CultureInfo oCulture in aCultures)
      {
        listLanguagesSupportedByOS.Add(oCulture.LCID);
      }

      //Default language always supported by OS
      listLanguagesSupportedByOS.Add(1034);

      List<int> oLanguages = m_Resources.SupportedLanguages;
      int nInitialSelectedLanguage
                  = m_Resources.GetActualLanguageID();
      // Resource languages are handled in the order SupportedLanguages returns them, and that
      // order becomes the order of the radio buttons.
      foreach (int nLanguageId in oLanguages)
      {
        if (listLanguagesSupportedByOS.Contains(nLanguageId))
        {
          oSender.RaiseLogMessage(string.Format(
                          "Language {0} is supported by OS."
                          + " Initializing setup language", nLanguageId));

          //create button   
          string strButtonText =
            m_Resources.GetRessourceHeaderLocalized(
              Ressources.RessourceHeader.SetupLanguageText, nLanguageId);
          // Without a header text, the label is built from the title resource in that language
          // plus ": " and the culture's native name.
          if (string.IsNullOrEmpty(strButtonText))
          {
            strButtonText = m_Resources.GetRessourceLocalized(
                              Ressources.RessourceID.SetupLanguageTitle,
                              nLanguageId);
            strButtonText = strButtonText + ": "
                        + CultureInfo.GetCultureInfo(
                                    nLanguageId).NativeName;
          }

          //button text with font
          Font oButtonFont = m_Resources.GetFontInformation().ContentFont;

          //Initialize button and add to group
          AddLanguage(nLanguageId, strButtonText, oButtonFont,
                      (nLanguageId == nInitialSelectedLanguage));
        }
        else
        {
          // Languages not installed on the OS get no radio button; only the Japanese, Chinese and
          // Korean ones are kept for the warning in ApplyResources.
          oSender.RaiseLogMessage(
                          LogMessageSeverity.VerboseOnly,
                          string.Format("Language {0} will be not"
                          + " proposed as setup language"
                          + " because it is not supported by OS",
                          nLanguageId));

          CultureInfo ci = CultureInfo.GetCultureInfo(nLanguageId);

          List<string> listEastAsianLanguages = new List<string>()
          {
            "ja",  //japanese
            "zh",  //chinese
            "ko"   //korean
          };
          if ((ci != null)
                  && listEastAsianLanguages.Contains(
                                 ci.TwoLetterISOLanguageName))
          {
            m_listNotOSSupportesLanguagesEastAsian.Add(nLanguageId);
          }
        }
      }
      // A fallback is chosen when the active language is not offered by the resources or not
      // installed on the OS, or when SiaEnvironment.SetupLanguageId is not offered. Example:
      // resources offer 1031 and 1033 and the active language is 1036, so 1033 is picked; with no
      // 1033 the first offered language is picked.
      if (!oLanguages.Contains(nInitialSelectedLanguage)
                  || !listLanguagesSupportedByOS.Contains(
                                  nInitialSelectedLanguage)
                  || !oLanguages.Contains(SiaEnvironment.SetupLanguageId))
      {
        if (oLanguages.Count > 0)
        {
          if (oLanguages.Contains(1033))
          {
            nInitialSelectedLanguage = 1033;
          }
          else
          {
            nInitialSelectedLanguage = oLanguages[0];
          }

          // Only a language that has a radio button is applied; if the fallback language was
          // skipped because the OS lacks it, resources, SetupLanguageId and the check state stay
          // unchanged.
          foreach (RadioButton oRadioButton
                        in m_oLanguages)
          {
            if ((int)oRadioButton.Tag == nInitialSelectedLanguage)
            {
              m_Resources.SetActualLanguageResource(
                                nInitialSelectedLanguage);
              SiaEnvironment.SetupLanguageId
                            = nInitialSelectedLanguage;
              // Checking the button fires CheckedChanged, so a SetupLanguageChanged event is
              // raised if the button was not checked before.
              oRadioButton.Checked = true;
            }
          }
        }
      }
    }


    /// <summary>
    /// Adds a new radio button with a language to be choosen
    /// </summary>
    /// <param name="nLanguageCode">Language code.</param>
    /// <param name="strButtonText">The text for the button.</param>
    /// <param name="oButtonFont">
    /// The font for the button label text.
    /// </param>
    /// <param name="bChecked">
    /// True if language should be checked otherwise false.
    /// </param>
    public void AddLanguage(int nLanguageCode, string strButtonText,
                            Font oButtonFont, bool bChecked)
    {
      // Buttons are matched by the int language ID in their Tag; a second call for the same ID is
      // ignored, including its bChecked value.
      bool bAlreadyExists = false;
      foreach (RadioButton Ctrl in this.m_oLanguages)
      {
        if (Ctrl.Tag is int && (int)Ctrl.Tag == nLanguageCode)
        {
          bAlreadyExists = true;
          break;
        }
      }

      if (!bAlreadyExists)
      {
        RadioButton oRadioButton = new RadioButton();
        oRadioButton.Checked = bChecked;
        oRadioButton.Tag = nLanguageCode;
        oRadioButton.Text = strButtonText;
        oRadioButton.Font = oButtonFont;
        oRadioButton.AutoSize = true;
        // CheckedChanged reports the selection to the GUI; the TabStopChanged handler turns
        // TabStop back on, because WinForms clears it on unchecked radio buttons of a group and
        // each language must stay reachable by Tab.
        oRadioButton.CheckedChanged += new EventHandler(this.oCurrenChkBx_CheckedChanged);
        oRadioButton.TabStopChanged += new EventHandler(this.oCurrenChkBx_TabStopChanged);
        // The button is only added to the panel here; its location is set later by AlignControls.
        m_panContent.Controls.Add(oRadioButton);
        m_oLanguages.Add(oRadioButton);
        oRadioButton.AccessibleName = "m_rbxSetupLanguage" + nLanguageCode.ToString();
      }
    }


    /// <summary>
    /// Aligns the controls.
    /// </summary>
    public override void AlignControls()
    {
      // Tab indices start at 1 and are handed out in layout order: the radio buttons first, then
      // the visible notes buttons.
      int nTabindex = 1;

      int nXCoordinateInst = 84;
      int nYCoordinate = 0;
      int nIndexLanguage = 0;
      int nIndexCloseApplication = 0;
      int nIndexPicWarning = 0;
      int nIndexInstallInformation = 0;
      int nIndexPicInfo = 0;
      int nIndexReadThis = 0;
      int nIndexInstallInfo = 0;
      int nIndexProduktInfo = 0;
      int nIndexRecordInfo = 0;
      int nIndexPicRecordInfo = 0;
      int nIndexRecordInfoLabel = 0;

      // IndexOf returns -1 for a control that is not in the panel, and every block below checks
      // for that before touching the control.
      nIndexLanguage =
          m_panContent.Controls.IndexOf(this.m_lblSetupLanguage);
      nIndexCloseApplication =
          m_panContent.Controls.IndexOf(this.m_lblCloseApplications);
      nIndexPicWarning =
          m_panContent.Controls.IndexOf(this.m_picWarning);
      nIndexInstallInformation =
          m_panContent.Controls.IndexOf(this.m_lblProductInformation);
      nIndexPicInfo =
          m_panContent.Controls.IndexOf(this.m_picInfo);
      nIndexReadThis =
          m_panContent.Controls.IndexOf(this.m_lblReadThis);
      nIndexInstallInfo =
          m_panContent.Controls.IndexOf(this.m_btnReadInstallInformation);
      nIndexProduktInfo =
          m_panContent.Controls.IndexOf(this.m_btnReadProductInformation);

      nIndexRecordInfoLabel =
                  m_panContent.Controls.IndexOf(this.m_lblRecordMode);
      nIndexPicRecordInfo =
                  m_panContent.Controls.IndexOf(m_picRecordMode);
      nIndexRecordInfo =
                  m_panContent.Controls.IndexOf(this.m_btnReadRecordModeInformation);

      // The title goes at (84, 0) and the next row starts 6 pixels below it.
      if (nIndexLanguage > -1)
      {
        nXCoordinateInst = 84;
        nYCoordinate = 0;
        this.m_panContent.Controls[nIndexLanguage].Location
                    = new Point(nXCoordinateInst,
                                nYCoordinate);
        nYCoordinate += this.m_panContent.Controls[
                        nIndexLanguage].Height + 6;
      }
      // Radio buttons are indented to x 108 and stacked without gaps; after them come 30 pixels of
      // space. Example: a title 15 high gives y 21, three buttons 19 high each give y 78, plus 30
      // gives 108.
      if (this.m_oLanguages.Count > 0)
      {
        nXCoordinateInst = 108;
        foreach (RadioButton oRadioButton in this.m_oLanguages)
        {
          oRadioButton.Location
                      = new Point(nXCoordinateInst,
                                    nYCoordinate);
          nYCoordinate += oRadioButton.Height;
          oRadioButton.TabIndex = nTabindex++;
          oRadioButton.TabStop = true;
        }
        nXCoordinateInst = 84;
        nYCoordinate += 24 + 6;
      }

      // Content below the language list never starts above y 216, so in the example above y 108
      // becomes 216.
      if (nYCoordinate < 216)
      {
        nYCoordinate = 216;
      }

      // The record-mode row is laid out only when both its label and picture are visible, that is
      // in record mode.
      if (nIndexRecordInfoLabel > -1
                  && nIndexPicRecordInfo > -1
                  && this.m_picRecordMode.Visible
                  && this.m_lblRecordMode.Visible)
      {
        int nHeightLabel
                    = m_panContent.Controls[
                    nIndexRecordInfoLabel].Height;
        int nHeightPic
                    = m_panContent.Controls[
                    nIndexPicRecordInfo].Height;
        int nBigestHeight = (nHeightLabel > nHeightPic)
                    ? nHeightLabel : nHeightPic;

        nXCoordinateInst = 36;
        // The picture goes at x 36 and the label at x 84; a taller picture moves the label down by
        // half the height difference. Example: picture 32 and label 15 move the label down 8 (17 /
        // 2), and the next row starts 22 below the taller of the two, at 216 + 32 + 22 = 270.
        this.m_panContent.Controls[nIndexPicRecordInfo].Location
                    = new Point(nXCoordinateInst, nYCoordinate);
        nXCoordinateInst = 84;
        if (nHeightPic > nHeightLabel)
        {
          nYCoordinate += (nHeightPic - nHeightLabel) / 2;
        }
        this.m_panContent.Controls[nIndexRecordInfoLabel].Location
                    = new Point(nXCoordinateInst,
                                nYCoordinate);

        //calculation after positioning the control, otherwise, due 
        //to autoexpand the calculation will go wrong
        nYCoordinate = m_panContent.Controls[
                        nIndexPicRecordInfo].Location.Y
                        + nBigestHeight
                        + 22;
      }



      // The warning row uses the same picture-and-label rule and is laid out only when both are
      // visible, that is outside record mode.
      if (nIndexCloseApplication > -1
                  && nIndexPicWarning > -1
                  && this.m_picWarning.Visible
                  && this.m_lblCloseApplications.Visible)
      {
        int nHeightLabel
                    = m_panContent.Controls[
                    nIndexCloseApplication].Height;
        int nHeightPic
                    = m_panContent.Controls[
                    nIndexPicWarning].Height;
        int nBigestHeight = (nHeightLabel > nHeightPic)
                    ? nHeightLabel : nHeightPic;

        nXCoordinateInst = 36;
        this.m_panContent.Controls[nIndexPicWarning].Location
                    = new Point(nXCoordinateInst, nYCoordinate);
        nXCoordinateInst = 84;
        if (nHeightPic > nHeightLabel)
        {
          nYCoordinate += (nHeightPic - nHeightLabel) / 2;
        }
        this.m_panContent.Controls[nIndexCloseApplication].Location
                    = new Point(nXCoordinateInst,
                                nYCoordinate);

        //calculation after positioning the control, otherwise, due 
        //to autoexpand the calculation will go wrong
        nYCoordinate = m_panContent.Controls[
                        nIndexPicWarning].Location.Y
                        + nBigestHeight
                        + 22;
      }
      // The info row follows the same rule but checks only the visibility of its label, which
      // ApplyResources always sets together with its picture.
      if (nIndexInstallInformation > -1
                  && nIndexPicInfo > -1
                  && this.m_lblProductInformation.Visible)
      {
        int nHeightLabel =
          m_panContent.Controls[nIndexInstallInformation].Height;
        int nHeightPic =
          m_panContent.Controls[nIndexPicInfo].Height;
        int nBigestHeight = (nHeightLabel > nHeightPic)
                                  ? nHeightLabel : nHeightPic;

        this.m_panContent.Controls[nIndexPicInfo].Location
                    = new Point(36, nYCoordinate);

        //variant with centered pic and control
        if (nHeightPic > nHeightLabel)
        {
          nYCoordinate += (nHeightPic - nHeightLabel) / 2;
        }
        nXCoordinateInst = 84;
        this.m_panContent.Controls[nIndexInstallInformation].Location
                    = new Point(nXCoordinateInst, nYCoordinate);


        //calculation after positioning the control, otherwise, due 
        //to autoexpand the calculation will go wrong
        nYCoordinate = m_panContent.Controls[nIndexPicInfo].Location.Y
                        + nBigestHeight
                        + 22;
      }
      // The read-this label and the three notes buttons below it each take their own height plus 6
      // pixels; only visible buttons get a position and the next tab index.
      if (nIndexReadThis > -1
                  && this.m_lblReadThis.Visible)
      {
        nXCoordinateInst = 84;
        this.m_panContent.Controls[nIndexReadThis].Location
                   = new Point(nXCoordinateInst,
                                       nYCoordinate);
        nYCoordinate += m_panContent.Controls[
                        nIndexReadThis].Height
                        + 6;
      }
      if (nIndexInstallInfo > -1
                  && this.m_btnReadInstallInformation.Visible)
      {
        nXCoordinateInst = 84;
        this.m_panContent.Controls[nIndexInstallInfo].Location
                   = new Point(nXCoordinateInst,
                                       nYCoordinate);
        nYCoordinate += m_panContent.Controls[
                        nIndexInstallInfo].Height
                        + 6;
        this.m_panContent.Controls[
                        nIndexInstallInfo].TabIndex = nTabindex++;
      }
      if (nIndexProduktInfo > -1
                  && this.m_btnReadProductInformation.Visible)
      {
        nXCoordinateInst = 84;
        this.m_panContent.Controls[nIndexProduktInfo].Location
                   = new Point(nXCoordinateInst,
                                       nYCoordinate);
        nYCoordinate += m_panContent.Controls[
                        nIndexProduktInfo].Height
                        + 6;
        this.m_panContent.Controls[nIndexProduktInfo].TabIndex
                   = nTabindex++;
      }

      //The record mode info button
      if (nIndexRecordInfo > -1
                  && this.m_btnReadRecordModeInformation.Visible)
      {
        nXCoordinateInst = 84;
        this.m_panContent.Controls[nIndexRecordInfo].Location
                    = new Point(nXCoordinateInst,
                                   nYCoordinate);
        nYCoordinate += m_panContent.Controls[
                        nIndexRecordInfo].Height
                        + 6;
        this.m_panContent.Controls[nIndexRecordInfo].TabIndex
                    = nTabindex++;
      }


      // When all three notes buttons are in the panel, any width difference makes all three as
      // wide as the widest one; hidden buttons are included in the comparison.
      if (nIndexInstallInfo > -1
                  && nIndexProduktInfo > -1
                  && nIndexRecordInfo > -1)
      {
        int nWidthInstBtn
                    = m_panContent.Controls[nIndexInstallInfo].Width;
        int nWidthProdBtn
                    = m_panContent.Controls[nIndexProduktInfo].Width;
        int nWidthRecordBtn
                    = m_panContent.Controls[nIndexRecordInfo].Width;
        int nWidthMax
                    = (nWidthProdBtn > nWidthInstBtn) ? nWidthProdBtn : nWidthInstBtn;
        nWidthMax = (nWidthMax > nWidthRecordBtn) ? nWidthMax : nWidthRecordBtn;

        if ((nWidthInstBtn != nWidthProdBtn)
                    || (nWidthInstBtn != nWidthRecordBtn)
                    || nWidthProdBtn != nWidthRecordBtn)
        {
          this.m_panContent.Controls[nIndexInstallInfo].Width = nWidthMax;
          this.m_panContent.Controls[nIndexProduktInfo].Width = nWidthMax;
          this.m_panContent.Controls[nIndexRecordInfo].Width = nWidthMax;
        }
      }


      // Repaints the panel's invalid areas right away so the new positions show.
      this.m_panContent.Update();
    }

    #endregion//Methods

    #region control event handling

    /// <summary>
    /// Only the button that becomes checked raises the event; the one losing its check is ignored,
    /// so each selection gives one event carrying the language ID from the Tag.
    /// </summary>
    private void oCurrenChkBx_CheckedChanged(object sender, EventArgs e)
    {
      RadioButton oCurrentRadioBtn = (RadioButton)sender;
      if (oCurrentRadioBtn.Checked)
      {
        GuiCommunicationEventArgs oGuiArgs = new GuiCommunicationEventArgs();
        oGuiArgs.Type = GuiCommunicationEventArgs.EventType.SetupLanguageChanged;
        oGuiArgs.CommunicationObject = oCurrentRadioBtn.Tag;
        this.OnGuiCommunicationOccured(oCurrentRadioBtn, oGuiArgs);
      }
    }

    private void oCurrenChkBx_TabStopChanged(object sender, EventArgs e)
    {
      RadioButton oCurrentRadioBtn = (RadioButton)sender;
      if (!oCurrentRadioBtn.TabStop)
      {
        oCurrentRadioBtn.TabStop = true;
      }
    }

    /// <summary>
    /// Each notes button opens the file(s) listed for its own Sia.ini section in the active
    /// language.
    /// </summary>
    private void m_btnReadProductInformation_Click(object sender, EventArgs e)
    {
      ShowFileFromSiaIni(SiaIni.Definition.Readme.Empty.SectionName);
    }

    private void m_btnReadInstallInformation_Click(object sender, EventArgs e)
    {
      ShowFileFromSiaIni(SiaIni.Definition.InstInfo.Empty.SectionName);
    }

    private void m_btnReadRecordModeInformation_Click(object sender, EventArgs e)
    {
      ShowFileFromSiaIni(SiaIni.Definition.AutoInstInfo.Empty.SectionName);
    }

    #endregion//control event handling

    #region Private Methods

    /// <summary>
    /// Calls the Readme Manager to show the requested file
    /// </summary>
    /// <param name="section"></param>
    private void ShowFileFromSiaIni(string section)
    {
      // The file path is resolved again for the current active language on each click, so a
      // language change made after ApplyResources is still taken into account; the result may hold
      // several paths separated by ';'.
      if (m_ReadmeManager == null)
      {
        m_ReadmeManager = new ReadmeManager();
      }
      string filePath = "";
      int actualLanguage = m_Resources.GetActualLanguageID();

      filePath = ReadFilePathFromSiaIni(section,
                        actualLanguage);

      if (m_ReadmeManager != null)
      {
        m_ReadmeManager.ShowFile(filePath, true);
      }
      else
      {
        MessageSender.RaiseLogMessage("ShowFileFromSiaIni",
                    LogMessageSeverity.VerboseOnly,
                    "File " + filePath,
                    "ReadmeManager could not be initialized",
                    "ShowFileFromSiaIni()");
      }
    }

    /// <summary>
    /// Reads the file path(s) of a section in Sia.ini for a
    /// specified language, falling back to english.
    /// </summary>
    /// <param name="section">The Sia.ini section to read.</param>
    /// <param name="nLanguageID">ID of the language.</param>
    /// <returns>The full file path(s) separated by ';', or empty</returns>
    private string ReadFilePathFromSiaIni(string section,
                                          int nLanguageID)
    {
      // Without a loaded Sia.ini, an empty string is returned, which hides the related button in
      // ApplyResources.
      if (Parameterization.SiaIniInstance == null)
      {
        return string.Empty;
      }
      MessageSender sender = new MessageSender("SetupLanguage");
      sender.SetContext("ReadFilePathFromSiaIni()");
      string filePath = string.Empty;

      try
      {
        // The key is the language ID as a decimal string, for example "1031"; if that key gives
        // nothing, the "1033" key is tried before giving up with an empty string.
        filePath = Parameterization.SiaIniInstance.ReadSectionValue<string>(
           section, nLanguageID.ToString(),
           string.Empty);

        if (string.IsNullOrEmpty(filePath))
        {
          sender.RaiseLogMessage(
                  LogMessageSeverity.VerboseOnly,
                  string.Format("Getting path (from Sia.ini) for"
                  + " install notes for language {0} failed.", nLanguageID));

          sender.RaiseLogMessage(LogMessageSeverity.VerboseOnly,
                       "Trying to get the english install notes"
                       + " file path (language code 1033)");

          filePath = Parameterization.SiaIniInstance.ReadSectionValue<string>(
                              section, "1033",
                              string.Empty);
          if (string.IsNullOrEmpty(filePath))
          {
            sender.RaiseLogMessage(LogMessageSeverity.VerboseOnly,
                     "The path for the english install"
                     + " notes file was not found too)");
            return string.Empty;
          }
        }

        // Empty parts of the ';' list are dropped. A path that File.Exists does not find is
        // combined with the bundle directory and made absolute; a rooted path stays rooted,
        // because Path.Combine keeps its second argument when that is rooted. Example:
        // "a.txt;;b.txt" becomes the bundle directory's a.txt and b.txt joined by ';'.
        string[] FilePaths = filePath.Split(new char[] { ';' },
                        StringSplitOptions.RemoveEmptyEntries);
        string strSetupDir = SiaEnvironment.BundleDir;
        List <string> FilePaths2 = new List<string>();
        foreach (var FilePath in FilePaths)
        {
          if (!System.IO.File.Exists(FilePath))
          {
            //relative path: resolve against the bundle directory
            FilePaths2.Add( System.IO.Path.GetFullPath(System.IO.Path.Combine(strSetupDir, FilePath)) );
          }
          else
          {
            //absolute Pfad und existiert
            FilePaths2.Add(FilePath);
          }
        }
        filePath = String.Join(";", FilePaths2.ToArray());

      }//try
      catch (Exception exp)
      {
        // On an exception, the error is logged and whatever filePath held at that point is
        // returned, which may be the raw or an empty value.
        sender.RaiseLogMessage(
                LogMessageSeverity.VerboseOnly, exp);
      }
      return filePath;
    }
    #endregion

    #region Designer

    /// <summary>
    /// Disposes the components container, if one was created, only on an explicit Dispose, then
    /// lets the base class release the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the notice, info and record-mode controls, puts them into m_panContent and wires the
    /// three button clicks. The positions given here are only a starting point, since AlignControls
    /// sets new ones and looks controls up with IndexOf, so their order in the panel does not
    /// matter.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_lblSetupLanguage = new System.Windows.Forms.Label();
      this.m_picWarning = new System.Windows.Forms.PictureBox();
      this.m_picInfo = new System.Windows.Forms.PictureBox();
      this.m_lblCloseApplications = new System.Windows.Forms.Label();
      this.m_lblProductInformation = new System.Windows.Forms.Label();
      this.m_lblReadThis = new System.Windows.Forms.Label();
      this.m_btnReadProductInformation = new System.Windows.Forms.Button();
      this.m_btnReadInstallInformation = new System.Windows.Forms.Button();
      this.m_picRecordMode = new System.Windows.Forms.PictureBox();
      this.m_lblRecordMode = new System.Windows.Forms.Label();
      this.m_btnReadRecordModeInformation = new System.Windows.Forms.Button();
      this.m_panContent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
      this.m_panCaption.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picWarning)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picRecordMode)).BeginInit();
      this.SuspendLayout();
      // 
      // m_panContent
      // 
      this.m_panContent.Controls.Add(this.m_btnReadRecordModeInformation);
      this.m_panContent.Controls.Add(this.m_lblRecordMode);
      this.m_panContent.Controls.Add(this.m_picRecordMode);
      this.m_panContent.Controls.Add(this.m_btnReadInstallInformation);
      this.m_panContent.Controls.Add(this.m_btnReadProductInformation);
      this.m_panContent.Controls.Add(this.m_lblReadThis);
      this.m_panContent.Controls.Add(this.m_lblProductInformation);
      this.m_panContent.Controls.Add(this.m_lblCloseApplications);
      this.m_panContent.Controls.Add(this.m_picInfo);
      this.m_panContent.Controls.Add(this.m_picWarning);
      this.m_panContent.Controls.Add(this.m_lblSetupLanguage);
      this.m_panContent.TabIndex = 0;
      // 
      // m_panCaption
      // 
      this.m_panCaption.TabIndex = 0;
      // 
      // m_lblCaption
      // 
      this.m_lblCaption.TabIndex = 0;
      // 
      // m_lblSetupLanguage
      // 
      this.m_lblSetupLanguage.AutoSize = true;
      this.m_lblSetupLanguage.Location = new System.Drawing.Point(84, 0);
      this.m_lblSetupLanguage.Margin = new System.Windows.Forms.Padding(0);
      this.m_lblSetupLanguage.MaximumSize = new System.Drawing.Size(445, 0);
      this.m_lblSetupLanguage.Name = "m_lblSetupLanguage";
      this.m_lblSetupLanguage.Size = new System.Drawing.Size(95, 15);
      this.m_lblSetupLanguage.TabIndex = 0;
      this.m_lblSetupLanguage.Text = "SetupLanguage";
      // 
      // m_picWarning
      // 
      this.m_picWarning.BackgroundImage = Properties.Resources.ICO_PE_InfoWarning;
      this.m_picWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.m_picWarning.Location = new System.Drawing.Point(36, 240);
      this.m_picWarning.Name = "m_picWarning";
      this.m_picWarning.Size = new System.Drawing.Size(32, 32);
      this.m_picWarning.TabIndex = 0;
      this.m_picWarning.TabStop = false;
      // 
      // m_picInfo
      // 
      this.m_picInfo.BackgroundImage = Properties.Resources.ICO_PE_InfoInformation;
      this.m_picInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.m_picInfo.Location = new System.Drawing.Point(36, 294);
      this.m_picInfo.Name = "m_picInfo";
      this.m_picInfo.Size = new System.Drawing.Size(32, 32);
      this.m_picInfo.TabIndex = 0;
      this.m_picInfo.TabStop = false;
      // 
      // m_lblCloseApplications
      // 
      this.m_lblCloseApplications.AutoSize = true;
      this.m_lblCloseApplications.Location = new System.Drawing.Point(84, 240);
      this.m_lblCloseApplications.MaximumSize = new System.Drawing.Size(445, 0);
      this.m_lblCloseApplications.Name = "m_lblCloseApplications";
      this.m_lblCloseApplications.Size = new System.Drawing.Size(138, 15);
      this.m_lblCloseApplications.TabIndex = 0;
      this.m_lblCloseApplications.Text = "m_lblCloseApplications";
      // 
      // m_lblProductInformation
      // 
      this.m_lblProductInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_lblProductInformation.AutoSize = true;
      this.m_lblProductInformation.Location = new System.Drawing.Point(84, 294);
      this.m_lblProductInformation.MaximumSize = new System.Drawing.Size(445, 0);
      this.m_lblProductInformation.Name = "m_lblProductInformation";
      this.m_lblProductInformation.Size = new System.Drawing.Size(142, 15);
      this.m_lblProductInformation.TabIndex = 0;
      this.m_lblProductInformation.Text = "m_lblProductInformation";
      // 
      // m_lblReadThis
      // 
      this.m_lblReadThis.AutoSize = true;
      this.m_lblReadThis.Location = new System.Drawing.Point(84, 348);
      this.m_lblReadThis.MaximumSize = new System.Drawing.Size(445, 0);
      this.m_lblReadThis.Name = "m_lblReadThis";
      this.m_lblReadThis.Size = new System.Drawing.Size(92, 15);
      this.m_lblReadThis.TabIndex = 0;
      this.m_lblReadThis.Text = "m_lblReadThis";
      // 
      // m_btnReadProductInformation
      // 
      this.m_btnReadProductInformation.AutoSize = true;
      this.m_btnReadProductInformation.Location = new System.Drawing.Point(84, 416);
      this.m_btnReadProductInformation.MaximumSize = new System.Drawing.Size(446, 24);
      this.m_btnReadProductInformation.MinimumSize = new System.Drawing.Size(297, 24);
      this.m_btnReadProductInformation.Name = "m_btnReadProductInformation";
      this.m_btnReadProductInformation.Size = new System.Drawing.Size(297, 24);
      this.m_btnReadProductInformation.TabIndex = 0;
      this.m_btnReadProductInformation.Text = "m_btnReadProductInformation";
      this.m_btnReadProductInformation.UseVisualStyleBackColor = true;
      this.m_btnReadProductInformation.Click += new System.EventHandler(this.m_btnReadProductInformation_Click);
      // 
      // m_btnReadInstallInformation
      // 
      this.m_btnReadInstallInformation.AutoSize = true;
      this.m_btnReadInstallInformation.Location = new System.Drawing.Point(84, 386);
      this.m_btnReadInstallInformation.MaximumSize = new System.Drawing.Size(446, 24);
      this.m_btnReadInstallInformation.MinimumSize = new System.Drawing.Size(297, 24);
      this.m_btnReadInstallInformation.Name = "m_btnReadInstallInformation";
      this.m_btnReadInstallInformation.Size = new System.Drawing.Size(297, 24);
      this.m_btnReadInstallInformation.TabIndex = 0;
      this.m_btnReadInstallInformation.Text = "m_btnReadInstallInformation";
      this.m_btnReadInstallInformation.UseVisualStyleBackColor = true;
      this.m_btnReadInstallInformation.Click += new System.EventHandler(this.m_btnReadInstallInformation_Click);
      // 
      // m_picRecordMode
      // 
      this.m_picRecordMode.BackgroundImage = Properties.Resources.ICO_PE_SetupRecord;
      this.m_picRecordMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.m_picRecordMode.Location = new System.Drawing.Point(36, 187);
      this.m_picRecordMode.Name = "m_picRecordMode";
      this.m_picRecordMode.Size = new System.Drawing.Size(32, 32);
      this.m_picRecordMode.TabIndex = 0;
      this.m_picRecordMode.TabStop = false;
      // 
      // m_lblRecordMode
      // 
      this.m_lblRecordMode.AutoSize = true;
      this.m_lblRecordMode.Location = new System.Drawing.Point(84, 187);
      this.m_lblRecordMode.MaximumSize = new System.Drawing.Size(445, 0);
      this.m_lblRecordMode.Name = "m_lblRecordMode";
      this.m_lblRecordMode.Size = new System.Drawing.Size(108, 15);
      this.m_lblRecordMode.TabIndex = 0;
      this.m_lblRecordMode.Text = "m_lblRecordMode";
      // 
      // m_btnReadRecordModeInformation
      // 
      this.m_btnReadRecordModeInformation.AutoSize = true;
      this.m_btnReadRecordModeInformation.Location = new System.Drawing.Point(84, 446);
      this.m_btnReadRecordModeInformation.MaximumSize = new System.Drawing.Size(446, 24);
      this.m_btnReadRecordModeInformation.MinimumSize = new System.Drawing.Size(297, 24);
      this.m_btnReadRecordModeInformation.Name = "m_btnReadRecordModeInformation";
      this.m_btnReadRecordModeInformation.Size = new System.Drawing.Size(297, 24);
      this.m_btnReadRecordModeInformation.TabIndex = 0;
      this.m_btnReadRecordModeInformation.Text = "m_btnReadRecordModeInformation";
      this.m_btnReadRecordModeInformation.UseVisualStyleBackColor = true;
      this.m_btnReadRecordModeInformation.Click += new System.EventHandler(this.m_btnReadRecordModeInformation_Click);
      // 
      // SetupLanguage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Name = "SetupLanguage";
      this.m_panContent.ResumeLayout(false);
      this.m_panContent.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
      this.m_panCaption.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_picWarning)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_picRecordMode)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion//Designer
  }
}
