/*
 * Builds the banner for one message. The message text goes into the text block, and the message
 * type picks the background colour: red for errors, orange for warnings.
 */
using System.Windows.Controls;
using System.Windows.Media;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{
    /// <summary>
    /// The banner that shows one message, coloured by its type.
    /// </summary>
    public partial class FehlerBox : UserControl
    {
        public FehlerBox(Fehlertext fehlertext)
        {
            InitializeComponent();
            Meldung.Text = fehlertext.text;
            switch (fehlertext.type)
            {
                case MessageType.Error:
                    Rahmen.Background = Brushes.IndianRed;
                    break;
                case MessageType.Warning:
                    Rahmen.Background = Brushes.Orange;
                    break;
                // Any other type, Info included, falls back to light steel blue.
                default:
                    Rahmen.Background = Brushes.LightSteelBlue;
                    break;
            }
        }
    }
}
