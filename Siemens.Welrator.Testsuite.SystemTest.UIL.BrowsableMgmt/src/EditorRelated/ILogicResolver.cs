using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated
{
    /// <summary>
    /// Gives PL logic per SystemTestcase browsable. GetLogicInstancesIfExistsInSession only looks
    /// up an existing one, while GetLogicInstancesByCreatingView builds it together with a view.
    /// DisposeViews takes the ids of browsables that were deleted.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ILogicResolver
    {
        /// <summary>
        /// Get the existing Pl Logic instance
        /// </summary>
        /// <param name="browsable">The SystemTestcase</param>
        /// <returns>the IPLLogic</returns>
        IPLLogic GetLogicInstancesIfExistsInSession(IBrowsable browsable);

        /// <summary>
        /// The Play logic instanc from a view creation command
        /// </summary>
        /// <param name="browsable">The SystemTestcase browsable</param>
        /// <param name="testResultfeedbackContext">The feedback Context</param>
        /// <param name="targetDataProvider">The Target data provider</param>
        /// <returns>Instance of PlayLogic</returns>
        IPLLogic GetLogicInstancesByCreatingView(IBrowsable browsable, IFeedbackContext testResultfeedbackContext, ISemanticDataProvider targetDataProvider);

        /// <summary>
        /// Method to dispose the views
        /// </summary>
        /// <param name="browsableIds">deleted browsable ids </param>
        void DisposeViews(IEnumerable<string> browsableIds);
    }
}
