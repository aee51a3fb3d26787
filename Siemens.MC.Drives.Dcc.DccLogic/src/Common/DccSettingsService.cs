/*
 * Keeps one boolean view setting, whether pins show their name or their parameter, in the settings
 * service. That service is loaded from the working context on first use and then cached. Toggling
 * flips the stored value and then raises SettingsChanged.
 */
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal class DccSettingsService : AbstractDlcBase, IDccSettingsService
    {
        private const string s_ShowPinNameOrParameter = "DccView/ShowPinNameOrParameter";

        public event EventHandler SettingsChanged;

        private ISettingsService m_SettingsService;
        private ISettingsService SettingsService
        {
            get
            {
                if (m_SettingsService == null)
                {
                    m_SettingsService = Utilities.LoadService<ISettingsService>(WorkingContext);
                }
                return m_SettingsService;
            }
        }

        public bool ShowPinName
        {
            get
            {
                // A setting that does not exist reads as false, so the first toggle stores true.
                return SettingsService.SettingExists(s_ShowPinNameOrParameter) && SettingsService.GetValue<bool>(s_ShowPinNameOrParameter);
            }
            private set
            {
                SettingsService.SetValue<bool>(s_ShowPinNameOrParameter, value);
            }
        }

        public void TogglePinNameOrParameter()
        {
            ShowPinName = !ShowPinName;
            // Raised after the value is written, so handlers see the new state.
            SettingsChanged?.Invoke(this, new EventArgs());
        }
    }
}
