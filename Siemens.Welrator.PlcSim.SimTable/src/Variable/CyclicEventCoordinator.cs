using System;
using System.Timers;

namespace Siemens.Welrator.PlcSim.SimTable.Variable
{
    // Simulation Table writes cannot all be executed in their corresponding "event" handlers
    // because the resulting communication within the context of a WndProc could leads to a reentrance.
    // Instead, the actions are stored within this class which polls itself cyclically and then executes
    // the next stored action if one has been stored.
    // The actions stored are replaced each time a new action is stored.
    internal class CyclicEventCoordinator : IDisposable
    {
        private readonly Timer ExecutionTimer;
        private Action NextAction;
        private readonly object Sync = new object();

        public CyclicEventCoordinator(int milliseconds)
        {
            ExecutionTimer = new Timer();
            ExecutionTimer.Elapsed += OnTimerElapsed;
            ExecutionTimer.Interval = milliseconds;
            ExecutionTimer.Enabled = true;
        }

        public void Dispose()
        {
            ExecutionTimer.Dispose();
        }

        public void SetNextAction(Action next)
        {
            lock (Sync)
            {
                NextAction = next;
            }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ForceExecution();
        }

        public void ForceExecution()
        {
            Action action;

            lock (Sync)
            {
                // Swapping under the lock makes each stored action run at most once, even when a
                // tick and ForceExecution happen together.
                action = NextAction;
                NextAction = null;
            }

            // Invoked outside the lock, so a slow action does not block SetNextAction.
            action?.Invoke();
        }
    }
}
