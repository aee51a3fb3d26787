/*
 * Presents a control as a drag bar whose location is reported and set in unscrolled host
 * coordinates by offsetting it with the host's scroll position. The margin object passed at
 * construction is handed out unchanged through IDragBar.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
	using System.Drawing;
	using Siemens.Automation.UI.Controls.WindowlessFramework;
	using Siemens.Automation.UI.Controls;
	using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

	internal class DragBar : UserControl, IDragBar
	{
		private HostElement m_Host;
		private object m_Margin;

		public DragBar(HostElement host, object margin)
		{
			m_Margin = margin;
			m_Host = host;
		}

		#region Properties

		/// <summary>
		/// The getter subtracts the host's AutoScrollPosition and the setter adds it, so the two
		/// round-trip. Example: a stored X of 50 with AutoScrollPosition.X of -100 reads as 150,
		/// and setting 150 stores 50 again.
		/// </summary>
		public Point Location
		{
			get
			{
				return new Point(
					base.Location.X - m_Host.AutoScrollPosition.X,
					base.Location.Y - m_Host.AutoScrollPosition.Y);
			}

			set
			{
				base.Location = new Point(
					value.X + m_Host.AutoScrollPosition.X,
					value.Y + m_Host.AutoScrollPosition.Y);
			}
		}

		#endregion

		#region IDragBar Members

		object IDragBar.Margin
		{
			get
			{
				return m_Margin;
			}
		}

		#endregion
	}
}
