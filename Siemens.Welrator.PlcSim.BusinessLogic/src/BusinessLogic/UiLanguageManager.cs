/*
 * Holds the UI language string in a shared instance, empty until it is set. UiLanguageChanged is
 * raised with null arguments on every assignment, even when the value does not change.
 */
using System;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class UiLanguageManager
    {
        public static UiLanguageManager Instance = new UiLanguageManager();
        public EventHandler UiLanguageChanged;
        public String UiLanguage
        {
            get { return UiLanguageValue; } 
            set
            {
                UiLanguageValue = value;
                UiLanguageChanged?.Invoke(null, null);
            }
        }

        private String UiLanguageValue = String.Empty;
    }
}
