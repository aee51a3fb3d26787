using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    partial class SimTableDetailsViewHost
    {
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
