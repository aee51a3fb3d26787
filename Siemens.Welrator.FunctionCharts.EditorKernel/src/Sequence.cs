/*
 * Builds and paints the vertical run of chart elements held by an IELSequence. InitSequence walks
 * the model elements from First via Next and creates a matching control for each. It stacks them
 * top to bottom, then shifts each sideways so their centre lines meet on one shared centre line,
 * and sizes the sequence to fit. It also subscribes to the model's CollectionChangedEvent so a
 * change asks the parent editor to update, and Dispose removes that handler. OnPaint draws the
 * connecting centre line in segments that stop at branch elements.
 */
using System;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary> 
	/// Graphical representation of a sequence of chart elements.
	/// </summary>
    internal class Sequence : SfcControl
	{
		/// <summary>
		/// Only Main changes painting: it gets a background fill, and its line starts and ends half
		/// the first control's height inside the sequence.
		/// </summary>
		public enum SequenceType
		{
			Main,
			Alternative,
			Simultaneous,
            Loop
		}

		private SequenceType m_SequenceType;
		/// <summary>
		/// Describes the centerline of the actual sequence.
		/// </summary>
		private int m_CenterLine;

        private IELSequence m_Sequence;

        /// <summary>
        /// CenterLine property
        /// </summary>
        public int CenterLine
		{
			get { return m_CenterLine; }
		}


        public IELSequence ELSequence
        {
            get { return this.m_Sequence; }
        }

		/// <summary>
		/// CreateSequence Object
		/// </summary>
		/// <returns>new Sequence</returns>
        public static Sequence CreateSequence(IELSequence elSequence, SfcElement prev, SequenceType type, SfcEditorKernel editor)
		{
			Sequence sequence = new Sequence( elSequence, prev, type, editor);
			
            sequence.PostCreate ();

			return sequence;
		}

		/// <summary>
		/// Protected Constructor
		/// </summary>
        protected Sequence(IELSequence elSequence, SfcElement prev, SequenceType type, SfcEditorKernel editor)
            :base(editor)
		{
			m_SequenceType = type;

            BackColor = System.Drawing.Color.Transparent;
            m_Sequence = elSequence;
			InitSequence();
		}

		#region Methods
		private void InitSequence()
		{
			IELElement actual = m_Sequence.First;
            int width = 0;
            int height = 0;

            m_Sequence.CollectionChangedEvent += new EventHandler<CollectionChangedEventArgs>(SequenceChangedEvent);

			// Starts at half an overview element width and is raised to the largest element centre
			// line, so it never drops below that starting value.
			m_CenterLine = SfcGlobals.OverviewElementWidth / 2;

            SfcElement prev = null, current = null;
            for (; actual != null; actual = actual.Next)
            {
                switch (actual.ElementType)
                {
                    case ElementTypes.Step:
                        current = Step.CreateStep(actual as IELStep, prev, ParentEditor);
                        break;
                    case ElementTypes.Transition:
                        current = Transition.CreateTransition(actual as IELTransition, prev, ParentEditor);
                        break;
                    case ElementTypes.Jump:
                        current = Jump.CreateJump(actual as IELJump, prev, ParentEditor);
                        break;
                    case ElementTypes.Loop:
                        current = Loop.CreateLoop(actual as IELLoop, prev, ParentEditor);
                        break;
                    case ElementTypes.ABranch:
                        current = AlternativeBranch.CreateAlternativeBranch(actual as IELBranch, prev, ParentEditor);
                        break;
                    case ElementTypes.SBranch:
                        current = SimultaneousBranch.CreateSimultaneousBranch(actual as IELBranch, prev, ParentEditor);
                        break;
                    default:
                        current = null;
                        break;

                }	

                prev = current;

                // Each element keeps its X for now and goes directly below the previous one. For
                // example, heights 30 and 50 put the second element at Y 30 and make the total
                // height 80.
                current.Location = new System.Drawing.Point(current.X, height);
                height += current.Height;
                if (current.CenterLine > m_CenterLine)
                    m_CenterLine = current.CenterLine;
                
                ForegroundControls.AddElement(current, false);
            }

            foreach (BaseControl control in ForegroundControls)
            {
                SfcElement element = control as SfcElement;
                if (element != null)
                {
                    // Subtracting each element's centre line from the shared one lines them up.
                    // With m_CenterLine 50, an element whose centre line is 30 moves to X 20. The
                    // width ends as the rightmost element edge.
                    element.Location = new System.Drawing.Point(
                        (m_CenterLine - element.CenterLine), element.Y);
                    if (element.Location.X + element.Width > width)
                        width = element.Location.X + element.Width;
                }
            }

            Size = new System.Drawing.Size(width, height);
		}

		public override void Dispose()
		{
            // A new delegate for the same method and instance compares equal, so this detaches the
            // handler added in InitSequence.
            m_Sequence.CollectionChangedEvent -= new EventHandler<CollectionChangedEventArgs>(SequenceChangedEvent);
            base.Dispose();
		}

        public override void VisibilityChanged(bool updateState)
        {
            // The model is told the new visibility before the base update, and then the control is
            // invalidated so it repaints.
            m_Sequence.VisibilityChanged(Visible);
            base.VisibilityChanged(updateState);
            this.Invalidate(false);
        }

        private void SequenceChangedEvent(object sender, CollectionChangedEventArgs e)
        {
            ParentEditor.Update();
        }

		#endregion Methods

		#region Overrides

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="graphics"></param>
        protected override void OnPaint(IGraphics graphics)
		{
            IPen seqPen = graphics.GetPen(SfcGlobals.OverviewLineColor, 1F);

			if(m_SequenceType == SequenceType.Main)
			{
                IBrush backBrush = graphics.GetBrush(ParentEditor.BackColor);
                graphics.FillRectangle(backBrush, 0, 0, Width, Height);
                backBrush.Dispose();
			}
			int actTop;
			if(m_SequenceType == SequenceType.Main)
			{
				actTop = ForegroundControls[0].Height / 2;
			}
			else
			{
				actTop = 0;
			}
            int actBottom = 0; // Zeigt ende des letzten Schritts
			// Steps, loops, jumps and transitions push the current segment's bottom down to their
			// lower edge. A branch ends the segment, draws it if it is not empty, and starts the
			// next segment below the branch, so no line crosses a branch's area.
			foreach(SfcElement c in ForegroundControls)
			{
				switch(c.ELObject.ElementType)
				{
					case ElementTypes.Step:
					case ElementTypes.Loop:
					case ElementTypes.Jump:
					case ElementTypes.Transition:
                        {
                            if(actBottom < c.Y + c.Height)
						        actBottom = c.Y + c.Height ;
						    break;
                        }
					case ElementTypes.SBranch:
					case ElementTypes.ABranch:
                        if (actTop != actBottom)
                        {
                            graphics.DrawLine(seqPen, m_CenterLine, actTop, 
                                m_CenterLine, actBottom);
                        }
                        actBottom = 0;
                        actTop = c.Y + c.Height;
                        break;
				}
			}

			// The final segment runs to the sequence's end, or to half the first control's height
			// above it for Main.
			if(m_SequenceType == SequenceType.Main)
			{
				actBottom =  Height - ForegroundControls[0].Height / 2; 
			}
			else
			{
				actBottom = Height; 
			}

			if(actTop != actBottom)
			{
				graphics.DrawLine(seqPen, m_CenterLine, actTop, 
					m_CenterLine, actBottom);
			}

            if (seqPen != null)
			{
				seqPen.Dispose();
			}
		}

        /// <summary>
        /// OnMouseMove event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            base.OnMouseMove(e);
        }

		/// <summary>
		/// OnMouseDown event handler
		/// </summary>
		/// <param name="e"></param>
        protected override void OnMouseDown(ExtendedMouseEventArgs e)
		{
            base.OnMouseDown(e);
		}

		/// <summary>
		/// Hittest overridden
		/// </summary>
		/// <param name="location"></param>
		/// <returns></returns>
        public override bool HitTest(System.Drawing.Point location)
		{
            // The sequence itself never reports a hit, whatever the point.
            return false;
		}
		public override ITestObject GetAccessibleObject()
		{
			return new Test.TestSfcSequence(ParentEditor, this);
		}

		#endregion Overrides

        #region Drawing engine extensions

        protected override object DrawableCustomsObject
        {
            get
            {
                // Graphics attributes come from the model sequence, requested with a null
                // argument.
                return m_Sequence.GetGraphicsAttributes(null);
            }
        }
        #endregion Drawing engine extensions
    }
}
