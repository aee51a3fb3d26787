/*
 * Base user control for the setup pages: a caption strip with an icon and a label docked at the
 * top, and a content panel filling the rest where derived pages add their own controls. It
 * supplies default IGuiBase answers that derived pages override: FormTypes.CustomAddOn, an empty
 * position map and button list, an empty add-on name and version, and NextPage with Success for
 * any notification. Derived pages send messages to subscribers by raising GuiCommunicationOccured
 * through OnGuiCommunicationOccured. ApplyResources sets accessible descriptions and, in high
 * contrast on older Windows, turns ControlText fore colors black. ARPMode calls it at the end of
 * its own override.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.AddOn;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Prod;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public class BaseInstallCtrl : UserControl, IGuiBase
    {
        #region Control sizes

        /// <summary>
        /// Pixel margins for derived pages, each named by its value.
        /// </summary>
        protected const int MarginLeft_6 = 6;
        protected const int MarginLeft_12 = 12;
        protected const int MarginLeft_22 = 22;

        protected const int MarginLeft_36 = 36;
        protected const int MarginLeft_48 = 48;
        protected const int MarginLeft_84 = 84;
        protected const int MarginLeft_108 = 108;

        protected const int MarginVertical_0 = 0;
        protected const int MarginVertical_3 = 3;
        protected const int MarginVertical_6 = 6;
        protected const int MarginVertical_12 = 12;
        protected const int MarginVertical_14 = 14;
        protected const int MarginVertical_22 = 22;
        protected const int MarginVertical_24 = 24;

        protected const int MarginVertical_216 = 216;

        #endregion Control sizes      

        #region Private enums and member variables

        /// <summary>
        /// Last FontInformation given to the property; null until the setter has run.
        /// </summary>
        private FontInformation m_oFontInformation = null;

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Panel m_panContent;
        protected System.Windows.Forms.PictureBox m_picLeftUpperIcon;
        protected System.Windows.Forms.Panel m_panCaption;
        public System.Windows.Forms.Label m_lblCaption;

        #endregion Private enums and member variables

        #region Private methods
        #endregion Private methods
        
        #region Public properties
        #region IGuiBase

        public virtual FormTypes GetFormName()
        {
            return FormTypes.CustomAddOn;
        }
 
        /// <summary>
        /// A new empty dictionary is returned on each call, so a caller that changes it affects no
        /// other page.
        /// </summary>
        public virtual Dictionary<FormTypes, List<WorkflowEnum>> GetFormPosition()
        {
            return new Dictionary<FormTypes, List<WorkflowEnum>>();
        }
 
        public virtual List<NavigationButton> GetActiveButtons()
        {
            return new List<NavigationButton>();
        }        

        #endregion IGuiBase

        public virtual FontInformation FontInformation
        {
            get
            {
                return m_oFontInformation;
            }
            set
            {
                // The caption label takes value.HeaderFont before the value is stored. A null
                // value throws here and leaves the stored value unchanged.
                this.m_lblCaption.Font = value.HeaderFont;
                m_oFontInformation = value;
            }
        }

        public Image CaptionBackgroundImage
        {
            get
            {
                return this.m_panCaption.BackgroundImage;
            }
            set
            {
                m_panCaption.BackgroundImage = value;
            }
        }

        public Image CaptionImage
        {
            get
            {
                return this.m_picLeftUpperIcon.BackgroundImage;
            }
            set
            {
                m_picLeftUpperIcon.BackgroundImage = value;
            }
        }

        public String CaptionText
        {
            get
            {
                return this.m_lblCaption.Text;
            }
            set
            {
                // Each literal "/n" in the text becomes Environment.NewLine, so resource strings
                // can break the caption over lines. For example, "Select/nproduct" shows as two
                // lines. A null value throws.
                this.m_lblCaption.Text = value.Replace("/n", System.Environment.NewLine);
            }
        }

        public Font CaptionFont
        {
            get
            {
                return this.m_lblCaption.Font;
            }
            set
            {
                this.m_lblCaption.Font = value;
            }
        }
        
        public Color CaptionForeColor
        {
            get
            {
                return m_lblCaption.ForeColor;
            }
            set
            {
                m_lblCaption.ForeColor = value;
            }
        }

        #endregion Public properties
                               
        #region Protected properties

        /// <summary>
        /// Shared instance from Ressources.GetInstance. Derived pages use it for localized texts
        /// outside ApplyResources, as ARPMode does for its locked-by heading.
        /// </summary>
        protected Ressources m_Resources = Ressources.GetInstance();
        /// <summary>
        /// -1 means no language has been applied yet. Derived ApplyResources overrides compare
        /// against this value and store the ID they applied.
        /// </summary>
        protected int m_nCurrentLanguage = -1;

        #endregion Protected properties

        #region Protected methods
        #endregion Protected methods

        #region Control events
        #endregion Control events

        #region Constructors
        public BaseInstallCtrl()
        {
            InitializeComponent();
        }        
        #endregion Constructors

        #region IGuiBase

        public virtual string GetAddOnName()
        {
            return string.Empty;
        }

        public virtual Siemens.Automation.Setup.Core.CVersion GetAddOnVersion()
        {
            return new Siemens.Automation.Setup.Core.CVersion(string.Empty);
        }

        public virtual InstallerResult ProcessNotification(InstallerAction step, AddOnFormNotificationContext context, Object data)
        {
            // The default lets the workflow move to the next page with Success, whatever the step,
            // context or data.
            return new Siemens.Automation.Setup.Sia.Engine.InstallerResult(InstallerAction.NextPage, InstallerError.Success);
        }

        public virtual void ApplyResources(Ressources oResources)
        {
            // Accessible descriptions are set on every call. Fore colors are rewritten only when
            // both the OS version test and SystemInformation.HighContrast are true.
            TifLib.SetAccessibleDescriptions(this);

            if (System.Environment.OSVersion.Version.Major < 6) // XP or lower
            {
                if (System.Windows.Forms.SystemInformation.HighContrast)
                {
                    SetForeColorRecursive(this);
                }
                
            }

        }

        
        /// <summary>
        /// Walks depth-first through ctrl and every descendant. Only controls whose ForeColor
        /// equals SystemColors.ControlText are changed to black; any other color is kept.
        /// </summary>
        protected virtual void SetForeColorRecursive(Control ctrl)
        {
            if (ctrl != null && ctrl.ForeColor == SystemColors.ControlText)
            {
                ctrl.ForeColor = Color.Black;
            }
            foreach (Control childControl in ctrl.Controls)
            {           
                SetForeColorRecursive(childControl);
            }
        }
        

        /// <summary>
        /// Empty hooks that derived pages override for layout and for locking their inputs.
        /// </summary>
        public virtual void AlignControls()
        {
        }

        /// <summary>
        /// In some cases we have to disable all buttons and checkbox events. 
        /// </summary>
        public virtual void LockUserControls(bool bLockControls)
        {
        }

        #endregion IGuiBase

        /// <summary>
        /// Whenever the caption panel raises FontChanged, the label gets this control's Font, not
        /// the panel's.
        /// </summary>
        private void m_panCaption_FontChanged(object sender, EventArgs e)
        {
            this.m_lblCaption.Font = this.Font;
        }

        #region Events

        public event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;

        /// <summary>
        /// Raises the event only when at least one handler is attached; with no subscribers the
        /// call does nothing.
        /// </summary>
        protected void OnGuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
        {
            if (GuiCommunicationOccured != null)
            {
                GuiCommunicationOccured(sender, e);
            }
        }

        public void SendAddOnNotification(string strMessage)
        {
            AddOnNotifier notifier = new AddOnNotifier(InstallerAction.AddOnNotification, null, (object)strMessage);
        }
        #endregion Events

        #region Overrides
        
        public virtual bool IsFormVisible() // Override this method in your form if the form visibility is dynamically according internal logic
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Overrides

        /// <summary>
        /// Sets up the 566 by 558 control with an 84-pixel caption panel docked at the top and the
        /// content panel filling the rest. Derived InitializeComponent methods add to these panels,
        /// so this method has to run first, and the base constructor guarantees that.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panContent = new System.Windows.Forms.Panel();
            this.m_panCaption = new System.Windows.Forms.Panel();
            this.m_lblCaption = new System.Windows.Forms.Label();
            this.m_picLeftUpperIcon = new System.Windows.Forms.PictureBox();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.BackColor = System.Drawing.Color.Transparent;
            this.m_panContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panContent.Location = new System.Drawing.Point(0, 84);
            this.m_panContent.Name = "m_panContent";
            this.m_panContent.Size = new System.Drawing.Size(566, 474);
            this.m_panContent.TabIndex = 0;
            // 
            // m_panCaption
            // 
            this.m_panCaption.BackColor = System.Drawing.Color.Transparent;
            this.m_panCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.m_panCaption.Controls.Add(this.m_lblCaption);
            this.m_panCaption.Controls.Add(this.m_picLeftUpperIcon);
            this.m_panCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panCaption.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.m_panCaption.Location = new System.Drawing.Point(0, 0);
            this.m_panCaption.Name = "m_panCaption";
            this.m_panCaption.Size = new System.Drawing.Size(566, 84);
            this.m_panCaption.TabIndex = 0;
            this.m_panCaption.FontChanged += new System.EventHandler(this.m_panCaption_FontChanged);
            // 
            // m_lblCaption
            // 
            this.m_lblCaption.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblCaption.Location = new System.Drawing.Point(84, 13);
            this.m_lblCaption.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblCaption.Name = "m_lblCaption";
            this.m_lblCaption.Size = new System.Drawing.Size(445, 59);
            this.m_lblCaption.TabIndex = 0;
            this.m_lblCaption.Text = "Caption";
            // 
            // m_picLeftUpperIcon
            // 
            this.m_picLeftUpperIcon.BackColor = System.Drawing.Color.Transparent;
            this.m_picLeftUpperIcon.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.MM_Title;
            this.m_picLeftUpperIcon.Location = new System.Drawing.Point(13, 13);
            this.m_picLeftUpperIcon.Name = "m_picLeftUpperIcon";
            this.m_picLeftUpperIcon.Size = new System.Drawing.Size(48, 48);
            this.m_picLeftUpperIcon.TabIndex = 0;
            this.m_picLeftUpperIcon.TabStop = false;
            // 
            // BaseInstallCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.m_panContent);
            this.Controls.Add(this.m_panCaption);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "BaseInstallCtrl";
            this.Size = new System.Drawing.Size(566, 558);
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
