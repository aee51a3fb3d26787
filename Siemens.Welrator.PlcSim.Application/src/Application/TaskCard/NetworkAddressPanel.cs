/*
 * Flow panel that lists the device's network addresses, one row per address, labelled X1, X2 and
 * so on. Every DeviceAddress change throws away all rows and rebuilds them from AllAddresses. When
 * the event arrives on a non-UI thread, the rebuild is first posted to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Panel = Siemens.Automation.UI.Controls.Panel;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class NetworkAddressPanel : FlowLayoutPanel
    {
        private readonly DeviceAddress Address;

        public NetworkAddressPanel(DeviceAddress address)
        {
            Address = address;
            Address.PropertyChanged += OnAddressChanged;
            GenerateNetworkLabels();
        }

        private void OnAddressChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(GenerateNetworkLabels));
                return;
            }

            GenerateNetworkLabels();
        }

        private void GenerateNetworkLabels()
        {
            // Children are disposed, not just removed, so the old labels and panels release their
            // handles. The list is copied first because disposing a child removes it from
            // Controls.
            foreach (var widget in Controls.Cast<Control>().ToList())
                widget?.Dispose();
            Controls.Clear();

            var count = 0;
            foreach (var deviceAddr in Address.AllAddresses)
            {
                // Numbering starts at 1 and follows the order of AllAddresses; the number becomes
                // the X label text and part of the control names.
                count++;
                var panel = CreateNetworkLabel(count, deviceAddr);
                Controls.Add(panel);
            }
        }

        private Panel CreateNetworkLabel(int interfaceNumber, string addr)
        {
            var interfaceLabel = new Siemens.Automation.UI.Controls.Label()
            {
                AutoSize = true,
                Font = Font,
                Location = new System.Drawing.Point(10, 2),
                Name = $"interfaceLabel{interfaceNumber}",
                Size = new System.Drawing.Size(78, 16),
                Text = $"X{interfaceNumber}"
            };

            var addressLabel = new Siemens.Automation.UI.Controls.Label()
            {
                AutoSize = true,
                Font = Font,
                Location = new System.Drawing.Point(96, 2),
                Name = $"addressLabel{interfaceNumber}",
                Size = new System.Drawing.Size(120, 16),
                Text = addr,
                TextAlign = System.Drawing.ContentAlignment.MiddleRight
            };

            // Worked example for the first address (interfaceNumber 1): y = 13 + 20 - 1 = 32. The
            // row is named addressPanel0 and holds interfaceLabel1 reading X1, plus addressLabel1
            // with the address right-aligned.
            return new Panel()
            {
                Location = new System.Drawing.Point(2, 13 + (20 * interfaceNumber) - 1),
                Name = $"addressPanel{interfaceNumber - 1}",
                Size = new System.Drawing.Size(230, 18),
                Controls = { interfaceLabel, addressLabel }
            };
        }
    }
}
