/*
 * Wiring-chart editor kernel that adds page, grid, insert and data-flow settings to
 * IEditorKernelBase. Conversions between editor and logic coordinates come in location and size
 * pairs. The margin limits are returned as floats, but SetMargingSize takes integer left and right
 * sizes. SetOptions takes the same IList<string> shape that IWiringEditorAdapter.GetOptions
 * returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IWiringEditorKernel.
   /// </summary>
   public interface IWiringEditorKernel : IEditorKernelBase
	{
        void UpdateChart();
        void SetOptions(IList<string> options);

        bool DrawPageBorder
	    {
	        get;
	        set;
	    }

	    bool DrawGrid
	    {
	        get;
	        set;
	    }

        bool InsertChart
	    {
	        get;
	        set;
	    }

        bool InsertText
	    {
	        get;
	        set;
	    }

	    bool HighlightDataFlow
	    {
	        get;
	        set;
	    }

        List<IELArrangeObject> GetArrangeObjects();
        /// <summary>
        /// Overflow entries are queried separately for each margin position and page number.
        /// </summary>
        List<CfcGlobals.MarginOverflowEntry> GetMarginOverflowEntries(CfcGlobals.MarginPosition marginPosition, int page);
        Size GetPageSize();
        Point GetLogicLocation(Point editorLocation);
        Size GetLogicSize(Size editorSize);
        Point GetEditorLocation(Point location);
        Size GetEditorSize(Size size);
        float GetMinMarginSize();
        float GetMaxMarginSize();
        void SetMargingSize(int left, int right);
        void DragOverObject(string newId, string oldId, ExtendedDragEventArgs dragEvent);
        void GotoPage(int page);
   }
}
