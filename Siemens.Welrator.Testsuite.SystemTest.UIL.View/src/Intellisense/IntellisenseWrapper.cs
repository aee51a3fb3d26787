/*
 * Sits between the platform's auto-completion support and the solution providers, acting as the
 * single provider and selection sink that the support sees. Until a real provider is attached,
 * calls go to a NullSolutionProvider that reports no entries. AttachSolutionProvider wraps a real
 * provider in NormalSolutionProvider, which relays its events and adjusts filter reasons. Update
 * creates the support on demand and opens the popup; the support's first SetFilter runs the
 * Initialize delegate, which calls back for the initial filter text and then switches to NoInit.
 * Closing detaches the provider, disposes the support and raises Closed.
 */
#region using declarations
using System;
using System.Drawing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.WindowlessFramework;
#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal delegate void SolutionProviderInitCallBack(AutoCompletionFilterInfo filterInfo);
    /// <summary>
    /// Returns false when completion cannot start; otherwise it supplies the text that replaces the
    /// filter text.
    /// </summary>
    internal delegate bool GetInitialFilterTextCallBack(bool viaTimer, out String initialFilterText);

    internal class IntellisenseWrapper : IIntellisenseWrapper, IAutoCompletionSolutionProvider, IServiceProvider, IPreselectAutoCompletionSolution, IAutoCompletionSelectedSolution, IDisposable
    {
        #region Sub Classes
        /// <summary>
        /// Provider used whenever none is attached. It has no entries and ignores filters and event
        /// subscriptions, and its CheckFilter passes, so SetFilter does not close the popup on its
        /// own.
        /// </summary>
        private class NullSolutionProvider : ITESolutionProvider
        {
            bool IAutoCompletionSolutionProvider.CanContainIntermediateSolution
            {
                get { return false; }
            }

            Int32 IAutoCompletionSolutionProvider.Count
            {
                get { return 0; }
            }

            void IAutoCompletionSolutionProvider.FreeResources()
            {
            }

            void IAutoCompletionSolutionProvider.SetFilter(AutoCompletionFilterInfo filterInfo)
            {
            }

            event EventHandler IAutoCompletionSolutionProvider.SolutionsAvailable
            {
                add { }
                remove { }
            }

            IAutoCompleteSolution IAutoCompletionSolutionProvider.this[Int32 index]
            {
                get { return null; }
            }

            Object IServiceProvider.GetService(Type serviceType)
            {
                return null;
            }

            Int32 IPreselectAutoCompletionSolution.Index
            {
                get { return 0; }
            }

            event EventHandler IPreselectAutoCompletionSolution.IndexChanged
            {
                add { }
                remove { }
            }

            bool ITESolutionProvider.CheckFilter(AutoCompletionFilterInfo filterInfo, bool startedWithShortcut)
            {
                return true;
            }
        }

        /// <summary>
        /// Wraps an attached provider and relays its SolutionsAvailable and IndexChanged events
        /// through its own, so the subscriptions can be dropped in FreeResources.
        /// </summary>
        private class NormalSolutionProvider : ITESolutionProvider
        {
            private IAutoCompletionSolutionProvider m_SolutionProvider;
            private Boolean m_FilterIsSet;
            /// <summary>
            /// Reason of the last filter passed on; it decides whether an index change also counts
            /// as new solutions.
            /// </summary>
            private AutoCompletionFilterReason m_LastReason;

            public NormalSolutionProvider(IAutoCompletionSolutionProvider realSolutionProvider)
            {
                m_SolutionProvider = realSolutionProvider;
                m_SolutionProvider.SolutionsAvailable += SolutionProvider_SolutionsAvailable;
                ((IPreselectAutoCompletionSolution)m_SolutionProvider).IndexChanged += SolutionProvider_IndexChanged;
            }

            #region IAutoCompletionSolutionProvider Members

            bool IAutoCompletionSolutionProvider.CanContainIntermediateSolution
            {
                get { return m_SolutionProvider.CanContainIntermediateSolution; }
            }

            Int32 IAutoCompletionSolutionProvider.Count
            {
                get { return m_SolutionProvider.Count; }
            }

            /// <summary>
            /// Unhooks both relays from the wrapped provider, then frees it.
            /// </summary>
            void IAutoCompletionSolutionProvider.FreeResources()
            {
                ((IPreselectAutoCompletionSolution)m_SolutionProvider).IndexChanged -= SolutionProvider_IndexChanged;
                m_SolutionProvider.SolutionsAvailable -= SolutionProvider_SolutionsAvailable;
                m_SolutionProvider.FreeResources();
            }

            /// <summary>
            /// Runs after SetFilter. An empty result closes the popup, except after a shortcut
            /// start, where the filter is retried with empty text and the popup stays open only if
            /// that yields entries. Example: a shortcut with text "ab" that gives 0 entries is
            /// retried with ""; 12 entries keep the popup open.
            /// </summary>
            Boolean ITESolutionProvider.CheckFilter(AutoCompletionFilterInfo filterInfo, Boolean startedWithShortcut)
            {
                if (m_SolutionProvider.Count == 0)
                {
                    if (startedWithShortcut)
                    {
                        filterInfo.FilterText = String.Empty;
                        m_LastReason = filterInfo.FilterReason;
                        m_SolutionProvider.SetFilter(filterInfo);
                        return m_SolutionProvider.Count != 0;
                    }
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Only the first filter after creation is affected: a ShortCut reason is turned into
            /// Char, and later filters pass through unchanged.
            /// </summary>
            void IAutoCompletionSolutionProvider.SetFilter(AutoCompletionFilterInfo filterInfo)
            {
                if (filterInfo == null)
                {
                    throw new ArgumentNullException(nameof(filterInfo));
                }
                //After an ShortCut the user would have to press Up twice.
                //That is inconvenient and not the desired expected behavior
                if (!m_FilterIsSet)
                {
                    m_FilterIsSet = true;
                    if (filterInfo.FilterReason == AutoCompletionFilterReason.ShortCut)
                    {
                        filterInfo.FilterReason = AutoCompletionFilterReason.Char;
                    }
                }

                m_LastReason = filterInfo.FilterReason;
                m_SolutionProvider.SetFilter(filterInfo);
            }

            private event EventHandler m_SolutionsAvailable;
            event EventHandler IAutoCompletionSolutionProvider.SolutionsAvailable
            {
                add { m_SolutionsAvailable += value; }
                remove { m_SolutionsAvailable -= value; }
            }

            IAutoCompleteSolution IAutoCompletionSolutionProvider.this[Int32 index]
            {
                get { return m_SolutionProvider[index]; }
            }

            Object IServiceProvider.GetService(Type serviceType)
            {
                return ((IServiceProvider)m_SolutionProvider).GetService(serviceType);
            }

            #endregion

            private void FireSolutionsAvailable(Object sender, EventArgs e)
            {
                if (m_SolutionsAvailable != null)
                {
                    m_SolutionsAvailable(sender, e);
                }
            }

            #region IPreselectAutoCompletionSolution Members

            Int32 IPreselectAutoCompletionSolution.Index
            {
                get { return ((IPreselectAutoCompletionSolution)m_SolutionProvider).Index; }
            }

            private event EventHandler m_IndexChanged;
            event EventHandler IPreselectAutoCompletionSolution.IndexChanged
            {
                add { m_IndexChanged += value; }
                remove { m_IndexChanged -= value; }
            }

            private void FireIndexChanged(Object sender, EventArgs e)
            {
                if (m_IndexChanged != null)
                {
                    m_IndexChanged(sender, e);
                }
            }

            /// <summary>
            /// Index changes are always relayed; after a Char filter they are also reported as new
            /// solutions.
            /// </summary>
            private void SolutionProvider_IndexChanged(Object sender, EventArgs e)
            {
                FireIndexChanged(sender, e);
                if (m_LastReason == AutoCompletionFilterReason.Char)
                {
                    FireSolutionsAvailable(sender, e);
                }
            }

            #endregion

            private void SolutionProvider_SolutionsAvailable(Object sender, EventArgs e)
            {
                FireSolutionsAvailable(sender, e);
            }
        }

        /// <summary>
        /// Adds CheckFilter, the post-filter test that decides whether the popup stays open.
        /// </summary>
        private interface ITESolutionProvider : IAutoCompletionSolutionProvider, IServiceProvider, IPreselectAutoCompletionSolution
        {
            bool CheckFilter(AutoCompletionFilterInfo filterInfo, Boolean startedWithShortcut);
        }
        #endregion

        private IAutoCompletionSupport m_AutoCompletionSupport;
        private UIElement m_UiElement;
        /// <summary>
        /// Current provider, never null: either the null provider or a NormalSolutionProvider
        /// wrapper.
        /// </summary>
        private ITESolutionProvider m_SolutionProvider;
        private ITESolutionProvider m_NullSolutionProvider;

        /// <summary>
        /// Start kind from the last Update; passed to CheckFilter, and inverted to the
        /// initial-filter callback.
        /// </summary>
        private Boolean m_StartedWithShortcut;

        private GetInitialFilterTextCallBack m_InitIntellisenseSupport;
        /// <summary>
        /// Holds Init until the initial filter text has been fetched, and NoInit after that or
        /// after StopStarting. DetachSolutionProvider, and Update while the null provider is
        /// current, reset it to Init.
        /// </summary>
        private SolutionProviderInitCallBack Initialize;

        public IntellisenseWrapper(UIElement uiElement, GetInitialFilterTextCallBack initIntellisenseSupport)
        {
            m_NullSolutionProvider = new NullSolutionProvider();
            m_SolutionProvider = m_NullSolutionProvider;
            m_InitIntellisenseSupport = initIntellisenseSupport;
            m_UiElement = uiElement;
            Initialize = Init;
        }

        #region IIntellisenseWrapper Members

        private event EventHandler m_ClosedEvent;
        event EventHandler IIntellisenseWrapper.Closed
        {
            add { m_ClosedEvent += value; }
            remove { m_ClosedEvent -= value; }
        }
        private void FireClosed()
        {
            if (m_ClosedEvent != null)
            {
                m_ClosedEvent(this, new EventArgs());
            }
        }

        private event EventHandler<IntellisenseResultEventArgs> m_SolutionSelected;
        event EventHandler<IntellisenseResultEventArgs> IIntellisenseWrapper.SolutionSelected
        {
            add { m_SolutionSelected += value; }
            remove { m_SolutionSelected -= value; }
        }
        private void FireSolutionSelected(IAutoCompleteSolution solution)
        {
            if (m_SolutionSelected != null)
            {
                m_SolutionSelected(this, new IntellisenseResultEventArgs(solution));
            }
        }

        /// <summary>
        /// Detaches first, so SolutionsAvailable is raised with the null provider as sender; then
        /// it disposes the support and raises Closed. The second detach inside Close does nothing.
        /// </summary>
        void IIntellisenseWrapper.Close()
        {
            DetachSolutionProvider();
            FireSolutionsAvailable(m_SolutionProvider, EventArgs.Empty);
            Close();
        }

        /// <summary>
        /// Frees the current provider and wraps the given one, relaying its SolutionsAvailable to
        /// this wrapper's listeners.
        /// </summary>
        void IIntellisenseWrapper.AttachSolutionProvider(IAutoCompletionSolutionProvider solutionProvider)
        {
            if (!ReferenceEquals(solutionProvider, m_SolutionProvider))
            {
                DetachSolutionProvider();

                m_SolutionProvider = new NormalSolutionProvider(solutionProvider);
                m_SolutionProvider.SolutionsAvailable += SolutionProvider_SolutionsAvailable;
            }
        }

        /// <summary>
        /// Records the start kind and re-arms Init when no provider is attached. On first use it
        /// creates the support with this object as both provider and selection sink, then opens the
        /// popup at the given location with the filter text and reason.
        /// </summary>
        void IIntellisenseWrapper.Update(String text, AutoCompletionFilterReason reason, Point location, Boolean startedWithShortcut)
        {
            AutoCompletionFilterInfo filterInfo = new AutoCompletionFilterInfo();
            filterInfo.FilterReason = reason;
            filterInfo.FilterText = text;
            m_StartedWithShortcut = startedWithShortcut;
            if (ReferenceEquals(m_SolutionProvider, m_NullSolutionProvider))
            {
                Initialize = Init;
            }
            if (m_AutoCompletionSupport == null)
            {
                m_AutoCompletionSupport = AutoCompletionSupportFactory.CreateForUIElement(m_UiElement, this, this);
            }

            m_AutoCompletionSupport.OpenIntellesense(filterInfo, location);
        }

        /// <summary>
        /// Switches to NoInit, so the next SetFilter skips the initial-filter callback until
        /// something resets Initialize.
        /// </summary>
        void IIntellisenseWrapper.StopStarting()
        {
            Initialize = NoInit;
        }
        #endregion

        #region IAutoCompletionSolutionProvider Members

        bool IAutoCompletionSolutionProvider.CanContainIntermediateSolution
        {
            get { return m_SolutionProvider.CanContainIntermediateSolution; }
        }

        Int32 IAutoCompletionSolutionProvider.Count
        {
            get { return m_SolutionProvider.Count; }
        }

        void IAutoCompletionSolutionProvider.FreeResources()
        {
            Close();
        }

        /// <summary>
        /// Initialize runs first, so the initial filter text replaces the typed text before the
        /// provider sees it. If Init fails it closes, and the filter then goes to the null
        /// provider, whose CheckFilter passes, so Close is not called a second time.
        /// </summary>
        void IAutoCompletionSolutionProvider.SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            Initialize(filterInfo);

            m_SolutionProvider.SetFilter(filterInfo);
            if (!m_SolutionProvider.CheckFilter(filterInfo, m_StartedWithShortcut))
            {
                ((IIntellisenseWrapper)this).Close();
            }
        }

        private event EventHandler m_SolutionsAvailable;
        event EventHandler IAutoCompletionSolutionProvider.SolutionsAvailable
        {
            add { m_SolutionsAvailable += value; }
            remove { m_SolutionsAvailable -= value; }
        }

        IAutoCompleteSolution IAutoCompletionSolutionProvider.this[Int32 index]
        {
            get { return m_SolutionProvider[index]; }
        }

        # endregion

        # region IServiceProvider Members

        Object IServiceProvider.GetService(Type serviceType)
        {
            return ((IServiceProvider)m_SolutionProvider).GetService(serviceType);
        }

        #endregion

        #region IPreselectAutoCompletionSolution Members

        Int32 IPreselectAutoCompletionSolution.Index
        {
            get { return ((IPreselectAutoCompletionSolution)m_SolutionProvider).Index; }
        }

        /// <summary>
        /// Handlers are added to whichever provider is current at subscription time; they are not
        /// stored here.
        /// </summary>
        event EventHandler IPreselectAutoCompletionSolution.IndexChanged
        {
            add { ((IPreselectAutoCompletionSolution)m_SolutionProvider).IndexChanged += value; }
            remove { ((IPreselectAutoCompletionSolution)m_SolutionProvider).IndexChanged -= value; }
        }

        #endregion

        #region IAutoCompletionSelectedSolution Members

        /// <summary>
        /// Any value that is not a completion entry, null included, closes the popup instead of
        /// reporting a choice.
        /// </summary>
        void IAutoCompletionSelectedSolution.SetSolution(Object value)
        {
            if (value is IAutoCompleteSolution solution)
            {
                FireSolutionSelected(solution);
            }
            else
            {
                Close();
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the support is disposed; a second call does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean shouldDispose)
        {
            if (!m_Dispose)
            {
                if (shouldDispose)
                {
                    DeleteAutoCompletionSupport();
                }
                m_Dispose = true;
            }
        }

        #endregion

        private void FireSolutionsAvailable(Object sender, EventArgs e)
        {
            if (m_SolutionsAvailable != null)
            {
                m_SolutionsAvailable(sender, e);
            }
        }

        private void SolutionProvider_SolutionsAvailable(Object sender, EventArgs e)
        {
            FireSolutionsAvailable(sender, e);
        }

        /// <summary>
        /// Does nothing while the null provider is current. Otherwise it frees and unhooks the
        /// wrapper and re-arms Init for the next provider.
        /// </summary>
        private void DetachSolutionProvider()
        {
            if (!ReferenceEquals(m_SolutionProvider, m_NullSolutionProvider))
            {
                m_SolutionProvider.FreeResources();
                m_SolutionProvider.SolutionsAvailable -= SolutionProvider_SolutionsAvailable;
                m_SolutionProvider = m_NullSolutionProvider;
                Initialize = Init;
            }
        }

        private void NoInit(AutoCompletionFilterInfo filterInfo)
        {
        }

        /// <summary>
        /// Calls the callback with viaTimer set to the inverse of the shortcut flag. On failure it
        /// closes. On success it replaces the filter text and switches to NoInit, so later filters
        /// keep the user's text.
        /// </summary>
        private void Init(AutoCompletionFilterInfo filterInfo)
        {
            if (!m_InitIntellisenseSupport(!m_StartedWithShortcut, out var filterText))
            {
                ((IIntellisenseWrapper)this).Close();
                return;
            }
            filterInfo.FilterText = filterText;
            Initialize = NoInit;
        }

        private void Close()
        {
            DetachSolutionProvider();
            DeleteAutoCompletionSupport();
            FireClosed();
        }

        private void DeleteAutoCompletionSupport()
        {
            if (m_AutoCompletionSupport != null)
            {
                m_AutoCompletionSupport.Dispose();
                m_AutoCompletionSupport = null;
            }
        }

        private Boolean m_Dispose;
    }
}
