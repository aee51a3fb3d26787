using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Resources;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// ZoomAdapter für die Zoombox in der Toolbar.
    /// </summary>
    class ToolBarPropertyAdapterZoom : ToolBarPropertyAdapterBase, IPropertyValidateValue
    {

        // TypeConverter für die Zoomproperty
        private class ZoomTypeConverter : StringConverter
        {
            /// <summary>
            /// Maps each fit mode to its localized label. The label text is both shown and compared
            /// against input in SetValue and ValidateValue, so input must match it exactly and
            /// case-sensitively.
            /// </summary>
            private Dictionary<FitZoomMode, string> m_FixValues;
            public Dictionary<FitZoomMode, string> FixValues
            {
                get
                {
                    return m_FixValues;
                }
            }

            public ZoomTypeConverter(int editorType)
            {
                ResourceManager res = new ResourceManager(typeof(Siemens.Welrator.FunctionCharts.Editor.EsEditorView));

                m_FixValues = new Dictionary< FitZoomMode, string>();
                m_FixValues.Add(FitZoomMode.Screen, res.GetString("ZoomFitToScreen"));
                m_FixValues.Add(FitZoomMode.Width, res.GetString("ZoomFitToWidth"));
                m_FixValues.Add(FitZoomMode.Height, res.GetString("ZoomFitToHeight"));

            }

            // Standard-Selektionswerte der fertig eingestellten Zoomstufen für die Toolbar zusammenstellen.
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Seven fixed percentages come first, then the three fit labels in FitPage,
                // FitWidth, FitHeight order. The percentages use the "N %" form that GetIntValue
                // strips back to N.
                String[] valArray = new String[10] { "20 %", "50 %", "75 %", "100 %", "125 %", "150 %", "200 %", m_FixValues[FitZoomMode.Screen], m_FixValues[FitZoomMode.Width], m_FixValues[FitZoomMode.Height] };
                return new TypeConverter.StandardValuesCollection(valArray);
            }
        }

        int m_EditorType;

        /// <summary>
        /// Konstruktur.
        /// </summary>
        /// <param name="editor">SfcEditor</param>
        /// <param name="editorType">Bestimmt den erlaubten Wertebereich: 10-200, 20-400 oder keiner</param>
        public ToolBarPropertyAdapterZoom(EsEditorView editor, int editorType)
            :base(editor, "FunctionCharts.ZoomComboBox", new ZoomTypeConverter(editorType))
        {
            m_EditorType = editorType;
        }

        
        #region ToolBarPropertyAdapterBase Members

        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        // Zoom muss ein Prozenwert sein, der als String interpretiert wird.
        protected override Type GetPropertyType()
        {
            return typeof(String);
        }

        // Der Zoom kann in der Toolbar geändert werden.
        protected override bool IsReadOnly()
        {
            return false;
        }

        protected override void SetValueDirect(object value)
        {
            // Spezialfunktion, wird hier nicht gebraucht.
        }

        // Liefert das Zoomproperty, repräsentierbar als String.
        protected override object GetValue()
        {
            String zoomValue;
            if (Editor.GetZoomMode() == FitZoomMode.None)
            {
                // Rounds the factor to the nearest whole percent. For example, 0.756 gives 75.6 +
                // 0.5 = 76.1, shown as "76 %", and 1.0 gives "100 %".
                zoomValue = (Int32)(Editor.GetZoom() * 100f + 0.5f) + " %";
            }
            else
            {
                String fixString;
                ZoomTypeConverter converter = ((IPropertyAdapter)this).TypeConverter as ZoomTypeConverter;
                // A fit mode without a label falls back to the rounded numeric percentage.
                if (!converter.FixValues.TryGetValue(Editor.GetZoomMode(), out fixString))
                {
                    zoomValue = (Int32)(Editor.GetZoom() * 100f + 0.5f) + " %";
                }
                else
                {
                    zoomValue = fixString;
                }
            }
            return zoomValue;
        }

        // Eingabe in der Toolbar vornehmen.
        protected override void SetValue(object val)
        {
            int zoomValue;
            String errorId = null;
            FitZoomMode zoomMode = FitZoomMode.None;
            ZoomTypeConverter converter = ((IPropertyAdapter)this).TypeConverter as ZoomTypeConverter;

            // "fixed Values" (z.B. Fit To Screen) sind vordefiniert und direkt repräsentierbar.
            foreach (KeyValuePair<FitZoomMode, string> pair in converter.FixValues)
            {
                // A matching label selects its fit mode and skips the numeric parse below.
                if (val.ToString() == pair.Value)
                {
                    zoomMode = pair.Key;
                    Editor.SetZoom(zoomMode); // User hat FitToScreen, FitToWidth oder FitToHeight gewählt 
                    break;
                }
            }

            // Input that does not parse is ignored here and its error id is discarded. SetValue
            // checks no range; that is done only in ValidateValue.
            if (zoomMode == FitZoomMode.None && GetIntValue(val, out zoomValue, ref errorId))
            {
               // For example, "150 %" parses to 150 and sets a factor of 1.5.
               Editor.SetZoom((float)zoomValue / 100);  // Ansonsten muss klassischer Prozentwert geändert werden.          
            } 
        }

        protected override void InitChangeEvents()
        {
            return;
        }

        protected override void RemoveChangeEvents()
        {
            return;
        }

        // Überprüft die Eingabe in der Toolbar auf ihre Gültigkeit
        public bool ValidateValue(object inputValue, IErrorInfo errorInfo)
        {
            int zoomValue;
            int lowBound, upBound;
            bool inputOk = false;
            string strErrorId = null;
            ZoomTypeConverter converter = ((IPropertyAdapter)this).TypeConverter as ZoomTypeConverter;

            // Umrechnen in Int, falls als String eingegeben, Fehlermeldung entsprechend umwandeln.
            // zoomValue in Anzeige weitergeben, strErrorId wird durch das Umrechnen gesetzt.
            // Falls ein fixed Value gewählt wurde, brauchen die Werte nicht überprüft zu werden.
            foreach (KeyValuePair<FitZoomMode, string> pair in converter.FixValues)
            {
                if (inputValue.ToString() == pair.Value)
                {
                    // Fit labels are valid for every editor type and skip the range check.
                    return true;
                }
            }
            if (GetIntValue(inputValue, out zoomValue, ref strErrorId))
            {
                // Bereichsprüfung ob im Wertebereich gibt einen speziellen Fehler.
                switch(m_EditorType)
                {
                    // Editor type 10 allows 10 to 200 and type 11 allows 20 to 400. Any other type
                    // leaves both bounds at 0, so only 0 passes.
                    case 10:
                        lowBound    = 10;
                        upBound     = 200;
                        break;
                    case 11:
                        lowBound = 20;
                        upBound = 400;
                        break;
                    default:
                        lowBound = 0;
                        upBound = 0;
                        break;
                }

                // Both bounds are inclusive: for type 10, both 10 and 200 pass, and 201 gives
                // MsgValueHigh.
                if (zoomValue < lowBound)
                {
                    strErrorId = "MsgValueLow";
                }
                else if (zoomValue > upBound)
                {
                    strErrorId = "MsgValueHigh";
                }
                else
                {
                    inputOk = true;
                }
            }
            else if (strErrorId == null) // Nachricht von GetIntValue ("MsgValueInvalid" bzw. "MsgValueNotConvertibel") wird weiter propagiert.
            {
                strErrorId = "MsgValueInvalid";
            }

            // Alle Fehlerfälle in Fehlermnachricht umwandeln.
            if (inputOk || strErrorId == null)
            {
                errorInfo.ErrorState = ErrorState.Valid;
                errorInfo.ErrorDescription = "";
            }
            else
            {
                // The message text is resolved by id from CfcEditor's resources.
                MultiLanguageString message = new MultiLanguageString(strErrorId, typeof(CfcEditor));
                errorInfo.ErrorState = ErrorState.InvalidValue;
                errorInfo.ErrorDescription = message.ToString();
            }
            return inputOk;
        }

        // Explizite Schnittstellenimplementierung, delegiert an ValidateValue.
        bool IPropertyValidateValue.ValidateValue(object inputValue, ITypeDescriptorContext typeContext, System.Globalization.CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            return ValidateValue(inputValue, errorInfo);
        }

        #endregion

        /// <summary>
        /// Zeigt per Event dem Toolbarcontrol die Änderung an dieser Property an.
        /// </summary>
        internal void SetZoom(float zoomFactor)
        {
            PropertyAdapterUpdateEventArgs eventArgs = new PropertyAdapterUpdateEventArgs();
            eventArgs.UpdateControlState = false;
            eventArgs.PropertyChangedReason = PropertyChangedReason.PasteBehavior;

            PropertyChange(eventArgs);
        }

        // Helper-Methode um den Wert aus der Toolbar in einen Int umzuwandeln.
        // Alles ab dem ersten Leerzeichen (z.B. " %") wird vor der Umwandlung abgeschnitten.
        private bool GetIntValue(object inValue, out int outValue, ref string errorId)
        {
            bool convertOk = true;
            // outValue stays -1 whenever the conversion fails.
            outValue = -1;

            try
            {
                // Expects a non-null string. Other input throws exceptions that the catch blocks
                // below do not handle.
                string valStr = (String)inValue;
                int idx = valStr.IndexOf(' ');
                // The cut is made only when the space is not the first character, e.g. "75 %"
                // becomes "75". With a leading space the whole string goes to Convert.ToInt32,
                // which accepts surrounding white space.
                if (idx > 0)
                {
                    valStr = valStr.Substring(0, idx);
                }

                outValue = System.Convert.ToInt32(valStr);
            }
            catch (ArgumentException)       // Parameter nicht auswertbar.
            {
                errorId = "MsgValueInvalid";
                convertOk = false;
            }
            catch (OverflowException)      // Wert passt nicht in Int-Datentyp (zu groß oder zu klein).
            {
                errorId = "MsgValueNotConvertibel";
                convertOk = false;
            }
            catch (FormatException)       // Leerstring oder Format der Zahl.
            {
                errorId = "MsgValueFormatError";
                convertOk = false;
            }

            return convertOk;
        }
    }
}
