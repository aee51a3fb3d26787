/*
 * Inline input control that edits one IEL object. The kernel sets its location and size, reads its
 * size, forwards key presses to it, and closes it with validate-and-save and keep-if-invalid
 * options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for IEsInputControl.
	/// </summary>
	public interface IEsInputControl: IDisposable
	{
		bool IsValid
		{
			get;
		}
		void Close(bool validateAndSave, bool keepIfInvalid);
		void Init();
		IEL EditObject
		{
			get;
		}
		void OnExternalKeyDown(KeyPressEventArgs e);
		#region Methods for editor kernel

		void SetLocation(Point loc);
		void SetSize(Size size);
		Size GetSize();

		#endregion
	}
}
