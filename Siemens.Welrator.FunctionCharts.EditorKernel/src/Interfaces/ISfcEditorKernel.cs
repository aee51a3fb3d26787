using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
   /// <summary>
	/// Summary description for ISfcEditorKernel.
	/// </summary>
   public interface ISfcEditorKernel : IEditorKernelBase
	{
		SfcInsertModes InsertMode
		{
			get;
			set;
		}

		/// <summary>
		/// Uses plain EventHandler, so handlers must read InsertMode to learn the new mode.
		/// </summary>
		event EventHandler InsertModeChanged;
	}
}
