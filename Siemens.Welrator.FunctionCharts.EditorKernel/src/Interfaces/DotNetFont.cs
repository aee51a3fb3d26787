using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// This helper class provides the Font methods provided in .NET framework
	/// </summary>
	/// <remarks> It must not be used in CommonGlobals</remarks>
	public class DotNetFont:IFont
	{
		/// <summary>
		///This Attribute holds the font instance
		/// </summary>
		/// <returns>Font object</returns>
		private Font m_Font;

		/// <summary>
		/// Font.Font property.
		/// </summary>
		/// <value>Font</value>
		public Font Font
		{
			get
			{
				return m_Font;
			}
		}
		/// <summary>
		/// DotNetFont(CommonGlobals.FontInformation font, float zoom, float printFontScale) constructor, pass params to init the m_font
		/// </summary>
		/// <param name="font"> font object</param>
		/// <param name="zoom"> zoom value</param>
		/// <param name="printFontScale">printfont scale instance</param>
		public DotNetFont(CommonGlobals.FontInformation font, float zoom, float printFontScale)
		{
			m_Font = null;
			// The zoom only decides whether a font is made; the size used is font.Size /
			// printFontScale. Example: Size 8, zoom 0.5 and MinSize 6 give 4 < 6, so Font stays
			// null.
			float size = font.Size * zoom;
			if (size < font.MinSize)
			{
				return;
			}

			size = font.Size / printFontScale;
			// A scaled size below 1 point also leaves Font null, so callers must expect null.
			if (size < 1)
			{
				return;
			}

			m_Font = new Font(font.Name, size, font.FontStyle);
		}

		/// <summary>
		/// this method it will cleanup the resources.
		/// </summary>
		public void Dispose()
		{
			if(m_Font != null)
			{
				m_Font.Dispose();
			}
		}
	}
}
