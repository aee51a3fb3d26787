using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// Summary description for ISfcEditorAdapter.
    /// </summary>
    public interface ISfcEditorAdapter : IAdapterBase
    {
        /// <summary>
        /// If you insert inline text block for STL, insert a normal STL transition and 
        /// create and instance of Logic Engine "EsStlMultilineInputControl" for editing
        /// 
        /// If you insert another texblock, create the whole text block display with 
        /// Eldiagram editor engine elements and create an instance of "EsTextBlockInputControl"
        /// for editing the label name.	
        /// </summary>
        /// <param name="rect">control rectangle of the text block or STL transition</param>
        void InsertText(Rectangle rect);

        /// <summary>
        /// Perform the same as a double-click on the given element
        /// </summary>
        /// <param name="element">SfC element to open its loupe
        /// </param>
        void OpenLoupe(IELElement element);

        /// <summary>
        /// Maps a state to its picture, and the returned image is IDisposable.
        /// </summary>
        IImageObject GetStateImage(SfcStateGlobals.State state);
    }
}
