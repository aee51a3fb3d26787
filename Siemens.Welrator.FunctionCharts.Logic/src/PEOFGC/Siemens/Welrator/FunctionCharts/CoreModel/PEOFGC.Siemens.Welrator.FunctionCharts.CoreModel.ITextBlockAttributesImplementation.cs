/*
 * Gives typed access to the thirteen layout and style attributes of a text block, held in a fixed
 * attribute set of its core object. Each getter enters a read state, fetches its slot with the
 * base reader that matches the property type, and leaves the state when the using block ends. Each
 * setter hands its slot and value to the base class's state-handling write. Colors, font size,
 * line width and gamma are plain integers here, with no conversion or range check in this class.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	/// <summary>
	/// The attributes of ITextBlockAttributes at indexes in alphabetical order of the names, as the factory creates them.
	/// </summary>
	internal sealed class ITextBlockAttributesImplementation : global::Siemens.Automation.ObjectFrame.Private.FixedAttributeSet, global::Siemens.Welrator.FunctionCharts.CoreModel.ITextBlockAttributes
	{
		internal ITextBlockAttributesImplementation( global::Siemens.Automation.ObjectFrame.ICoreObject myCoreObject )
			: base( myCoreObject, default( global::Siemens.Automation.ObjectFrame.Meta.AttributeSetId ) )
		{
		}

		public byte Alignment
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeByte( 0 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 0, value, true, true, true );
			}
		}

		public bool AutoWrap
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 1 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 1, value, true, true, true );
			}
		}

		public int BackColor
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 2 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 2, value, true, true, true );
			}
		}

		/// <summary>
		/// BackColor comes before Background because 'C' sorts before 'g' both by ordinal and
		/// ignoring case, so they take slots 2 and 3.
		/// </summary>
		public bool Background
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeBool( 3 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 3, value, true, true, true );
			}
		}

		public string Font
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 4 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 4, value, true, true, true );
			}
		}

		public int FontSize
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 5 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 5, value, true, true, true );
			}
		}

		public int LineColor
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 6 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 6, value, true, true, true );
			}
		}

		public int LineWidth
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 7 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 7, value, true, true, true );
			}
		}

		public global::System.Drawing.Point Location
		{
			get
			{
				// Location and Size have no typed base reader, so the raw value is pattern-matched
				// and falls back to (0, 0) or an empty size when the slot holds anything else.
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 8 ) is global::System.Drawing.Point value ? value : default( global::System.Drawing.Point );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 8, value, true, true, true );
			}
		}

		public global::System.Drawing.Size Size
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttribute( 9 ) is global::System.Drawing.Size value ? value : default( global::System.Drawing.Size );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 9, value, true, true, true );
			}
		}

		public int TextColor
		{
			get
			{
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 10 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 10, value, true, true, true );
			}
		}

		public string Wallpaper
		{
			get
			{
				// Font and Wallpaper go through the base string reader, so what an unset slot
				// returns is decided by the base class.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeString( 11 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 11, value, true, true, true );
			}
		}

		public int WallpaperGamma
		{
			get
			{
				// WallpaperGamma is the last name alphabetically, so it holds the highest slot,
				// 12; a new attribute sorting earlier would move it.
				using( this.StateEnterForRead() )
					return ProtectedGetAttributeInt32( 12 );
			}
			set
			{
				this.ProtectedSetAttributeWithStateHandling( 12, value, true, true, true );
			}
		}
	}
}
