/*
 * Host services for the wiring editor. It supplies drag bars for the requested parameters, option
 * strings, a layout schema path and the connect mode. It also inserts charts and text, connects
 * two connectors, toggles test mode and refreshes the zoom combo boxes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
   /// Summary description for IWiringEditorAdapter.
   /// </summary>
   public interface IWiringEditorAdapter : IAdapterBase
	{
      List<IDragBar> GetDragBars(List<DragBarParams> dragBarParams);
      IList<string> GetOptions();
     
      void InsertChart(Point location);
      void InsertText(Rectangle rect);
      void CreateConnection(IELConnector connector1, IELConnector connector2);
      void ToggleTestMode(IELConnector connector);
      string GetLayoutSchemaPath();
      void UpdateZoomComboBoxes();
      IConnectMode ConnectMode
      {
         get;
      }
   }
}
