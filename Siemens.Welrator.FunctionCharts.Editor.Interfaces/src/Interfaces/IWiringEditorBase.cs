using System;
using Siemens.Automation.CommonServices;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Enum of all possible FC types.
    /// </summary>
    public enum WiringEditorObjectType 
    { 
        /// <summary>
        /// None is 0, the default for an unset WiringEditorObjectType.
        /// </summary>
        None, 
        Diagram, 
        TextBlock, 
        Connection, 
        Block, 
        InputConnector, 
        OutputConnector, 
        /// <summary>
        /// Values are compared against ObjectType, so reordering them changes the stored numbers.
        /// </summary>
        FreeConnector,
        // The names the callers use: other names of the values above, and the further values they need.
        All = None,
        PartitionDiagram = Diagram,
        LoupeChart = Diagram,
        Chart = Diagram,
        SinkConnector = InputConnector,
        Sink = InputConnector,
        SourceConnector = OutputConnector,
        Source = OutputConnector,
        FreeSource = FreeConnector,
        FreeSink = FreeConnector,
        FloatingConnector = FreeConnector,
        IOReference = FreeConnector,
        IOAssignment = FreeConnector,
        ProgramIO = Block,
        BlockIo = Block,
        TextField = TextBlock, 
    }


    /// <summary>
    /// The base interface for all FC objects.
    /// </summary>
    public interface IWiringEditorBase : IServiceProvider
    {
        /// <summary>
        /// Returns true, if the FC object is outside the area of the FunctionChart.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// Returns the FC type of the FC object.
        /// </summary>
        WiringEditorObjectType ObjectType { get; }

        /// <summary>
        /// Returns the MSAA name of the FC object.
        /// </summary>
        string MsaaName { get; }

        /// <summary>
        /// Returns the  value of the FC object for MSAA.
        /// </summary>
        string MsaaValue { get; }

        /// <summary>
        /// Returns the parent object of the FC object, e.g. the diagram.
        /// </summary>
        /// <returns>Parent object</returns>
        IWiringEditorBase GetParent();

        /// <summary>
        /// Returns the diagram of the FC object.
        /// </summary>
        /// <returns>Diagram</returns>
        IWiringEditorDiagram GetDiagram();

        /// <summary>
        /// Returns the selection object used in e.g. the PropertyWindow.
        /// </summary>
        /// <returns>Selection object</returns>
        object GetSelectionObject();

        /// <summary>
        /// Returns the location navigator of the FC object, e.g. to go to the next input connector.
        /// </summary>
        /// <returns>Location navigation</returns>
        ILocationNavigator GetLocationNavigator();

        /// <summary>
        /// Returns the Layout of the FC object.
        /// </summary>
        /// <returns>Layout</returns>
        IWiringEditorLayout GetLayout();
    }
}
