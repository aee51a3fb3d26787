using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// ProductLanguage-Control
    /// </summary>
    public partial class ProductLanguage : BaseInstallCtrl
    {
        /// <summary>
        /// While true, CheckedChanged on a language box is not reported, so changes made by code
        /// are not sent back as user changes. Set it around every programmatic Checked update.
        /// </summary>
        private bool m_ActualizingLanguage = false;
        private List<CheckBox> m_LanguageList = new List<CheckBox>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductLanguage()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The method FillLanguageList() of this class is creating CheckBoxes for the product Languages.
        /// Languages listed in the setup language order of the ini file are added first, in that order,
        /// the remaining languages follow.
        /// </summary>
        public void FillLanguageList()
        {
            // fill language list according to the configured order
            if(Installer.Parameterization.SiaIniInstance != null)
            {
                string[] orderdLanguages = Installer.Parameterization.SiaIniInstance.ReadSectionValue(Siemens.Automation.Setup.Sia.Engine.Param.SiaIni.Definition.DialogSetupLanguage.OrderSetupLanguage, String.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach(string codeNumber in orderdLanguages)
                {
                    foreach(Siemens.Automation.Setup.Sia.Engine.Prod.ProductLanguage prodLang in Installer.ProductLanguages)
                    {
                        // Every ';'-separated entry must parse as an integer. Convert.ToInt32
                        // throws FormatException on a non-numeric entry; empty entries, such as
                        // one left by a trailing ';', are skipped by the split.
                        if(Convert.ToInt32(codeNumber) == prodLang.Id)
                        {
                            bool bEnabled = !(prodLang.IsLocked);
                            bool bChecked = prodLang.IntendsToBeInstalled();
                            // AddLanguage returns true only when it creates a box. Each language
                            // is therefore subscribed once, even though the loop below visits it
                            // again and FillLanguageList may be called repeatedly.
                            if (AddLanguage(prodLang.Id, bChecked, bEnabled))
                            {
                                prodLang.SelectionStateChanged += new EventHandler<SelectionStateChangedEventArgs>(oLanguage_SelectionStateChanged);
                            }
                            // Only the first language with this id is used. A code listed twice
                            // only updates the existing box.
                            break; // continue with the next codeNumber
                        }
                    }
                }
            }

            // fill remaining languages; languages which are already in the list are only updated
            foreach (Siemens.Automation.Setup.Sia.Engine.Prod.ProductLanguage oLanguage in Installer.ProductLanguages)
            {
                // Languages already added by the ordered pass keep their position; only their
                // enabled and checked state is refreshed.
                bool bEnabled = !(oLanguage.IsLocked);
                bool bChecked = oLanguage.IntendsToBeInstalled();
                if (AddLanguage(oLanguage.Id, bChecked, bEnabled))
                {
                    oLanguage.SelectionStateChanged += new EventHandler<SelectionStateChangedEventArgs>(oLanguage_SelectionStateChanged);
                }
            }
            //set state of warning according to the fact if there is a product with an edition main package
            bool warningVisibility = false;
            foreach (Product oProduct in Installer.ProductEnvironment.Products)
            {
                if (oProduct.EditionMainPackage != null)
                {
                    warningVisibility = true;
                    break;
                }
            }
            // The hint is shown only when a product has an edition main package.
            m_pictInfo.Visible = warningVisibility;
            m_lblWarning.Visible = warningVisibility;
        }

        void oLanguage_SelectionStateChanged(object sender, SelectionStateChangedEventArgs e)
        {
            // The sender must be the engine's ProductLanguage; any other sender makes this cast
            // throw.
            Siemens.Automation.Setup.Sia.Engine.Prod.ProductLanguage oLanguage = (Siemens.Automation.Setup.Sia.Engine.Prod.ProductLanguage)sender;
            bool bChecked = oLanguage.IntendsToBeInstalled();
            m_ActualizingLanguage = true;
            SetLanguageChecked(oLanguage.Id, bChecked);
            m_ActualizingLanguage = false;
        }

        /// <summary>
        /// diese Methode fügt einen Eintrag in die Auswahlliste ein.
        /// Sie verhindert das mehrfache Einfügen. In diesem Fall wird
        /// nur der Auswahlstatus aktualisiert
        /// </summary>
        /// <param name="nLanguageId"></param>
        /// <param name="bChecked"></param>
        /// <param name="bEnabled"></param>
        public bool AddLanguage(int nLanguageId, bool bChecked, bool bEnabled)
        {            
            m_ActualizingLanguage = true;

            //komponente suchen 
            foreach (CheckBox oCBox in m_LanguageList)
            {
                // Tag always holds a boxed int, the language id, and the unboxing cast relies on
                // that.
                if ((Int32)oCBox.Tag == nLanguageId)
                {
                    oCBox.Enabled = bEnabled;
                    oCBox.Checked = bChecked;
                    m_ActualizingLanguage = false;
                    return false;
                }
            }
            // kein kontrol für Id gefunden
            CheckBox cb = new CheckBox();
            cb.AutoSize = true;
            cb.Tag = nLanguageId;
            // erst checked dann enabled setzen, damit im checked ereignis noch beides gesetzt ist
            cb.Checked = bChecked;
            cb.Enabled = bEnabled;
            // The handlers are attached only after the initial Checked value is set, so creating a
            // box never reports a change.
            cb.CheckedChanged += new EventHandler(oCheckBox_CheckedChanged);
            cb.TabStopChanged += new EventHandler(oCheckBox_TabStopChanged);
            m_LanguageList.Add(cb);
            m_panContent.Controls.Add(cb);
            cb.AccessibleName = "m_cbProductLanguage" + nLanguageId.ToString();
            // Resetting the cached language makes the next ApplyResources run again, so the new
            // box gets its text and font.
            m_nCurrentLanguage = -1;
            m_ActualizingLanguage = false;
            return true;
        }

        void oCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_ActualizingLanguage)
            {
                CheckBox cb = (CheckBox)sender;
                GuiCommunicationEventArgs oComArgs = new GuiCommunicationEventArgs();
                oComArgs.Type = GuiCommunicationEventArgs.EventType.ProductLanguageChanged;
                // The language id is passed on, not the check state; the receiver reads the box
                // state itself.
                oComArgs.CommunicationObject = cb.Tag;
                OnGuiCommunicationOccured(cb, oComArgs);
            }
        }

        void oCheckBox_TabStopChanged(object sender, EventArgs e)
        {
            CheckBox c = (CheckBox)sender;
            // TabStop is kept true; any attempt to clear it is reverted at once.
            if (!c.TabStop)
            {
                c.TabStop = true;
            }
        }

        /// <summary>
        /// SetLanguageSelectionState
        /// </summary>
        /// <param name="nLanguageId"></param>
        /// <param name="bChecked"></param>
        public void SetLanguageChecked(Int32 nLanguageId, bool bChecked)
        {
            //link suchen um markierung zu setzen
            foreach (CheckBox oCBox in m_LanguageList)
            {
                if ((Int32)oCBox.Tag == nLanguageId)
                {
                    if (oCBox.Checked == bChecked)
                        break;
                    oCBox.Checked = bChecked;
                    break;
                }
            }
        }

        /// <summary>
        /// ApplyResources
        /// </summary>
        /// <param name="oResources"></param>
        public override void ApplyResources(Ressources oResources)
        {
            // Texts and fonts are rebuilt only when the UI language changes or a new box was
            // added.
            if (m_nCurrentLanguage == oResources.GetActualLanguageID())
                return;

            FontInformation sFontInformation = oResources.GetFontInformation();

            CaptionFont = sFontInformation.HeaderFont;
            m_lblProductLanguage.Font = sFontInformation.ContentFont;

            CaptionText = oResources.GetRessource(Ressources.RessourceID.Language_Title);
            m_lblProductLanguage.Text = oResources.GetRessource(Ressources.RessourceID.Language_Title2);
            
            //CheckBox Texte laden
            foreach (CheckBox oCheckBox in m_LanguageList)
            {
                // The language id itself is used as the resource id for the language's display
                // name.
                Ressources.RessourceID oID = (Ressources.RessourceID)oCheckBox.Tag;
                oCheckBox.Text = oResources.GetRessource(oID);
                if (string.IsNullOrEmpty(oCheckBox.Text))
                {
                    // This is the fallback when no resource text exists. GetCultureInfo throws
                    // CultureNotFoundException for an id that is not a known culture.
                    oCheckBox.Text = System.Globalization.CultureInfo.GetCultureInfo((int)oCheckBox.Tag).NativeName;                    
                }
                oCheckBox.Font = sFontInformation.ContentFont;
                // Text is reassigned above on every run, so this space does not accumulate.
                oCheckBox.Text += " ";
            }

            m_lblWarning.Font = sFontInformation.ContentFont;
            m_lblWarning.Text = oResources.GetRessource(Ressources.RessourceID.Language_WarningChangeDisabled);

            m_nCurrentLanguage = oResources.GetActualLanguageID();

            base.ApplyResources(oResources);
        }

        /// <summary>
        /// AlignControls
        /// </summary>
        public override void AlignControls()
        {
            //Abstände, Positionen
            int nBorderLeft = 84;
            int nOffsetDown = 0;

            int nDistanceBetweenControls = 6;
            int nIndent = 24;

            // Abstände und Positionen
            //////////////////////////////////

            //Header left
            int nHeaderLeft = 84;

            //Checkboxindent
            int nCheckBoxIndent = nHeaderLeft + nIndent;
            //////////////////////////////////

            //////////////////////////////////
            //Positionen festlegen
            int nIndexOfHeader = m_panContent.Controls.IndexOf(m_lblProductLanguage);
            int nIndexOfLanguageHint = m_panContent.Controls.IndexOf(m_pictInfo);
            int nIndexOfLanguageHintText = m_panContent.Controls.IndexOf(m_lblWarning);

            if (nIndexOfHeader > -1)
            {
                nBorderLeft = nHeaderLeft;
                nOffsetDown = 0;

                m_panContent.Controls[nIndexOfHeader].Location = new Point(nBorderLeft, nOffsetDown);
                // Each control advances the offset by its height plus 6. For example, a header 13
                // px high puts the first box at y = 19.
                nOffsetDown = nOffsetDown + m_panContent.Controls[nIndexOfHeader].Height + nDistanceBetweenControls;
            }

            if (m_LanguageList.Count > 0)
            {
                // Check boxes are indented 24 px from the header, e.g. 84 + 24 = 108.
                nBorderLeft = nCheckBoxIndent;
                //Alle Controls änhand der Liste zuweisen
                foreach(CheckBox oCheckBox in m_LanguageList)
                {
                    oCheckBox.Location = new Point(nBorderLeft, nOffsetDown);
                    nOffsetDown = nOffsetDown + oCheckBox.Height + nDistanceBetweenControls;                    
                }

                //Offset zurückziehen
                nBorderLeft = nHeaderLeft;
                // This leaves a 30 px gap (24 + 6) between the last box and the hint.
                nOffsetDown = nOffsetDown + nIndent + nDistanceBetweenControls;
            }

            // The hint is placed only when both the icon and its text are in the panel.
            if ((nIndexOfLanguageHint > -1) && (nIndexOfLanguageHintText > -1))
            {
                int nDeltaHeight = m_panContent.Controls[nIndexOfLanguageHint].Height;
                int nDeltaHeightText = m_panContent.Controls[nIndexOfLanguageHintText].Height;
                int nMaximumHeight = nDeltaHeight > nDeltaHeightText ? nDeltaHeight : nDeltaHeightText;

                // The icon sits left of the text column, at x = 36 against 84.
                nBorderLeft = 36;
                m_panContent.Controls[nIndexOfLanguageHint].Location = new Point(nBorderLeft, nOffsetDown);

                nBorderLeft = nHeaderLeft;

                if(nDeltaHeight > nDeltaHeightText)
                {
                    // The text is centered against a taller icon. For example, with an icon of 32
                    // and text of 13, the text moves down (32 − 13) / 2 = 9 px.
                    nOffsetDown = nOffsetDown + (nDeltaHeight - nDeltaHeightText ) / 2;
                }

                m_panContent.Controls[nIndexOfLanguageHintText].Location = new Point(nBorderLeft, nOffsetDown);
                
                nOffsetDown = m_panContent.Controls[nIndexOfLanguageHint].Location.Y + nMaximumHeight + nDistanceBetweenControls;
            }
        }

        /// <summary>
        /// Pointer auf den Formular name
        /// </summary>
        /// <returns></returns>
        public override FormTypes GetFormName()
        {
            return FormTypes.ProductLanguage;
        }
    }

}
