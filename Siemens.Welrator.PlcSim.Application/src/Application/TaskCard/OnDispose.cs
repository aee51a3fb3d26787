/*
 * Builds IDisposable objects that run a given action when disposed, so cleanup can be returned
 * from a method and run through using or Dispose. OnDisposeDo clears its action after running it,
 * so a second Dispose does nothing. AndThenInvoke and AndThenDispose return a new object whose
 * action first runs this one's action and then the extra step, and they carry over ClientInfo.
 */
using System;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    public static class OnDispose
    {
        public static IDisposable DoNothing()
        {
            // Returns one shared instance that has no action, so disposing it does nothing.
            return s_OnDisposeDoNothing;
        }

        public static OnDisposeDo Invoke(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            return new OnDisposeDo(action, null);
        }

        public static OnDisposeDo Dispose(IDisposable disposable)
        {
            if (disposable == null)
                throw new ArgumentNullException(nameof(disposable));
            // Wraps the given object's Dispose as the action, so disposing the wrapper disposes
            // that object.
            return new OnDisposeDo(disposable.Dispose, null);
        }

        private static readonly IDisposable s_OnDisposeDoNothing = new OnDisposeDo();
    }

    public sealed class OnDisposeDo : IDisposable
    {
        private Action m_Action;
        private object m_ClientInfo;

        public object ClientInfo => m_ClientInfo;

        internal OnDisposeDo()
        {
        }

        internal OnDisposeDo(Action action, object clientInfo = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            m_Action = action;
            m_ClientInfo = clientInfo;
        }

        public OnDisposeDo AndThenInvoke(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            return new OnDisposeDo(() =>
            {
                m_Action();
                action();
            }, m_ClientInfo);
        }

        public OnDisposeDo AndThenDispose(IDisposable disposable)
        {
            if (disposable == null)
                throw new ArgumentNullException(nameof(disposable));
            return new OnDisposeDo(() =>
            {
                m_Action();
                disposable.Dispose();
            }, m_ClientInfo);
        }

        /// <summary>
        /// Changes this instance in place and returns it for chaining, unlike the AndThen methods,
        /// which build new objects.
        /// </summary>
        public OnDisposeDo WithClientInfo(object clientInfo)
        {
            m_ClientInfo = clientInfo;
            return this;
        }

        public void Dispose()
        {
            if (m_Action == null)
                return;

            m_Action();
            m_Action = null;
            m_ClientInfo = null;
        }
    }
}
