/*
 * Two values, Accepted and NotAccepted, numbered 0 and 1 by declaration order.
 */
using System.Windows.Forms;


using Siemens.Automation.Setup.Sia.Gui.Controls.Helper;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public enum LicenseImageIndex
    {
        Accepted,
        NotAccepted    
    }
}
