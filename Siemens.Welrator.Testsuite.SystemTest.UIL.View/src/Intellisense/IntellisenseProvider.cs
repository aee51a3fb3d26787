/*
 * Drives the code-completion popup of a text view. Show either refreshes an open
 * IntellisenseEditContainer, or lazily builds an IntellisenseWrapper and asks it to open at the
 * caret position that GetLocation computes. The wrapper later calls back GetInitialFilterText,
 * which works out the target range, puts the view into completion mode and creates the container.
 * When the container uninstalls itself, the private Hide detaches from it, optionally returns
 * focus and ends the view's completion mode with the chosen text. Keys reach the container through
 * BeforeKeyDown and BeforeKeyPress, and a one-shot KeyPress handler reopens the popup when the
 * container asked for a restart while closing.
 */
#region using declarations
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;
#endregion

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal class IntellisenseProvider : IPLIIntellisenseProvider, IDisposable
    {
        private bool m_Disposed;
        private readonly ViewControl m_View;
        /// <summary>
        /// Non-null only while the popup is open. InitIntellisenseEditContainer sets it and the
        /// private Hide clears it, so most methods use it as the test for a showing popup.
        /// </summary>
        private IntellisenseEditContainer m_IntellisenseEditContainer;
        /// <summary>
        /// Created by Init, or lazily by Show when missing; Dispose disposes it and sets it to
        /// null.
        /// </summary>
        private IntellisenseWrapper m_IntellisenseWrapper;
        /// <summary>
        /// Set when the container closed itself during BeforeKeyPress, and cleared by the next
        /// KeyPress or by Hide; it keeps Focused true across that gap.
        /// </summary>
        private bool m_IntellisenseClosedBeforeKeyPress;
        /// <summary>
        /// Result of the container's BeforeKeyPress; the one-shot KeyPress handler reads it to
        /// decide whether to reopen.
        /// </summary>
        private bool m_RestartNeeded;

        public IntellisenseProvider(ViewControl textEditor)
        {
            m_View = textEditor;
        }

        /// <summary>
        /// Builds a new wrapper for this view; GetInitialFilterText becomes the callback the
        /// wrapper runs on its first filter request.
        /// </summary>
        public void Init(bool specialHandlingOfLibraryBlocks)
        {
            m_IntellisenseWrapper = new IntellisenseWrapper(m_View, GetInitialFilterText);
        }

        /// <summary>
        /// Makes the wrapper skip its initial-filter callback on its next filter request; does
        /// nothing before Init has run.
        /// </summary>
        public void StopStarting()
        {
            if (m_IntellisenseWrapper == null)
            {
                return;
            }
            IIntellisenseWrapper wrapper = m_IntellisenseWrapper;
            wrapper?.StopStarting();
        }

        /// <summary>
        /// Hides the popup, returning focus to the view only when a container is open; both
        /// branches end the view's completion mode. Removing the KeyPress handler does nothing when
        /// it was never added, and repeat calls do nothing at all.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (m_IntellisenseEditContainer != null)
                    {
                        Hide(true);
                    }
                    else
                    {
                        Hide(false);
                    }
                    if (m_IntellisenseWrapper != null)
                    {
                        m_IntellisenseWrapper.Dispose();
                        m_IntellisenseWrapper = null;
                    }
                    m_View.KeyPress -= IECPLTextEditor_KeyPress;
                }
                m_Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True while the popup is open, and also in the gap after the container closed itself in
        /// BeforeKeyPress until the next KeyPress arrives.
        /// </summary>
        public bool Focused { get { return m_IntellisenseEditContainer != null || m_IntellisenseClosedBeforeKeyPress; } }

        public void LocationUpdate()
        {
            if (m_IntellisenseEditContainer != null)
            {
                m_IntellisenseEditContainer.LocationUpdate();
            }
        }

        /// <summary>
        /// viaTimer false means the user invoked completion by shortcut, so the filter reason is
        /// ShortCut; a timer-driven call uses Char.
        /// </summary>
        public void Show(ChangeRange crTarget, bool viaTimer)
        {
            Show(crTarget, viaTimer, GetFilterReason(!viaTimer));
        }

        /// <summary>
        /// CleanUp runs on the container before the private Hide drops the reference, so the
        /// container is still reachable here.
        /// </summary>
        public void Hide(bool setFocusToParent)
        {
            if (m_IntellisenseEditContainer != null)
            {
                m_IntellisenseEditContainer.CleanUp();
            }
            Hide(setFocusToParent, null);
        }

        public void BeforeKeyDown(Keys keyCode)
        {
            if (m_IntellisenseEditContainer != null)
            {
                m_IntellisenseEditContainer.BeforeKeyDown(keyCode);
            }
        }

        /// <summary>
        /// The container may close itself while it handles the key: its UninstallContainer event
        /// runs the private Hide synchronously, so the field can already be null on the next check.
        /// In that case the provider stays Focused and hooks KeyPress once, so a restart can follow
        /// the key. Returns true only for a carriage return, whether or not a popup is open.
        /// </summary>
        public bool BeforeKeyPress(char keyChar)
        {
            if (m_IntellisenseEditContainer != null)
            {
                m_RestartNeeded = m_IntellisenseEditContainer.BeforeKeyPress(keyChar);
                if (m_IntellisenseEditContainer == null)
                {
                    m_IntellisenseClosedBeforeKeyPress = true;
                    m_View.KeyPress += IECPLTextEditor_KeyPress;
                }
            }
            return keyChar == '\r';
        }

        public void ParentLostFocus()
        {
            // Losing focus closes the popup without moving focus back, except while the container
            // reports IsFinishing.
            if (m_IntellisenseEditContainer != null && !m_IntellisenseEditContainer.IsFinishing)
            {
                Hide(false);
            }
        }

        /// <summary>
        /// Common close path for explicit hides and for the container's own uninstall. solution is
        /// the text handed to the view when completion mode ends, and it is null when nothing was
        /// chosen.
        /// </summary>
        private void Hide(bool setFocusToParent, string solution)
        {
            m_IntellisenseClosedBeforeKeyPress = false;
            if (m_IntellisenseEditContainer != null)
            {
                // Unsubscribing before dropping the reference means a later uninstall from this
                // container no longer reaches Hide.
                m_IntellisenseEditContainer.UninstallContainer -= Container_UninstallContainer;
                m_IntellisenseEditContainer = null;
            }
            if (setFocusToParent)
            {
                // Focus goes to the host element first and then to the view itself.
                m_View.FindHostElement().Focus();
                m_View.Focus();
            }
            StopIntellisenseMode(solution, null);
        }

        private void StopIntellisenseMode(string finishText, ChangeRange selectedRange)
        {
            m_View?.EndIntellisenseMode(finishText, selectedRange);
        }

        /// <summary>
        /// Callback the wrapper runs on its first filter request; viaTimer false means a shortcut
        /// start. It returns false, leaving initialFilterText empty, when no range applies or the
        /// view refuses completion mode, and the wrapper then closes.
        /// </summary>
        private bool GetInitialFilterText(bool viaTimer, out string initialFilterText)
        {
            initialFilterText = String.Empty;
            var startedByShortCut = !viaTimer;
            var intellisenseRange = GetItellisenseRange(startedByShortCut, out var selectedRange);
            if (intellisenseRange == null)
            {
                return false;
            }
            // The range is checked again only after the view has entered completion mode; if its
            // outer container is then reported disturbed, it is recomputed.
            if (!StartIntellisenseMode(selectedRange, startedByShortCut, out var data))
            {
                return false;
            }
            CheckAndUpdateItellisenseRange(ref intellisenseRange, ref selectedRange);
            if (intellisenseRange == null)
            {
                // Completion mode was already entered above, so it is ended here before returning
                // failure.
                StopIntellisenseMode(null, selectedRange);
                return false;
            }
            // The container is created only once the range is settled, and it must exist before
            // the support data and the initial text are taken from it.
            InitIntellisenseEditContainer();
            SetIntellisenseSupport(data);
            initialFilterText = GetInitialText(intellisenseRange);
            return true;
        }

        /// <summary>
        /// Returns null, with selectedRange null, when there is no selection range. When End
        /// compares less than Start, the handler's start and end nodes are swapped. The range is
        /// then rebuilt from the reordered selection.
        /// </summary>
        private IntellisenseRange GetItellisenseRange(bool startedByShortCut, out ChangeRange selectedRange)
        {
            selectedRange = null;
            var interactRange = m_View.SelectionHandler.SelectionRange;
            if (interactRange == null)
            {
                return null;
            }
            selectedRange = new ChangeRange(interactRange,true,false, ChangeNodeOrientation.CnoDontKnow, ChangeNodeOrientation.CnoDontKnow,ChangeNodeGranularity.CngGranularityText);
            if (m_View.SelectionHandler.HasSelection)
            {
                if (selectedRange.End.CompareTo(selectedRange.Start) < 0)
                {
                    m_View.SelectionHandler.StartSelectionRangeNode = selectedRange.End;
                    m_View.SelectionHandler.EndSelectionRangeNode = selectedRange.Start;
                }
                selectedRange = new ChangeRange(m_View.SelectionHandler.SelectionRange, true, false, ChangeNodeOrientation.CnoDontKnow, ChangeNodeOrientation.CnoDontKnow, ChangeNodeGranularity.CngGranularityText);
            }
            // The view's PLLogic decides which range applies, or returns null, from the ordered
            // selection and the start kind.
            return m_View.ViewLogic.PLLogic.GetIntellisenseRange(selectedRange, startedByShortCut);
        }

        private bool StartIntellisenseMode(ChangeRange selectedRange, bool startedByShortCut, out IntellisenseData data)
        {
            return m_View.TryStartIntellisenseMode(selectedRange, startedByShortCut, out data);
        }

        /// <summary>
        /// Recomputes both ranges from the current selection when the outer container range is
        /// disturbed. The recomputed range may be null, which the caller treats as failure.
        /// </summary>
        private void CheckAndUpdateItellisenseRange(ref IntellisenseRange intellisenseRange, ref ChangeRange selectedRange)
        {
            if (intellisenseRange.OuterContainerRange != null && intellisenseRange.OuterContainerRange.IsDisturbed)
            {
                intellisenseRange = GetItellisenseRange(intellisenseRange.StartedByShortCut, out selectedRange);
            }
        }

        private void InitIntellisenseEditContainer()
        {
            if (m_IntellisenseEditContainer == null)
            {
                m_IntellisenseEditContainer = new IntellisenseEditContainer(m_View, m_IntellisenseWrapper);
                m_IntellisenseEditContainer.UninstallContainer += Container_UninstallContainer;
            }
        }

        private void SetIntellisenseSupport(IntellisenseData data)
        {
            if (m_IntellisenseEditContainer != null)
            {
                m_IntellisenseEditContainer.SetIntellisenseSupport(data.Scope, data.Keywords);
            }
        }

        private String GetInitialText(IntellisenseRange intellisenseRange)
        {
            if (m_IntellisenseEditContainer != null)
            {
                return m_IntellisenseEditContainer.GetInitialText(intellisenseRange);
            }
            return String.Empty;
        }

        private static AutoCompletionFilterReason GetFilterReason(bool startedByShortCut)
        {
            return startedByShortCut ? AutoCompletionFilterReason.ShortCut : AutoCompletionFilterReason.Char;
        }

        /// <summary>
        /// One-shot handler that unsubscribes itself on the first key press after the container
        /// closed in BeforeKeyPress. If a restart was requested, it recomputes the selection and
        /// reopens with reason ShortCut; passing viaTimer true makes the wrapper treat the start as
        /// not coming from a shortcut.
        /// </summary>
        private void IECPLTextEditor_KeyPress(Object sender, KeyPressEventArgs e)
        {
            m_IntellisenseClosedBeforeKeyPress = false;
            m_View.KeyPress -= IECPLTextEditor_KeyPress;
            if (m_RestartNeeded)
            {
                m_RestartNeeded = false;
                // Only the out selection is used here. It may be null, in which case Show returns
                // without opening.
                GetItellisenseRange(true, out var selectedRange);
                Show(selectedRange, true, AutoCompletionFilterReason.ShortCut);
            }
        }

        private void Show(ChangeRange crTarget, bool viaTimer, AutoCompletionFilterReason reason)
        {
            if (crTarget == null)
            {
                return;
            }

            // With a popup already open, only its filter is refreshed with the new reason.
            if (m_IntellisenseEditContainer != null)
            {
                m_IntellisenseEditContainer.Update(reason);
                return;
            }

            // Recreates the wrapper when it is missing. The wrapper then opens at the caret
            // position and receives !viaTimer as its shortcut flag.
            if (m_IntellisenseWrapper == null)
            {
                Init(false);
            }

            ((IIntellisenseWrapper)m_IntellisenseWrapper).Update(crTarget.VisibleText, reason, GetLocation(m_View), !viaTimer);
        }

        private void Container_UninstallContainer(Object sender, IntellisenseEditContainerEventArgs e)
        {
            Hide(e.SetFocusToParent, e.Solution);
        }

        /// <summary>
        /// Turns the caret's row and column into pixels. The view's location offset and auto-scroll
        /// amounts are added only when the caret lies right of and below the overlay borders. The
        /// host site position is added in every case, and Y moves down by the line height less 5.
        /// Example: a caret at (100, 40) left of the border, with the host at (10, 20) and a line
        /// height of 18, gives (110, 73).
        /// </summary>
        internal static Point GetLocation(PLITextView view)
        {
            IPLICaretHandler caretHandler = view.CaretHandler;
            var caretPoint = caretHandler.VirtualRCToPX(new Point(caretHandler.CaretPositionRC.X, caretHandler.CaretPositionRC.Y));
            var bordersPx = view.OverlayManager;
            if (caretPoint.X >= bordersPx.BorderLeftPX && caretPoint.Y >= bordersPx.BorderTopPX)
            {
                var resultPoint = view.DetermineCombinedAutoScrollPositions();
                caretPoint.X += (view.LocationOffset.X + resultPoint.X);
                caretPoint.Y += (view.LocationOffset.Y + resultPoint.Y);
            }
            caretPoint.X += view.HostSite.Location.X;
            caretPoint.Y += view.HostSite.Location.Y + view.LineHeightTotalPX - 5;
            return new Point(caretPoint.X, caretPoint.Y);
        }
    }

}
