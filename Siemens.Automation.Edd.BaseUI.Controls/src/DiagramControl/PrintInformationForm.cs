/*
 * Builds a fixed-size modal dialog in code and gives callers two results to read after it closes.
 * InfoText is captured once, when the form closes, while AllowShow reads the check box each time
 * it is asked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Asks for the text printed below the chart. OK keeps the entered text, Cancel prints none.
    /// Clearing "ask again" keeps the dialog from showing on later prints (AllowShow).
    /// </summary>
    internal class PrintInformationForm : Form
    {
        private readonly TextBox m_infoTextBox = new TextBox();
        private readonly CheckBox m_askAgain = new CheckBox();
        /// <summary>
        /// Starts empty, so InfoText gives "" if it is read before the dialog has closed.
        /// </summary>
        private string m_infoText = "";

        public PrintInformationForm()
        {
            this.Text = ResourceStrings.CAPTION_PRINTDIALOG;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(320, 190);

            Label request = new Label();
            request.Text = ResourceStrings.REQUEST_PRINTINFORMATION;
            request.Location = new Point(10, 10);
            request.Size = new Size(300, 20);

            m_infoTextBox.Multiline = true;
            m_infoTextBox.Location = new Point(10, 35);
            m_infoTextBox.Size = new Size(300, 80);

            m_askAgain.Text = ResourceStrings.QUESTION_INFORMATION_AGAIN;
            // Starts checked, so AllowShow stays true unless the user clears the box.
            m_askAgain.Checked = true;
            m_askAgain.Location = new Point(10, 120);
            m_askAgain.Size = new Size(300, 24);

            Button ok = new Button();
            ok.Text = ResourceStrings.CAPTION_OK;
            // A button with a DialogResult closes the modal dialog with that result.
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(154, 155);
            Button cancel = new Button();
            cancel.Text = ResourceStrings.CAPTION_CANCEL;
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(235, 155);

            // Enter presses OK and Esc presses Cancel.
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { request, m_infoTextBox, m_askAgain, ok, cancel });
        }

        /// <summary>
        /// False once the user cleared "ask again".
        /// </summary>
        public bool AllowShow
        {
            get { return m_askAgain.Checked; }
        }

        public string InfoText
        {
            get { return m_infoText; }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close other than OK, including the title-bar close box, gives an empty text.
            m_infoText = this.DialogResult == DialogResult.OK ? m_infoTextBox.Text : "";
            base.OnFormClosed(e);
        }
    }
}
