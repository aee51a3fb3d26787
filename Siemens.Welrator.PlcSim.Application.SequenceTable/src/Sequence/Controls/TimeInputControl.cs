/*
 * A user control that collects a signed time offset from four two-digit boxes and a sign button.
 * Callers read the hh:mm:ss.ms text from GetTime and the sign from GetSign, separately.
 */
using System.Text;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Sequence.Controls
{
    public partial class TimeInputControl : UserControl
    {
        public TimeInputControl()
        {
            InitializeComponent();
            lblTimeDelay.Text = Resource.DelayTimeLabelText + ":";
        }

        /// <summary>
        /// Writes "00" back into any empty box, so reading the time also changes what the fields
        /// show.
        /// </summary>
        private void ValidateTime()
        {
            if (string.IsNullOrEmpty(tHour.Text))
            {
                tHour.Text = "00";
            }

            if (string.IsNullOrEmpty(tMinute.Text))
            {
                tMinute.Text = "00";
            }

            if (string.IsNullOrEmpty(tSec.Text))
            {
                tSec.Text = "00";
            }

            if (string.IsNullOrEmpty(tMsec.Text))
            {
                tMsec.Text = "00";
            }
        }

        /// <summary>
        /// Left-pads a single character with a zero; longer text passes through unchanged, since
        /// each box holds at most two characters.
        /// </summary>
        private string Validator( string txt)
        {
            if(string.IsNullOrEmpty(txt))
            {
                return "00";
            }

            if(txt.Length == 1)
            {
                return "0"+txt;
            }

            return txt;
        }

        public string GetTime()
        {
            ValidateTime();
            // Example: boxes holding 5, 30, empty and 7 give 05:30:00.07.
            var sb = new StringBuilder();
            sb.Append(Validator(tHour.Text));
            sb.Append(":");
            sb.Append(Validator(tMinute.Text));
            sb.Append(":");
            sb.Append(Validator(tSec.Text));
            sb.Append(".");
            sb.Append(Validator(tMsec.Text));
            return sb.ToString();
        }

        public string GetSign()
        {
           return  btnSign.Text;
        }

        /// <summary>
        /// Toggles between + and -; any other text is left as it is.
        /// </summary>
        private void btnSign_Click(object sender, System.EventArgs e) {
            if (btnSign.Text == "+") {
                btnSign.Text =  "-";

            }else if (btnSign.Text == "-") {
                btnSign.Text = "+";
            }
        }
    }
}
