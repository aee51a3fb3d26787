/*
 * Sets the state of the checkbox drawn in the checkbox column's header, then rebuilds the header
 * so it repaints. The instance registers itself as a singleton when it is constructed.
 */
using Siemens.Welrator.PlcSim.Common;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.BusinessLogic;
using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.GridSupport
{
  internal class TraceImportGridColumnHeaderCheckbox
  {
    public TraceImportGridColumnHeaderCheckbox()
    {
      this.RegisterSingleton();
    }

    public void Set(IGridStructure grid, CheckState state)
    {
      var columnHeader = grid.ColumnHeader;
      ((ColumnHeaderPainter)columnHeader.Columns[ColumnIdent.CheckBoxColumn].Painter).CheckBoxState = state;
      columnHeader.Rebuild();
    }
  }
}
