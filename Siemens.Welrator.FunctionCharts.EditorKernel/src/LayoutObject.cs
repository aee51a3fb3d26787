/*
 * Common base for editor layout elements. An element holds its layout data, its container and its
 * raster rectangle, together with ignore, hide, hover, selection and visibility flags. The
 * constructor only reads the data. PostCreate must follow, to attach the container and, when the
 * container has properties, run Init and then UpdateData. DoDraw filters by ignore state and
 * display mode, lets the subclass paint, and then adds a border. Colours come from the data or
 * container properties, can be overridden by specific layouts matching the attribute extensions,
 * and the back colour can fall back to the editor or parent.
 */
using System;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Drawing;
using System.Drawing.Imaging;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal abstract class LayoutObject : IDisposable
	{
        #region Define

        /// <summary>
        /// DockStyle = 32 is 0x20, the next bit after MaxSize, so the values combine as flags.
        /// </summary>
        [FlagsAttribute]
        public enum ChangedItem
        {
            None = 0,
            Attribute = 0x1,
            Name = 0x2,
            Location = 0x4,
            Size = 0x8,
            MaxSize = 0x10,
            DockStyle = 32
        }

        /// <summary>
        /// Both is Inside | Outside.
        /// </summary>
        [FlagsAttribute]
        public enum LayoutObjectPosition
        {
            None = 0x0,
            Inside = 0x1,
            Outside = 0x2,
            Both = 0x3,
        }

        #endregion Define

        #region Data

        /// <summary>
        /// Set only in PostCreate; every member that uses the container needs PostCreate to have
        /// run.
        /// </summary>
        protected ILayoutObjectContainer m_Container;

		protected LayoutObjectPosition   m_Position;
		protected WEElementFactory.WEElementInternalData m_Data;

        protected String m_ToolTipText;
        protected String m_CascadedText;

        /// <summary>
        /// True from construction until PostCreate finds container properties; subclasses may reset
        /// it from attribute values.
        /// </summary>
        protected Boolean m_Ignore;
        /// <summary>
        /// Set by DoDraw on each draw according to the display mode.
        /// </summary>
        protected Boolean m_Hide;

        protected Rectangle m_RasterRect;

        protected Boolean m_MouseHover;
        protected Boolean m_EnableMouseHover;

        private Boolean m_Selected;

        private Boolean m_Visible;
        private String[] m_OverrideNames;

		protected int m_Id;
		/// <summary>
		/// Each construction takes the current value and then increments it, so ids count up from
		/// 0.
		/// </summary>
		private static int s_NextId;

		#endregion Data

		#region Abstract methods

		public abstract Boolean HitTest (Point position);

		protected abstract void OnPaint (IGraphics graphics,
			Rectangle bounds, WEElement.DisplayModes disModes, Boolean first);

		#endregion Abstract methods

		#region Properties

		/// <summary>
		/// Fetched lazily on first access. A null result is not cached, so the next access asks the
		/// container again.
		/// </summary>
		protected String[] OverrideNames
		{
			get
			{
				if (m_OverrideNames == null)
					m_OverrideNames = m_Container.GetAttributeExtensions (m_Data.Attribute);
				return m_OverrideNames;
			}
		}

		public LayoutObjectPosition Position
		{
			get { return m_Position; }
		}

		public Boolean Selected
		{
			get
			{
				return m_Selected;
			}

			set
			{
				// OnSelectionChanged runs only on a real change, so setting the same value twice
				// calls it once.
				if (m_Selected != value)
				{
					m_Selected = value;
					OnSelectionChanged ();
				}
			}
		}

		public Boolean SelectWithContainer
		{
			get { return m_Data.SelectWithParent; }
		}

        public ILayoutObjectContainer Container
        {
            get
            {
                return m_Container;
            }
        }

        #region MouseHover
		public Boolean MouseHover
        {
            get { return m_MouseHover; }
            set
            {
				// Ignored when the value is unchanged or when hover is disabled; that setting
				// comes from the data at construction.
				if (m_MouseHover != value && MouseHoverEnabled)
                {
                    m_MouseHover = value;
                    OnMouseHover ();
                }
            }
        }

		public Boolean MouseHoverEnabled
        {
            get { return m_EnableMouseHover; }
		}
        #endregion MouseHover

        public Rectangle RasterRectangle
		{
			get { return m_RasterRect; }
			set { m_RasterRect = value; }
		}

		public Boolean Hide
        {
            get { return m_Hide; }
        }

        public Boolean Ignore
        {
            get { return m_Ignore; }
        }

		public virtual Boolean CanOverwrite
		{
			get { return false; }
		}

        public String Attribute
        {
            get { return m_Data.Attribute; }
            set { m_Data.Attribute = value; }
        }
           
        public String Name
        {
            get
            {
                // Falls back to the attribute name when Name is null or empty.
                if (m_Data.Name != null && m_Data.Name.Length > 0)
                {
                    return m_Data.Name;
                }
                else
                {
                    return m_Data.Attribute;
                }
            }
        }

        public String ToolTipText
        {
            get { return m_ToolTipText; }
        }

        public String CascadedText
        {
            get { return m_CascadedText; }
        }

		public virtual Boolean ForceTooltip
		{
			get { return false; }
		}

		public virtual Boolean HasTooltipArea
		{
			get { return false; }
		}

		#endregion Properties

		/// <summary>
		/// Create a rasterized rectangle of the data.
		/// </summary>
		/// <returns>The rectanlge in rasterized coordinates.</returns>
		public Rectangle DataRectangle
		{
			// Rectangle.Ceiling rounds each value up, so (1.2, 3.0, 5.5, 2.1) becomes (2, 3, 6,
			// 3).
			get { return Rectangle.Ceiling (m_Data.Rect); }
		}

		public WEElementFactory.DockStyle DockStyle
		{
			get { return m_Data.DockStyle; }
		}

		public WEElementFactory.DockReference DockReference
		{
			get { return m_Data.DockReference; }
		}


		static LayoutObject ()
		{
		}

		/// <summary>
		/// Standardkonstruktor.
		/// Hier Variablen vorbelegen.
		/// </summary>
		public LayoutObject (WEElementFactory.WEElementInternalData data)
		{
			m_Data = data;

			m_ToolTipText = "";
			m_CascadedText = "";
			m_Hide = false;
            
			m_Id = s_NextId++;
			// Stays ignored until PostCreate decides otherwise, so an element that was never
			// attached draws nothing.
			m_Ignore = true;
            
			m_MouseHover = false;
			m_Visible = false;
			m_EnableMouseHover = m_Data.EnableMouseHover;
            
			m_Selected = false;

			// Starts as the rounded-up data rectangle; subclasses such as images may resize it
			// later.
			m_RasterRect = Rectangle.Ceiling (m_Data.Rect);

			//Set container of the object
			switch (m_Data.DockStyle)
			{
				case WEElementFactory.DockStyle.AddLeftTop:
				case WEElementFactory.DockStyle.AddLeftCenter:
				case WEElementFactory.DockStyle.AddLeftBottom:
				case WEElementFactory.DockStyle.AddRightTop:
				case WEElementFactory.DockStyle.AddRightCenter:
				case WEElementFactory.DockStyle.AddRightBottom:
				case WEElementFactory.DockStyle.AddTopLeft:
				case WEElementFactory.DockStyle.AddTopCenter:
				case WEElementFactory.DockStyle.AddTopRight:
				case WEElementFactory.DockStyle.AddBottomLeft:
				case WEElementFactory.DockStyle.AddBottomCenter:
				case WEElementFactory.DockStyle.AddBottomRight:
				case WEElementFactory.DockStyle.AddTopLeftCorner:
				case WEElementFactory.DockStyle.AddTopRightCorner:
				case WEElementFactory.DockStyle.AddBottomLeftCorner:
				case WEElementFactory.DockStyle.AddBottomRightCorner:
                    // All Add* dock styles place the element outside its container and every other
                    // style places it inside. This position is forwarded by OnLayoutChanged.
                    m_Position = LayoutObjectPosition.Outside;
					break;
                default:
                    m_Position = LayoutObjectPosition.Inside;
					break;
            }
		}

		/// <summary>
        /// Set the Container from an already created graphikal element
		/// </summary>
        public virtual void PostCreate(ILayoutObjectContainer container)
        {
            m_Container = container;

            //Check if Container has properties.
            if (this.Container.HasProperties)
            {
                // Init runs before UpdateData, so subclass state such as colours exists before
                // data-driven updates. Without properties, neither runs and the element stays
                // ignored.
                m_Ignore = false;
                Init();
				this.UpdateData();
            }
            else
            {
                m_Ignore = true;
            }
       } 

		public virtual void Dispose ()
		{
		}

		private void PropertyChanged (Object sender, EventArgs e)
		{
			UpdateData ();
			m_Container.Invalidate (false);
		}

		#region Overridables

		/// <summary>
		/// Init is called when a layout is created by WEFactory.
		/// </summary>
		protected virtual void Init ()
		{
		}

		protected virtual void UpdateData ()
		{
			// With an empty attribute, the previously cached override names are kept.
			if (!String.IsNullOrEmpty (m_Data.Attribute))
				m_OverrideNames = m_Container.GetAttributeExtensions (m_Data.Attribute);
		}

		/// <summary>
		/// Start drawing.
		/// </summary>
		public virtual void DoDraw (IGraphics graphics, WEElement.DisplayModes disModes,
            Rectangle bounds, Boolean first)
		{
			// Ignored elements draw nothing, not even a border, and leave m_Hide unchanged.
			if (m_Ignore)
				return;

			WEElement.DisplayModes disMode;

			if (m_Container.ParentEditor.Online)
				disMode = m_Data.DisplayModeOnline;
			else
				disMode = m_Data.DisplayModeOffline;

			// Every requested flag must be in the element's mode. Requesting 3 against a mode of 1
			// gives 1 != 3, so the element hides.
			if ((disMode & disModes) != disModes) //one of the display modes doesn't fit
			{
				m_Hide = true;
				return;
			}
			else
			{
				m_Hide = false;
			}

			OnPaint (graphics, bounds, disModes, first);

			// The border is drawn after OnPaint so it lies over the content. It uses a 1-pixel pen
			// in the raw data ForeColor and is skipped for an empty rect.
			Rectangle rect = Raster.RasterToScreen (RasterRectangle);
			rect.Offset (bounds.Location);

			if (!rect.IsEmpty
				&& m_Data.BorderStyle != WEElementFactory.BorderStyle.None)
			{
				IPen borderPen = graphics.GetPen (m_Data.ForeColor, 1.0F);

				switch (m_Data.BorderStyle)
				{
					case WEElementFactory.BorderStyle.Rectangle:
						graphics.DrawRectangle (borderPen, rect);
						break;
					case WEElementFactory.BorderStyle.RoundRectangle:
						graphics.DrawRoundRectangle (borderPen, rect);
						break;
					case WEElementFactory.BorderStyle.Ellipse:
						graphics.DrawEllipse (borderPen, rect);
						break;
				}

				if (borderPen != null)
					borderPen.Dispose ();
			}
		}

		protected virtual void OnMouseHover ()
		{
        }

		protected virtual void OnSelectionChanged ()
		{
		}

		/// <summary>
		/// This method is called when the selection state of the parent element changes.
		/// </summary>
		/// <param name="selected">true if the parent element is selected</param>
		public void ParentSelectionChanged (Boolean selected)
		{
			// Deselection always passes through, while selection passes only when SelectWithParent
			// is set.
			if (m_Data.SelectWithParent || !selected)
				Selected = selected;
		}
		#endregion Overridables

		#region Utility

        public Boolean ContainsPosition(Point position)
        {
            Rectangle rect = Raster.RasterToScreen(RasterRectangle);

            // Edges are inclusive. Right and Bottom are X+Width and Y+Height, so a point exactly
            // there still counts as inside.
            if (position.X < rect.Left || position.X > rect.Right ||
                position.Y < rect.Top  || position.Y > rect.Bottom)
            {
                return false;
            }

            return true;
        }

		/// <summary>
		/// Resolution order: the data colour or container property, then the last matching
		/// BackColor specific layout across the override names, then, if the result is still Empty,
		/// the editor back colour unless it is Transparent, else the container's parent colour.
		/// </summary>
		protected virtual Color GetBackColor ()
		{
			Color color;

			if (m_Data.BackColorSet == WEElementFactory.SetValue.UseDBValue)
				color = GetColor ("FunctionCharts.BackColor", m_Data.BackColor);
			else
				color = m_Data.BackColor;

			if (OverrideNames != null)
			{
				foreach (String optString in OverrideNames)
				{
					foreach (WEElementFactory.WEElementSpecificLayout spec in m_Data.SpecificLayouts)
					{
						if (spec.SpecType == WEElementFactory.SpecificLayoutType.BackColor && optString == spec.Name)
						{
							WEElementFactory.WEElementSpecificBackColor specBackColor =
								spec as WEElementFactory.WEElementSpecificBackColor;
							if (specBackColor != null)
								color = specBackColor.Color;
						}
					}
				}
			}

			if (color == Color.Empty)
			{
				if (m_Container.ParentEditor.BackColor != Color.Transparent)
					color = m_Container.ParentEditor.BackColor;
				else
					color = m_Container.GetParentBackColor ();
			}

			return color;
		}

		/// <summary>
		/// Same resolution as GetBackColor but with no fallback, so this can return Color.Empty.
		/// </summary>
		protected virtual Color GetForeColor ()
		{
			Color color;

			if (m_Data.ForeColorSet == WEElementFactory.SetValue.UseDBValue)
				color = GetColor ("FunctionCharts.ForeColor", m_Data.ForeColor);
			else
				color = m_Data.ForeColor;

			if (OverrideNames != null)
			{
				foreach (String optName in OverrideNames)
				{
					foreach (WEElementFactory.WEElementSpecificLayout spec in m_Data.SpecificLayouts)
					{
						if (spec.SpecType == WEElementFactory.SpecificLayoutType.ForeColor && optName == spec.Name)
						{
							WEElementFactory.WEElementSpecificForeColor specForeColor =
								spec as WEElementFactory.WEElementSpecificForeColor;
							if (specForeColor != null)
								color = specForeColor.Color;
						}
					}
				}
			}

			return color;
		}

        public virtual Boolean CheckOfflineDisplay(WEElement.DisplayModes disMode)
        {
            if ((m_Data.DisplayModeOffline & disMode)== disMode)
            {
                return true;
            }
            return false;
        }

        protected void ExtractTooltip (String tooltipText)
        {
        }

        internal void OnLayoutChanged (ChangedItem changes)
		{
            // Forwards the change together with this element's Inside/Outside position.
            m_Container.LayoutChanged(changes, this.m_Position); 
        }

        public virtual int GetDockWidth ()
        {
            return RasterRectangle.Width;
        }

        public virtual int GetDockHeight ()
        {
            return RasterRectangle.Height;
        }

        #endregion Utility

        /// <summary>
        /// Accepts a Color or an int ARGB value; any other type or null yields defValue. A colour
        /// whose ARGB value is 0 is replaced by defValue unless its Name is Transparent.
        /// </summary>
        protected Color GetColor(String propertyName, Color defValue)
        {
            Color color = defValue;
            Object attribute = m_Container.GetAttribute(propertyName);      
            if (attribute is Color)
            {
                color = (Color)attribute;
                if (color.ToArgb() == 0 && color.Name != "Transparent")
                {
                    color = defValue;
                }
            }
            else if (attribute is int)
            {
                color = Color.FromArgb((int)attribute);
                if (color.ToArgb() == 0 && color.Name != "Transparent")
                {
                    color = defValue;
                }
            }
            return color;
        }

        protected String GetString(String propertyName)
        {
            Object attribute;
            String text = "";
            attribute = m_Container.GetAttribute(propertyName);      
            // Any non-string value, including null, yields an empty string.
            if (attribute is String)
            {
                text = (String)attribute;
            }
            return text;
        }

        protected Object GetProperty(String propertyName)
        {        
			return m_Container.GetAttribute(propertyName);
        }

		public static void DrawImage (IGraphics graphics, IImageObject image, Rectangle rect, float gamma)
		{
			if (image != null)
			{
				// The image is resized in place to the target size. If resizing fails, nothing is
				// drawn.
				if (image.Size.Width != rect.Size.Width
					|| image.Size.Height != rect.Size.Height)
				{
					if (!image.Resize (rect.Size))
						return;
				}

				try
				{
					// With gamma 1.0, as LayoutImage passes, the gamma setting leaves the image
					// brightness unchanged.
					ImageAttributes attribs = new ImageAttributes ();

					//get the gamma setting for this layout
					attribs.SetGamma (gamma);

					graphics.DrawImage (image, rect, 0, 0, image.Size.Width, image.Size.Height, GraphicsUnit.Pixel, attribs);
				}
				catch (ArgumentNullException e)
				{
					// Drawing failures are rethrown as EsGeneralException with the original
					// exception attached.
					throw new EsGeneralException (false, EditorErrorIds.Editor.Cfc, "LayoutObject", "DrawImage", "2", e);
				}
				catch (OutOfMemoryException e)
				{
					throw new EsGeneralException (false, EditorErrorIds.Editor.Cfc, "LayoutObject", "DrawImage", "1", e);
				}
			}
		}

		public virtual void SetVisible(Boolean visible, Boolean updateState)
		{
			//some layout elements only update their graphics object if they are visible
			//this layout element recognized that visibility changed from false to true
			//and instructs the graphics object to update, if the visibility flag is handled
			//by this layout element (updateState = true)
			if (m_Visible == visible) //visibility unchanged
				return;

			m_Visible = visible;
			// Only a change from hidden to visible refreshes the data; hiding does nothing more
			// than record the flag.
			if (m_Visible)
				UpdateData ();
		}

        public virtual void Update()
        {
            // Refreshes the data without invalidating the container.
            UpdateData();
        }
	}
} //namespace Siemens.Welrator.FunctionCharts.EditorKernel
