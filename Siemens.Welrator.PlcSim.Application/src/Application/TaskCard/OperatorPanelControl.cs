/*
 * Lays out an operator panel from controls passed in by its constructor, and lifts a frozen scan
 * once FullViewService reports the CPU in Stop. The constructor stores each control,
 * InitializeComponent positions and adds them, and only then is the FullView handler attached.
 * Each power or mode notification rechecks the current mode.
 */
using System.Windows.Forms;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using PlcSim.Interproc;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    /// <summary>
    /// Operator panel that arranges the injected power, family, lamp, button, name and address
    /// controls and releases a frozen scan when the CPU stops.
    /// </summary>
    internal class OperatorPanelControl
        : UserControl
    {
        /// <summary>
        /// These fields are set only in the constructor; InitializeComponent reads every one, so a
        /// null argument throws there.
        /// </summary>
        RunButton btnRun;
        StopButton btnStop;
        MresButton btnMres;
        PauseButton btnPause;
        CpuLabelControl CpuLabel;
        PowerButton btnPower;
        NetworkAddressPanel networkAddressPanel;

        /// <summary>
        /// Compact itself is kept, and its Current value is read at each check rather than stored.
        /// </summary>
        private readonly Compact Compact;
        private readonly CpuFamilyControl Family;
        private readonly FullViewService FullView;
        private readonly LedClusterControl Leds;

        /// <summary>
        /// Run, Stop, Pause and MRES share x = 129 and step down by 26 px: y = 76, 102, 128, 154.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            var fontSegoe = new System.Drawing.Font("Siemens TIA Portal Basic", (float)9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);

            btnPower.Font = fontSegoe;
            btnPower.Location = new System.Drawing.Point(13, 18);
            btnPower.Name = "btnPower";
            btnPower.Size = new System.Drawing.Size(28, 28);
            btnPower.TabIndex = 0;
            btnPower.UseVisualStyleBackColor = true;

            Family.Font = fontSegoe;
            Family.Location = new System.Drawing.Point(59, 22);
            Family.Name = "Family";
            Family.Size = new System.Drawing.Size(95, 18);
            Family.TabIndex = 1;

            Leds.Location = new System.Drawing.Point(17, 80);
            Leds.Font = fontSegoe;
            
            var origBtny = 76;
            var deltaBtny = 26;

            btnRun.Font = fontSegoe;
            btnRun.Location = new System.Drawing.Point(129, origBtny);
            btnRun.TabIndex = 8;

            btnStop.Font = fontSegoe;
            btnStop.Location = new System.Drawing.Point(129, origBtny + deltaBtny);
            btnStop.TabIndex = 9;

            btnPause.Font = fontSegoe;
            btnPause.Location = new System.Drawing.Point(129, origBtny + (deltaBtny * 2));
            btnPause.TabIndex = 10;

            btnMres.Font = fontSegoe;
            btnMres.Location = new System.Drawing.Point(129, origBtny + (deltaBtny * 3));
            btnMres.TabIndex = 11;
          
            networkAddressPanel.Location = new System.Drawing.Point(3, 192);
            networkAddressPanel.Name = "NetworkAddressPanel";
            networkAddressPanel.Size = new System.Drawing.Size(221, 122);
            networkAddressPanel.Font = fontSegoe;
            networkAddressPanel.TabIndex = 18;

            CpuLabel.Location = new System.Drawing.Point(12, 53);
            CpuLabel.Name = "CpuName";
            CpuLabel.Size = new System.Drawing.Size(221, 18);
            CpuLabel.Font = fontSegoe;
            CpuLabel.TabIndex = 18;
            CpuLabel.Visible = true;

            Controls.Add(networkAddressPanel);
            Controls.Add(btnMres);
            Controls.Add(btnPause);
            Controls.Add(btnStop);
            Controls.Add(btnRun);
            Controls.Add(Leds);
            Controls.Add(CpuLabel);
            Controls.Add(Family);
            Controls.Add(btnPower);
            Name = "OperatorPanelControl";
            Size = new System.Drawing.Size(256, 288);
            ResumeLayout(false);
            PerformLayout();
        }

        public OperatorPanelControl(
            FullViewService fullView,
            PowerButton powerButton,
            RunButton runButton,
            StopButton stopButton,
            PauseButton pauseButton,
            MresButton mresButton,
            Compact compact,
            NetworkAddressPanel netPanel,
            CpuLabelControl cpuLabel,
            CpuFamilyControl family,
            LedClusterControl leds)
        {
            this.RegisterSingleton();
            btnPower = powerButton;
            FullView = fullView;
            btnRun = runButton;
            btnStop = stopButton;
            btnPause = pauseButton;
            btnMres = mresButton;
            Compact = compact;
            CpuLabel = cpuLabel;
            networkAddressPanel = netPanel;
            Family = family;
            Leds = leds;
            // Must run after all fields are assigned, because it sets properties on the injected
            // controls.
            InitializeComponent();
            // Subscribed only after layout, so a change notification never reaches a half-built
            // panel.
            FullView.PropertyChanged += OnFullViewPropertyChanged;
        }

        /// <summary>
        /// The handler runs on whatever thread raises PropertyChanged; it changes no control, so
        /// unlike the buttons it does not marshal to the UI thread.
        /// </summary>
        private void OnFullViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                // Both power and mode changes trigger the check; only the resulting mode decides.
                case nameof(FullViewService.CpuIsPoweredOn):
                case nameof(FullViewService.CpuOperatingMode):
                    CancelScanControlWhenCpuGoesToStop();
                    break;
            }
        }

        /// <summary>
        /// Example: power-off while the mode still reads Run does nothing until CpuOperatingMode
        /// becomes Stop. Each later Stop notification calls UnfreezeScan again.
        /// </summary>
        private void CancelScanControlWhenCpuGoesToStop()
        {
            // A CPU in Stop cannot keep a frozen scan, so the freeze in Compact.Current is lifted.
            if (FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STOP)
                Compact.Current.UnfreezeScan();
        }
    }
}
