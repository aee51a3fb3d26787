/*
 * Wraps a machine-wide named mutex so that any thread can ask for it or give it up while a single
 * background worker owns it. Request signals the worker through the requested event and waits for
 * granted or rejected; Release signals released. Start must run first, or Request gets no answer
 * and waits its full timeout.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace ControlCenterInterfaces
{
    public class GlobalMutexWrapper
    {
        private readonly string Name;
        private readonly ManualResetEvent requested;
        private readonly ManualResetEvent granted;
        private readonly ManualResetEvent rejected;
        private readonly ManualResetEvent released;
        private readonly Mutex mutex;
        private readonly BackgroundWorker mutexTask;

        public GlobalMutexWrapper(string name)
        {
            // The Global\ prefix puts the mutex in the namespace shared by all sessions, so
            // processes in different logon sessions see the same mutex.
            Name = @"Global\" + name;
            mutex = new Mutex(false, Name);
            requested = new ManualResetEvent(false);
            granted = new ManualResetEvent(false);
            rejected = new ManualResetEvent(false);
            released = new ManualResetEvent(false);

            mutexTask = new BackgroundWorker();
            // The loop wakes on a request, on a release or once a second. It takes and frees the
            // mutex on this worker thread because a mutex can only be released by the thread that
            // owns it. The attempt does not block, so a mutex held elsewhere gives rejected at
            // once.
            mutexTask.DoWork += (o, s) =>
            {
                while (true)
                {
                    WaitHandle.WaitAny(new[]
                                       {
                                           requested,
                                           released
                                       }, 1000);
                    if (requested.WaitOne(0))
                    {
                        requested.Reset();
                        try
                        {
                            if (mutex.WaitOne(0))
                            {
                                granted.Set();
                            }
                            else
                            {
                                rejected.Set();
                            }
                        }
                        catch (AbandonedMutexException abandoned)
                        {
                            // The abandoned mutex is now owned by this thread.
                            Errorlog.WriteException(abandoned);
                            granted.Set();
                        }
                    }

                    if (released.WaitOne(0))
                    {
                        released.Reset();
                        try
                        {
                            mutex.ReleaseMutex();
                        }
                        catch (Exception exception)
                        {
                            Errorlog.WriteException(exception);
                        }
                    }
                }
            };
        }

        public void Start()
        {
            mutexTask.RunWorkerAsync();
        }

        public bool Request(int timeout = -1)
        {
            // Signals left from an earlier call are cleared before the request is raised; after a
            // timeout granted is unset, so the result is false.
            granted.Reset();
            rejected.Reset();
            requested.Set();

            // wait here for accept or rejection or timeout
            WaitHandle.WaitAny(new[]
                               {
                                   granted,
                                   rejected
                               }, timeout);
            var result = granted.WaitOne(0);
            granted.Reset();
            rejected.Reset();

            return result;
        }

        public void Release()
        {
            Console.WriteLine(@"Released");
            released.Set();
        }
    }
}
