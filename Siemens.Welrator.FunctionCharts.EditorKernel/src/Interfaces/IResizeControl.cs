using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IResizeControl.
	/// </summary>
	public interface IResizeControl: IDisposable, IServiceProvider
	{
		// Summary:
		//     Gets or sets a value indicating whether the control and all its child controls
		//     are displayed.
		bool Visible
		{
			// Through IServiceProvider, callers can ask this control for other services with
			// GetService.
			get;
            set;
		}
	}
}
