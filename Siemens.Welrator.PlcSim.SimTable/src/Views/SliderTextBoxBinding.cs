/*
 * Links a LazyAdapter value and a TextBox in both directions. Bind hooks the events and shows the
 * current value at once. When the box is validated, its text is parsed by the adapter's
 * TypeConverter and written back, and each adapter change is formatted back into the text.
 * Pressing Return moves focus to the next control, and Dispose unhooks every handler and disposes
 * the adapter.
 */
using System;
using System.Windows.Forms;
using Siemens.Welrator.PlcSim.SimTable.Adapters;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    internal class SliderTextBoxBinding : IDisposable
    {
        private readonly LazyAdapter Adapter;
        private readonly TextBox TextBox;

        public SliderTextBoxBinding(LazyAdapter lazyAdapter, TextBox textBox)
        {
            this.Adapter = lazyAdapter;
            this.TextBox = textBox;
        }

        public void Dispose()
        {
            this.TextBox.KeyUp -= OnKeyUp;
            this.TextBox.Validated -= WriteValue;

            this.Adapter.PropertyChanged -= ReadValue;
            this.Adapter.Dispose();
        }

        public void Bind()
        {
            this.TextBox.KeyUp += OnKeyUp;
            this.TextBox.Validated += WriteValue;

            this.Adapter.PropertyChanged += ReadValue;
            // Fills the box right away, since the PropertyChanged handler only reacts to later
            // changes.
            ReadValue(null, null);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                SelectNextControl(sender);
        }

        private static void SelectNextControl(object sender)
        {
            var ctrl = (Control) sender;
            // Moves forward in tab order among tab stops, entering nested controls and wrapping
            // past the last one, which lets WinForms validation run on the box being left.
            ctrl.Parent.SelectNextControl(ctrl, true, true, true, true);
        }

        private void WriteValue(object sender, EventArgs e)
        {
            var value = this.Adapter.TypeConverter.ConvertFromString(this.TextBox.Text);
            this.Adapter.PropertyValue = value;
        }

        private void ReadValue(object sender, Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            var value = this.Adapter.PropertyValue;
            var stringrep = this.Adapter.TypeConverter.ConvertToString(value);
            this.TextBox.Text = stringrep;
        }
    }
}
