using System;
using System.Collections.Generic;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// A connector is the start or end point of a connection and is a childobject of the block object.
    /// A function chart block object (ES) holds it's connector objects themselves.
    /// This use case has to be distinguished from this. Here we are describing a logic block which belongs to a function chart block object.
    /// Connectors are also defining the flow direction within logic blocks. So input connectors are always
    /// flowing towards the inside of the logic block, output connectors away from the logic block.
    /// </summary>
    public interface IWiringEditorConnector : IWiringEditorObject, IWiringEditorBase, IServiceProvider
    {
        /// <summary>
        /// Checks if a connection can be connected to two connectors.
        /// </summary>
        /// <param name="target">Target connector</param>
        /// <param name="connection">Connection</param>
        /// <param name="replace">True, if the operation is a replace operation.</param>
        /// <returns>True, if the connection can be connected to the connectors.</returns>
        bool CanConnect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace);

        /// <summary>
        /// Connects a connection to two connectors.
        /// </summary>
        /// <param name="target">Target connector</param>
        /// <param name="connection">Connection</param>
        /// <param name="replace">True, if the operation is a replace operation.</param>
        /// <returns>True, if the connection was connected to the connectors.</returns>
        bool Connect(IWiringEditorConnector target, IWiringEditorConnection connection, bool replace);

        /// <summary>
        /// Returns all connections, that belong to a connector.
        /// </summary>
        /// <returns>Connections</returns>
        IEnumerable<IWiringEditorConnection> GetConnections();

        /// <summary>
        /// Gets the target object (source or sink) of all connections. If remoteOnly is true the target object
        /// is never the own object.
        /// </summary>
        object GetTargetObject(bool remoteOnly);

        /// <summary>
        /// Toggles the test mode for diagram customization.
        /// </summary>
        void ToggleTestMode();

        /// <summary>
        /// Indicates, whether the connection wire connects constant or variable signals.
        /// </summary>
        /// <returns>True, if the connector supports textual connections.</returns>
        bool SupportsTextualConnections();
    }
}
