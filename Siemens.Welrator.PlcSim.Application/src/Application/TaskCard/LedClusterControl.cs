/*
 * Column of three operator-panel LEDs (RUN/STOP, ERROR, MAINT) fed from one
 * FullViewLedStateProvider. Each LED gets its own view model, and all three share one light gray
 * WPF brush as the unlit color.
 */
using System;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.UI;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class LedClusterControl
        : UserControl
    {
        private readonly OperatorPanelLed Error;
        private readonly OperatorPanelLed Maint;
        private readonly OperatorPanelLed RunStop;

        public LedClusterControl(FullViewLedStateProvider fullViewLedState)
        {
            var offColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(211, 211, 211));
            RunStop = new OperatorPanelLed(new RunStopLed(fullViewLedState, offColor));
            Error = new OperatorPanelLed(new ErrorLed(fullViewLedState, offColor));
            Maint = new OperatorPanelLed(new MaintLed(fullViewLedState, offColor));

            RunStop.Location = new Point(0, 0);
            RunStop.Name = "RunStopLed";
            RunStop.TabStop = false;

            // The LEDs are stacked 29 pixels apart, at y = 0, 29 and 58.
            Error.Location = new Point(0, 29);
            Error.Name = "ErrorLed";
            Error.TabStop = false;

            Maint.Location = new Point(0, 58);
            Maint.Name = "MaintLed";
            Maint.TabStop = false;

            Controls.AddRange(new Control[] { RunStop, Error, Maint });
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Pushes the cluster's font down to each LED. OperatorPanelLed's Font property
            // forwards to its caption label, so a font set on the cluster reaches all three
            // captions.
            RunStop.Font = Error.Font = Maint.Font = Font;
        }
    }
}
