using System;
using System.Drawing;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// The editor's completion provider: it holds the view and the target data the completion
    /// popup lists, and places the popup below the caret.
    /// </summary>
    internal class IntellisenseProvider : IPLIIntellisenseProvider, IDisposable
    {
        public IntellisenseProvider(ViewControl textEditor, ITargetDataProvider targetDataProvider)
        {
            View = textEditor;
            TargetDataProvider = targetDataProvider;
        }

        internal ViewControl View { get; private set; }

        internal ITargetDataProvider TargetDataProvider { get; private set; }

        public void Dispose()
        {
            View = null;
            TargetDataProvider = null;
        }

        /// <summary>
        /// Caret pixels shifted by the view offset and auto-scroll when the caret lies at or past the
        /// left and top borders, always by the host site, and down one line height less 5 px.
        /// </summary>
        internal static Point GetLocation(PLITextView view)
        {
            IPLICaretHandler caretHandler = view.CaretHandler;
            var caretPoint = caretHandler.VirtualRCToPX(new Point(caretHandler.CaretPositionRC.X, caretHandler.CaretPositionRC.Y));
            var bordersPx = view.OverlayManager;
            if (caretPoint.X >= bordersPx.BorderLeftPX && caretPoint.Y >= bordersPx.BorderTopPX)
            {
                var resultPoint = view.DetermineCombinedAutoScrollPositions();
                caretPoint.X += view.LocationOffset.X + resultPoint.X;
                caretPoint.Y += view.LocationOffset.Y + resultPoint.Y;
            }
            caretPoint.X += view.HostSite.Location.X;
            caretPoint.Y += view.HostSite.Location.Y + view.LineHeightTotalPX - 5;
            return new Point(caretPoint.X, caretPoint.Y);
        }
    }
}
