/*
 * Carries one message from the setup GUI to whoever handles it. Type says what happened, and only
 * the properties relevant to that type are filled; the rest keep their defaults. frmBase raises
 * these arguments through its GuiCommunicationOccured event via OnGuiCommunicationOccured.
 * ToString turns an instance into a one-line text built from the type, the optional
 * CommunicationObject, fields specific to the type and any attached error.
 */
using System;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public class GuiCommunicationEventArgs : EventArgs
    {
        /// <summary>
        /// These are the kinds of message. undef is first, so it has value 0 and is what Type holds
        /// when never set; ToString then returns just "undef" plus any object or error suffixes.
        /// </summary>
        public enum EventType
        {
            undef,
            Maintenance,
            Navigation,
            ValidateInstallDir,
            SetupLanguageChanged,
            ProductLanguageChanged,
            ProductSelectionChanged,
            InstallDirChanged,
            AllEulasAccepted,
            SeConAccepted,
            EulaDenied,
            DisplayEulaEvent,
            RunnigProcesses,
            TransferLicense,
            TransferLicenseFailed,
            ChangeMaintenance,
            Retry,
            Reboot,
            Skip,
            ManualTransfer,
            SaveRecordInit,
            SaveRecordForced,
            SaveRecordSuccessfull,
            SaveRecordFailed,
            SaveRecordButton,
            EnableBackButton
        }

        private Siemens.Automation.Setup.Sia.Gui.Controls.NavigationDirection m_eNavDirection;
        private Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance.MaintenanceMode m_eMaintenanceMode;
        private Siemens.Automation.Setup.Sia.Engine.RebootAction m_Reboot;
        private bool m_RebootChecked;
        private bool m_bAcceptSecon;
        private ErrorInfo m_oError;

        private EventType m_eType;
        /// <summary>
        /// This is an untyped payload whose meaning depends on Type. ToString appends its text in
        /// parentheses whenever it is not null.
        /// </summary>
        private object m_oCommunicationObject;

        #region Properties

        /// <summary>
        /// Gets or sets the communication object.
        /// </summary>
        /// <value>The communication object.</value>
        public object CommunicationObject
        {
            get { return m_oCommunicationObject; }
            set { m_oCommunicationObject = value; }
        }

        /// <summary>
        /// Gets or sets the nav direction.
        /// </summary>
        /// <value>The nav direction.</value>
        public Siemens.Automation.Setup.Sia.Gui.Controls.NavigationDirection NavDirection
        {
            get { return m_eNavDirection; }
            set { m_eNavDirection = value; }
        }

        /// <summary>
        /// Gets or sets the maintenance mode.
        /// </summary>
        /// <value>The maintenance mode.</value>
        public Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance.MaintenanceMode MaintenanceMode
        {
            get { return m_eMaintenanceMode; }
            set { m_eMaintenanceMode = value; }
        }

        /// <summary>
        /// Gets or sets the reboot mode.
        /// </summary>
        /// <value>The reboot mode.</value>
        public Siemens.Automation.Setup.Sia.Engine.RebootAction RebootMode
        {
            get { return m_Reboot; }
            set { m_Reboot = value; }
        }

        /// <summary>
        /// ToString reports this flag next to RebootMode, but only when Type is Reboot.
        /// </summary>
        public bool RebootChecked
        {
            get { return m_RebootChecked; }
            set { m_RebootChecked = value; }
        }

        public bool AcceptSecon
        {
            get { return m_bAcceptSecon; }
            set { m_bAcceptSecon = value; }
        }


        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EventType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        public ErrorInfo Error
        {
            get { return m_oError; }
            set { m_oError = value; }
        }
        #endregion


        #region ToString
        /// <summary>
        /// The text is built in three steps: the type name with an optional object suffix, then
        /// type-specific fields, then an optional error suffix. For example, Type Navigation with
        /// no object and no error gives "Navigation Direction(&lt;NavDirection&gt;)".
        /// </summary>
        public override string ToString()
        {
            string retVal;
            retVal = this.Type.ToString();
            retVal += (this.CommunicationObject != null) ? " (" + this.CommunicationObject.ToString() + ")" : "";

            switch (this.Type)
            {
                case GuiCommunicationEventArgs.EventType.Navigation:
                    retVal += " Direction(" + this.NavDirection.ToString() + ")";
                    break;
                case GuiCommunicationEventArgs.EventType.Maintenance:
                    retVal += " MaintenanceMode(" + this.MaintenanceMode.ToString() + ")";
                    break;
                // ChangeMaintenance replaces the text built so far instead of appending to it, so
                // the type name and object prefix are dropped. It also calls
                // CommunicationObject.ToString() without a null check, so this type needs
                // CommunicationObject to be set, or a NullReferenceException is thrown.
                case GuiCommunicationEventArgs.EventType.ChangeMaintenance:
                    retVal = "EnableNextButton(" + this.CommunicationObject.ToString() + ")";
                    break;
                case GuiCommunicationEventArgs.EventType.Reboot:
                    retVal += " RebootMode(" + this.RebootMode.ToString() + ")";
                    retVal += " RebootChecked(" + this.RebootChecked.ToString() + ")";
                    break;
                case GuiCommunicationEventArgs.EventType.SeConAccepted:
                    retVal += " AcceptSecon(" + this.AcceptSecon.ToString() + ")";
                    break;
                // undef and all other types not listed add no type-specific fields.
                case GuiCommunicationEventArgs.EventType.undef:
                default:
                    break;
            }

            // The error suffix is added after the switch, so it is kept even when
            // ChangeMaintenance has replaced the rest of the text.
            retVal += (this.Error != null) ? " Error(" + this.Error.ToString() + ")" : "";

            return retVal;
        }   
        #endregion
    }
}
