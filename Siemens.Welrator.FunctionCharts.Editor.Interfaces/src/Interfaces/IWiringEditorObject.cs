using System;
using System.Drawing;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// The base interface for textblock, logic block, input and output connector.
    /// </summary>
    public interface IWiringEditorObject : IWiringEditorBase, IServiceProvider
    {
        /// <summary>
        /// The location of the FC object.
        /// </summary>
        Point DisplayLocation { get; set; }

        /// <summary>
        /// The size of the FC object.
        /// </summary>
        Size DisplaySize { get; set; }

        /// <summary>
        /// True, if the FC object should be selected after adding.
        /// </summary>
        bool SelectAfterAdd { get; }

        /// <summary>
        /// Returns all child objects of the FC object of the filter type.
        /// </summary>
        /// <param name="filterType">Filter type</param>
        /// <returns>Children objects</returns>
        IWiringEditorCollection GetChildren(WiringEditorObjectType filterType);
    }
}
