/*
 * Passes event actions to a marshalling delegate, or queues them while suspended. Suspend and
 * Resume nest by counting, and the queue is drained in firing order once the count returns to
 * zero. With no strategy given, actions run synchronously on the caller.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class GridEvent
    {
        private static readonly Action<Action> None = act => act();
        private readonly Action<Action> Marshal;
        private readonly List<Action> Queue = new List<Action>();
        private int SuspendCount;

        public GridEvent(Action<Action> marshallingStrategy = null)
        {
            Marshal = marshallingStrategy ?? None;
        }

        public void Fire(Action action)
        {
            if (SuspendCount > 0)
            {
                lock (Queue)
                {
                    Queue.Add(action);
                } 
            }
            else
            {
                Marshal(action);
            }
        }

        public void Suspend()
        {
            SuspendCount++;
        }

        public void Resume()
        {
            SuspendCount--;
            // Extra Resume calls cannot drive the count below zero, so a later single Suspend
            // still suspends.
            ClampSuspendCount();

            // Example: two Suspends, Fire(A), Fire(B) and one Resume leave the count at 1; the
            // second Resume runs A and then B.
            if (IsStillSuspended())
            {
                return;
            }

            lock (Queue)
            {
                ProcessQueue();
            }
        }

        private void ProcessQueue()
        {
            while (Queue.Count > 0)
            {
                var action = Queue[0];
                Queue.RemoveAt(0);
                Marshal(action);
            }
        }

        private void ClampSuspendCount()
        {
            if (SuspendCount < 0)
            {
                SuspendCount = 0;
            }
        }

        private bool IsStillSuspended()
        {
            return SuspendCount > 0;
        }
    }
}
