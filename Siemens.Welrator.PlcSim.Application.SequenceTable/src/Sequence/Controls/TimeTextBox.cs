/*
 * A two-character text box that starts at "00" and accepts only digits and Backspace when typed on
 * the keyboard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    public sealed partial class TimeTextBox : TextBox
    {
        
        public TimeTextBox()
        {
            InitializeComponent();
            this.MaxLength = 2;
            this.Text = "00";
        }

        /// <summary>
        /// Adding the box to the container ties its disposal to the owner's components container.
        /// </summary>
        public TimeTextBox(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
            this.MaxLength = 2;
            this.Text = "00";
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // only digits are allowed
            if (!Char.IsDigit(e.KeyChar)
                && e.KeyChar != Convert.ToChar(Keys.Back))
            {
                // Marking the key as handled stops the base class from inserting the character.
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }
    }
}
