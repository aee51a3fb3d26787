using System;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IChartLogic : IServiceProvider
    {
        /// <summary>
        /// Both getter and setter are shared, so whichever content was stored last is returned.
        /// </summary>
        IServiceProvider LastOpenedContent { get; set; }
        /// <summary>
        /// Raised if the chart has been deleted in the database.
        /// </summary>
        event EventHandler<EventArgs> ChartDeletedEvent;
        
        /// <summary>
        /// Raised if the state of the chart has changed. Reasons for this are:
        /// - Something has been changed in the chart.
        /// - The online state has changed.
        /// - Something changed in an indirectly referenced chart. This includes state handling of referenced sub charts
        ///   and the referenced PLC DataType 'EES_Sfc_TransitionPolicy'.
        /// - Something changed in the parent chart.
        /// - Something changed in the project settings.
        /// - Something changed in the online help or the online help settings.
        /// </summary>
        event EventHandler<EventArgs> StateChangedEvent;

        /// <summary>
        /// Raised if the connection state to the target has changed.
        /// </summary>
        event EventHandler<EventArgs> TargetOnlineStateChangedEvent;

        /// <summary>
        /// Validates that the chart can be opened. E.g. if it contains syntax errors or is relevant for
        /// the runtime automation software this test will fail.
        /// </summary>
        /// <param name="uiContext"></param>
        /// <param name="callContext">Specifies the context from which the fc editor has been called.</param>
        /// <returns></returns>
        bool CanBeOpened(IWorkingContext uiContext, ValidationCallContext callContext);
        /// <summary>
        /// The state queries below are read on demand. StateChangedEvent and
        /// TargetOnlineStateChangedEvent report when they may have changed.
        /// </summary>
        bool IsUnlocked();
        ITargetMeta GetTargetMeta();
        /// <summary>
        /// GetCatalog and GetUsedElements both return an ICatalogCollection, which is IDisposable.
        /// </summary>
        ICatalogCollection GetCatalog();
        ICatalogCollection GetUsedElements();
        ConnectionState GetConnectionState();
        /// <summary>
        /// The value reported through TargetOnlineStateChangedEvent. It is distinct from
        /// GetConnectionState.
        /// </summary>
        ConnectionState GetTargetOnlineState();

        /// <summary>
        /// Called with the view frame of each opened editor. OnEditorClosed takes the same frame.
        /// </summary>
        void OnEditorOpened(IViewFrame viewFrame);
        void OnEditorClosed(IViewFrame viewFrame);
    }
}
