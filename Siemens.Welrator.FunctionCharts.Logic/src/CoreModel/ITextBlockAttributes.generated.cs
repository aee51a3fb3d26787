namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using System.Drawing;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	[Obsolete( "The attribute set is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided" )]
	internal interface ITextBlockAttributes : IAttributeSet
	{
		/// <summary>
		/// Alignment of this text within its frame: Left, Right, Center or Wallpaper (obsolete: only "Left" and "Center" are used for the time being)
		/// </summary>
		byte Alignment
		{
			get;
			set;
		}

		/// <summary>
		/// Shall the text be automatically wrapped at line breaks when its too long (true) or be cut off at any character (false)
		/// </summary>
		bool AutoWrap
		{
			get;
			set;
		}

		/// <summary>
		/// Background color of the frame these 12 bits representing 16 color values 0x50..0x5f, the highest 4 bits must be 0; the color can be white or black only
		/// </summary>
		int BackColor
		{
			get;
			set;
		}

		/// <summary>
		/// Shall this text be placed demonstratively within a frame (true) or without any frame (false)
		/// </summary>
		bool Background
		{
			get;
			set;
		}

		/// <summary>
		/// Font name
		/// </summary>
		string Font
		{
			get;
			set;
		}

		/// <summary>
		/// Font size
		/// </summary>
		int FontSize
		{
			get;
			set;
		}

		/// <summary>
		/// Color of the line around this frame these 12 bits representing 16 color values 0x50..0x5f, the highest 4 bits must be 0
		/// </summary>
		int LineColor
		{
			get;
			set;
		}

		/// <summary>
		/// Width of the line around this frame (0 = no line, 1 = normal, 2 = thick, 4 = very thick), all larger values are unused
		/// </summary>
		int LineWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Top left corner position of this frame within the sheet
		/// </summary>
		Point Location
		{
			get;
			set;
		}

		/// <summary>
		/// Size of this frame
		/// </summary>
		Size Size
		{
			get;
			set;
		}

		/// <summary>
		/// Text color these 12 bits representing 16 color values 0x50..0x5f, the highest 4 bits must be 0
		/// </summary>
		int TextColor
		{
			get;
			set;
		}

		/// <summary>
		/// Optional Wallpaper graphic file
		/// </summary>
		string Wallpaper
		{
			get;
			set;
		}

		/// <summary>
		/// Optional Wallpaper gamma value  0...1000, 0 is min (dark), 1000 is max (white).
		/// </summary>
		int WallpaperGamma
		{
			get;
			set;
		}
	}
}
