/*
 * Holds back the button's Click until one system double-click interval passes with no further
 * click, so a quick burst of clicks raises Click only once.
 */
namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    using System;
    using System.Windows.Forms;

    public class DelayedClickButton : Button
    {
        private Timer m_Timer;

        public DelayedClickButton()
            : base()
        {
            m_Timer = new Timer();
            m_Timer.Interval = SystemInformation.DoubleClickTime;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
        }

        protected override void OnClick(EventArgs e)
        {
            // Stopping before starting restarts the countdown, so each new click pushes the event
            // back by a full interval.
            m_Timer.Stop();
            m_Timer.Start();
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            m_Timer.Stop();
            base.OnClick(e);
        }
    }
}
