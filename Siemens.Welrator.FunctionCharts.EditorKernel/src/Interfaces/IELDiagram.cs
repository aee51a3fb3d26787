/*
 * Describes a chart diagram as an IELObject laid out in rows and columns of pages with a fixed
 * page size and settable left and right margins. Rows and columns each have a CanModify query, the
 * margin size has read-only minimum and maximum values, and view changes are announced through
 * paired OnViewChanging and OnViewChanged calls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IELDiagram.
	/// </summary>
	public interface IELDiagram : IELObject
	{
		int Rows
		{
			get;
			set;
		}
		int Columns
		{
			get;
			set;
		}
		CfcGlobals.MarginMode MarginMode
		{
			get;
			set;
		}
		int MaxMarginSize
		{
			get;
		}
		int MinMarginSize
		{
			get;
		}
		int PageWidth
		{
			get;
		}

		int PageHeight
		{
			get;
		}

		bool TwoLineMargin
		{
			get;
			set;
		}
		int MarginSizeRight
		{
			get;
			set;
		}

		int MarginSizeLeft
		{
			get;
			set;
		}

		Size GetPageSize();
		IELCollection GetConnections();
		string GetContextMenuName(object selection);
		void OnViewChanging();
		void OnViewChanged();
		bool CanModifyRows();
        bool CanModifyColumns();
		void UseLocalSettings();
        void UseBLSettings(bool save);
	}
}
