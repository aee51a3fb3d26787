using System;
using Siemens.Automation.CommonServices.SettingsService;

using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using System.Drawing;
using System.Collections.Generic;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    /// Applies the text editor's colour, font, keyword casing, line number and operand browser
    /// settings to a ViewControl. It follows keyword highlighting changes until disposed.
    /// </summary>
    internal class DrawTools : IDisposable
    {
        #region fields

        /// <summary>
        /// Maps each colour setting key to the DrawStyleList indexes written by
        /// LoadTextColorSettings; the two must list the same indexes.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<int>> m_ColorDictionary = new Dictionary<string, IEnumerable<int>>();
        private IPLIDrawSettings m_DrawSettings;
        private readonly ISettingsService m_SettingsService;
        private readonly ViewControl m_TextualViewControl;
        private bool m_Disposed;

        #endregion fields

        #region properties
        /// <summary>
        /// Reads the view's current draw settings, which after Apply are m_DrawSettings.
        /// </summary>
        private IPLIDrawSettings DrawSettings
        {
            get
            {
                return m_TextualViewControl.DrawSettings;
            }
        }

        private ISettingsService SettingsService
        {
            get
            {
                return m_SettingsService;
            }
        }

        #endregion properties

        internal DrawTools(ViewControl viewControl, ISettingsService settingsService)
        {
            if (viewControl == null)
            {
                throw new ArgumentNullException("viewControl");
            }
            if (settingsService == null)
            {
                throw new ArgumentNullException("settingsService");
            }
            this.m_DrawSettings = new PLIDrawSettings();
            m_TextualViewControl = viewControl;
            m_SettingsService = settingsService;

            // Only keyword highlighting is followed live; the other settings are read once through
            // Apply. The handler is removed in Dispose.
            SettingsService.AddSettingChangedEventHandler("Welrator/Lang/Frame/SCL/KeywordHighlighting", OnKeywordHighlightingChanged);
            // Apply runs after all fields are assigned, because InitializeSettings reads both the
            // service and the view.
            Apply();

        }

        #region private helper methods
        private void Apply()
        {
            if (m_ColorDictionary.Count == 0)
            {
                InitializeColorDictionary();
            }
            // The view gets this instance before the settings load, so the colour writes that
            // follow land on it.
            m_TextualViewControl.DrawSettings = m_DrawSettings;
            InitializeSettings();
        }

        private void InitializeSettings()
        {
            LoadTextColorSettings();
            UpdateFontSettings();
            UpdateKeywordHighlightingSettings();
            UpdateShowLineNumbersSettings();
            UpdateAutomaticOperandBrowserSettings();
        }

        private void LoadTextColorSettings()
        {
            if (SettingsService == null)
            {
                return;
            }
            // One setting colours several style slots. Changing a slot here also means changing
            // InitializeColorDictionary.
            Color value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/Text");
            m_TextualViewControl.DrawSettings.DrawStyleList[1].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[9].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[30].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[29].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/Comment");
            m_TextualViewControl.DrawSettings.DrawStyleList[3].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[4].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/Keyword");
            m_TextualViewControl.DrawSettings.DrawStyleList[7].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[8].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[10].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/Operation");
            m_TextualViewControl.DrawSettings.DrawStyleList[11].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/Tag");
            m_TextualViewControl.DrawSettings.DrawStyleList[13].ForeColor = value;
            m_TextualViewControl.DrawSettings.DrawStyleList[28].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/SystemFunction");
            m_TextualViewControl.DrawSettings.DrawStyleList[17].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/StandardFunction");
            m_TextualViewControl.DrawSettings.DrawStyleList[16].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/ConstantTag");
            m_TextualViewControl.DrawSettings.DrawStyleList[20].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/ConstantNumber");
            m_TextualViewControl.DrawSettings.DrawStyleList[18].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/ConstantString");
            m_TextualViewControl.DrawSettings.DrawStyleList[19].ForeColor = value;

            value = SettingsService.GetValue<Color>("General/TextEditors/Font/Colors/FormalParameters");
            m_TextualViewControl.DrawSettings.DrawStyleList[21].ForeColor = value;
        }
        #endregion private helper methods
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed == true)
            {
                return;
            }

            if (disposing)
            {
                // The handler is unsubscribed before the draw settings are disposed, so a later
                // setting change cannot reach them. The view's reference is then cleared.
                SettingsService.RemoveSettingChangedEventHandler("Welrator/Lang/Frame/SCL/KeywordHighlighting", OnKeywordHighlightingChanged);

                if (m_DrawSettings != null)
                {
                    ((IDisposable)m_DrawSettings).Dispose();
                    m_DrawSettings = null;
                }

                if (m_TextualViewControl != null)
                {
                    m_TextualViewControl.DrawSettings = null;
                }

                m_Disposed = true;
            }
        }
        #endregion IDisposable Members

        private void InitializeColorDictionary()
        {

            m_ColorDictionary.Add("General/TextEditors/Font/Colors/Text", new List<int> { 1, 9, 30, 29 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/Comment", new List<int> { 3, 4 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/Tag", new List<int> { 13, 28 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/Keyword", new List<int> { 7, 8, 10 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/Operation", new List<int> { 11 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/SystemFunction", new List<int> { 17 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/StandardFunction", new List<int> { 16 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/ConstantTag", new List<int> { 20 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/ConstantNumber", new List<int> { 18 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/ConstantString", new List<int> { 19 });
            m_ColorDictionary.Add("General/TextEditors/Font/Colors/FormalParameters", new List<int> { 21 });
        }

        private void UpdateFontSettings()
        {
            if (SettingsService == null)
            {
                return;
            }

            var newFontFamily = SettingsService.GetValue<string>("General/TextEditors/Font/Family");
            var newFontSize = SettingsService.GetValue<int>("General/TextEditors/Font/Size");

            // The font is rebuilt only when the family or the size actually differs from the
            // current draw settings.
            if (newFontFamily.Equals(DrawSettings.FontFamily.ToString()) && newFontSize == DrawSettings.FontSize)
            {
                return;
            }

            float scaleFactor = m_TextualViewControl.ScaleFactor;

            // A zero scale factor is treated as 1 so the font size never becomes zero. For
            // example, size 10 with factor 1.25 gives 12.5 points.
            if (Math.Abs(scaleFactor - 0) < double.Epsilon)
            {
                scaleFactor = 1;
            }

            // Only a change with both a family and a size re-measures and resizes the view. A
            // family-only or size-only change keeps the other part from the current font.
            if (!string.IsNullOrEmpty(newFontFamily) && newFontSize > 0)
            {
                m_TextualViewControl.Font = new Font(newFontFamily, newFontSize * scaleFactor);
                m_TextualViewControl.ReinitMeasurer();
                m_TextualViewControl.ResizeTextView();
            }
            else if (!string.IsNullOrEmpty(newFontFamily))
            {
                m_TextualViewControl.Font = new Font(newFontFamily, m_TextualViewControl.Font.SizeInPoints * scaleFactor);
            }
            else if (newFontSize > 0)
            {
                m_TextualViewControl.Font = new Font(m_TextualViewControl.Font.FontFamily, newFontSize * scaleFactor);
            }
        }

        private void OnKeywordHighlightingChanged(object sender, SettingChangedEventArgs scea)
        {
            UpdateKeywordHighlightingSettings();
        }

        private void UpdateKeywordHighlightingSettings()
        {
            if (SettingsService == null)
            {
                return;
            }
            var selectedValue = SettingsService.GetValue<int>("Welrator/Lang/Frame/SCL/KeywordHighlighting");
            // Values 1 to 3 map to off, lower case and upper case; any other value leaves the
            // casing as it is.
            switch (selectedValue)
            {
                case 1:
                    m_TextualViewControl.TestLogic.KwCasing = PLLKwCasing.Off;
                    break;
                case 2:
                    m_TextualViewControl.TestLogic.KwCasing = PLLKwCasing.LowerCase;
                    break;
                case 3:
                    m_TextualViewControl.TestLogic.KwCasing = PLLKwCasing.UpperCase;
                    break;
            }
        }

        private void UpdateShowLineNumbersSettings()
        {
            m_TextualViewControl.ShowLinenumbers = SettingsService.GetValue<bool>("Welrator/Lang/Frame/SCL/ShowLineNumbers");
        }

        /// <summary>
        /// Updates the automatic operand browser settings.
        /// </summary>
        private void UpdateAutomaticOperandBrowserSettings()
        {
            m_TextualViewControl.ShowIntellisense = SettingsService.GetValue<bool>("Welrator/Lang/Frame/DisplaySettings/AutomaticOperandBrowser");
        }
    }
}
