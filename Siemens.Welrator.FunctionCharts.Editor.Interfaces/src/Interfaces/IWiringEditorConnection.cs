using System;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// A connection is assigned to one source and one sink connector. If the connection
    /// has been created by a graphic operation (like drag&drop) the diagram object will be returned as the source.
    /// </summary>
    public interface IWiringEditorConnection : IWiringEditorBase, IServiceProvider
    {
        /// <summary>
        /// Returns true, if the connection is assigned to the sink connector of an open negation.
        /// </summary>
        bool Negation { get; }

        /// <summary>
        /// For future use (online). Shows the current boolean value of the connection if in online mode.
        /// </summary>
        Nullable<bool> OnlineValue { get; }

        /// <summary>
        /// Raised when this connection changes. It is separate from the collection events of
        /// IWiringEditorDiagram.GetConnections.
        /// </summary>
        event EventHandler<EventArgs> ConnectionChangedEvent;

        IWiringEditorConnector GetSourceConnector();
        IWiringEditorConnector GetSinkConnector();
        /// <summary>
        /// The ForMargin variants sit beside the plain getters and may return a different connector
        /// for the same connection.
        /// </summary>
        IWiringEditorConnector GetSourceConnectorForMargin();
        IWiringEditorConnector GetSinkConnectorForMargin();
    }
}
