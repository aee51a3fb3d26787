/*
 * Flashes an LED by calling a color setter alternately with two brushes, driven by a thread-pool
 * timer. Flash shows the first brush at once and replaces any running flash. StopFlash ends the
 * alternation. A single lock serialises starting, stopping and every tick, so two timers never
 * alternate the same LED.
 */
using System;
using System.Threading;
using System.Windows.Media;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    /// <summary>
    /// Alternates an LED between two colors: the first at once, then a switch every delay until
    /// StopFlash.
    /// </summary>
    public class LedFlasher
    {
        /// <summary>
        /// The setter runs on the caller's thread for the first color and on a thread-pool thread
        /// for every later tick.
        /// </summary>
        private readonly Action<SolidColorBrush> SetColor;
        private readonly object Sync = new object();
        /// <summary>
        /// The running timer, or null when no flash is active.
        /// </summary>
        private Timer Timer;

        public LedFlasher(Action<SolidColorBrush> setColor)
        {
            SetColor = setColor;
        }

        public void Flash(SolidColorBrush first, SolidColorBrush second, int delay)
        {
            lock (Sync)
            {
                // Monitor locks are re-entrant, so calling StopFlash while Sync is held is allowed
                // and disposes the previous timer before the new one starts.
                StopFlash();
                // Each Flash captures its own toggle, so a new flash always starts on the first
                // brush.
                bool showFirst = true;
                SetColor(first);
                // The due time and period both equal delay: with 500, the first brush shows at 0
                // ms, the second at 500 ms and the first again at 1000 ms.
                Timer = new Timer(_ =>
                {
                    lock (Sync)
                    {
                        showFirst = !showFirst;
                        SetColor(showFirst ? first : second);
                    }
                }, null, delay, delay);
            }
        }

        public void StopFlash()
        {
            lock (Sync)
            {
                Timer?.Dispose();
                Timer = null;
            }
        }
    }
}
