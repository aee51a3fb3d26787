using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    /// <summary>
    /// Provides the necessary interface to explicitly call the commmand processor
    /// </summary>
    internal interface IELEditor
    {
        /// <summary>
        /// explicitly get the command processor
        /// </summary>
        /// <remarks>here: needed for multi- and scatterselection</remarks>
        IEsCommandProcessor CommandProcessor { get; }

        /// <summary>
        /// These members let editor logic reach editor services without depending on the editor
        /// type.
        /// </summary>
        string GetResourceName();

        string GetReferenceFromObject(object obj);

        /// <summary>
        /// Maps a wiring object to its editor object. RemoveCachedEditorObject drops that mapping
        /// for the same object.
        /// </summary>
        IEL GetEditorObject(IWiringEditorBase obj);
        void RemoveCachedEditorObject(IWiringEditorBase obj);
    }
}
