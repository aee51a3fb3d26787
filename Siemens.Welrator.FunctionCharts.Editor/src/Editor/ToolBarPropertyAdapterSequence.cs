using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics.DataBinding;
using System.Resources;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Adapter für die zugeordnete Sequence.
    /// </summary>
    class ToolBarPropertyAdapterSequence : ToolBarPropertyAdapterBase, IPropertyValidateValue
    {
        /// <summary>
        /// Der TypeConverter für die Sequence. Darüber wird sie in der Toolbar angezeigt.
        /// </summary>
        private class SequenceTypeConverter : StringConverter
        {
            // Kennung der Verlinkung Sequence -> SFC
            private const int SequenceToSfcLinkId = 11501;

            /// <summary>
            /// The chart whose links list the sequences; the links are queried again every time the
            /// standard values are requested.
            /// </summary>
            private IDomainObject m_Sfc;

            public SequenceTypeConverter(IDomainObject sfc)
            {
                m_Sfc = sfc;
            }
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                string[] valArray = null;
                int i = 0;

                // Ressourcendaten laden.
                string strSequenceEditor;
                // The label for the extra last entry comes from SfcEditor's resources under
                // "SequenceEditor".
                ResourceManager res = new ResourceManager(typeof(SfcEditor));
                strSequenceEditor = res.GetString("SequenceEditor");

                // Liste der zugeordneten Sequence wird als Converter-Liste genutzt.
                using (IDomainObjectCollection coll = m_Sfc.GetLinkedObjects(SequenceToSfcLinkId)) // Alle mit dieser SFC verknüpften Sequences holen
                {
                    if (coll != null)
                    {
                        // Im Array wird für jede Sequence ein Eintrag erstellt, in jeweils dem der Sequenzname gespeichert wird.
                        valArray = new string[coll.Count + 1];
                        foreach (IDomainObject seq in coll)
                        {
                            valArray[i++] = seq.Name;
                        }
                        valArray[i] = strSequenceEditor;
                    }
                    else
                    {
                        // With no collection, the list holds only the editor entry, so the combo
                        // box always offers at least one choice.
                        valArray = new string[1];
                        valArray[i] = strSequenceEditor;
                    }

                }
                return new TypeConverter.StandardValuesCollection(valArray);
            }
        }

        /// <summary>
        /// Der Editor über das Domainobject
        /// </summary>
        protected SfcEditor Editor
        {
            get
            {
                // Yields null when the view passed to the constructor is not an SfcEditor.
                // GetValue, SetValue and the event hookup below use it without a check.
                return base.Editor as SfcEditor;
            }
        }

        /// <summary>
        /// Konstruktur.
        /// </summary>
        /// <param name="editor">Der SfcEditor</param>
        /// <param name="sfc">Die SFC, sie enthält die Verlinkungsinformationen zu den Sequences</param>
        public ToolBarPropertyAdapterSequence(EsEditorView editor, IDomainObject sfc)
            : base(editor, "FunctionCharts.SequenceComboBox", new SequenceTypeConverter(sfc))
        {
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

        // Es wird ein string als Property erwartet.
        protected override Type GetPropertyType()
        {
            return typeof(string);
        }

        protected override bool IsReadOnly()
        {
            return false;
        }

        protected override void SetValueDirect(object value)
        {
            // Muss hier nicht geänderte werden, da die neu zugeordnete Sequence nicht in ihre SFC geschrieben wird, da die
            // SFC ihre Verlinkung automatisch aktualisiert.
        }

        protected override object GetValue()
        {
            // Die aktuelle Sequence des Editors holen.
            return Editor.GetSequence();
        }

        protected override void SetValue(object val)
        {
            // Vom Editor merken, dass die Toolbar eine neue Sequence gewählt hat.
            Editor.SetSequence(val);
        }

        protected override void InitChangeEvents()
        {
            Editor.SequenceChanged += new EventHandler(Editor_SequenceChanged);
        }

        protected override void RemoveChangeEvents()
        {
            // A new delegate instance still unhooks the handler added in InitChangeEvents, because
            // delegates compare equal by target and method.
            Editor.SequenceChanged -= new EventHandler(Editor_SequenceChanged);
        }

        // Eingaben in der Toolbar werden hier nicht überprüft.
        public bool ValidateValue(object inputValue, IErrorInfo errorInfo)
        {
            // Every input is accepted. The error info is reset to valid so that an earlier error
            // state does not stay on the toolbar field.
            bool inputOk = true;

            SequenceTypeConverter converter = ((IPropertyAdapter)this).TypeConverter as SequenceTypeConverter;

            errorInfo.ErrorState = ErrorState.Valid;
            errorInfo.ErrorDescription = "";

            return inputOk;
        }

        // Explizite Schnittstellenimplementierung, delegiert an ValidateValue.
        bool IPropertyValidateValue.ValidateValue(object inputValue, ITypeDescriptorContext typeContext, System.Globalization.CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            return ValidateValue(inputValue, errorInfo);
        }

        /// <summary>
        /// Zeigt per Event dem Toolbarcontrol die Änderung an dieser Property an.
        /// </summary>
        private void Editor_SequenceChanged(object sender, EventArgs e)
        {
            PropertyAdapterUpdateEventArgs eventArgs = new PropertyAdapterUpdateEventArgs();
            // These are the same notification arguments as in the zoom adapter's SetZoom.
            eventArgs.UpdateControlState = false;
            eventArgs.PropertyChangedReason = PropertyChangedReason.PasteBehavior;

            PropertyChange(eventArgs);
        }

        #endregion
    }
}
