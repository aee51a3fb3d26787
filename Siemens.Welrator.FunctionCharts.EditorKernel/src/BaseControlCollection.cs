using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Collection class for ControlCollection.
    /// </summary>
    class BaseControlCollection : List<BaseControl>, IDisposable
    {
        #region Members
        /// <summary>
        /// Owner of the collection.
        /// </summary>
        protected Object m_Parent;

        /// <summary>
        /// Controls in draw order.
        /// </summary>
        protected List<BaseControl> m_DrawOrder;

        /// <summary>
        /// Autoplace controls.
        /// </summary>
        private List<BaseControl> m_Autoplace;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Owner of the collection.</param>
        public BaseControlCollection(Object parent)
        {
            // This list keeps insertion order; m_DrawOrder holds the same controls in paint and
            // hit-test order, and m_Autoplace holds a subset in placing order.
            this.m_Parent = parent;

            m_DrawOrder = new List<BaseControl>();
            m_Autoplace = new List<BaseControl>();
        }
        #endregion

        #region Disposable
        /// <summary>
        /// Dispose objects.
        /// </summary>
        public virtual void Dispose()
        {
            Clear();
        }
        #endregion

        #region Collection methods
        /// <summary>
        /// Remove all controls.
        /// </summary>
        public new void Clear()
        {
            // Each Dispose must take the control out of this list through Remove, or Count never
            // drops and this loop never ends.
            while (this.Count > 0)
            {
                //This generates a call to remove, so it is not neccessary
                //to explicitly remove the element from the list.
                this[0].Dispose();
            }

            // These lists are cleared again because Remove only takes out controls still held in
            // the main list.
            m_DrawOrder.Clear();
            m_Autoplace.Clear();

            base.Clear();
        }

        /// <summary>
        /// Get the control in draw order at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>The item at the specified index.</returns>
        public BaseControl GetDrawOrderControlAt(int index)
        {
            // Out of range returns null instead of throwing.
            if ((index < 0) || (index >= m_DrawOrder.Count))
                return null;

            return m_DrawOrder[index];
        }
        #endregion New list methods
        #region Add

        /// <summary>
        /// Add the control.
        /// </summary>
        /// <param name="ctrl">Control.</param>
        new public void Add(BaseControl ctrl)
        {
            // Callers must use AddElement or InsertElement so the draw order list stays in step
            // with this list.
            throw new NotSupportedException();

        }

        /// <summary>
        /// Add an element control.
        /// </summary>
        /// <param name="control">Element to add.</param>
        /// <param name="first">Add element first.</param>
        internal void AddElement(BaseControl control, bool first)
        {
            if (this.Contains(control))
            {
                return;
            }

            // The main list always appends; "first" only affects the draw order.
            base.Add(control);

            if (first)
            {
                m_DrawOrder.Insert(0, control);
            }
            else
            {
                m_DrawOrder.Add(control);
            }

            // The child gets the owner as parent only when the owner is itself a control;
            // otherwise its parent is cleared.
            if (m_Parent is BaseControl)
                control.Parent = m_Parent as BaseControl;
            else
                control.Parent = null;
        }

        /// <summary>
        /// Insert element control
        /// </summary>
        /// <param name="control">Element to insert.</param>
        /// <param name="index">Index of element.</param>
        internal void InsertElement(WEElement control,int index)
        {
            if (this.Contains(control))
            {
                return;
            }

            // The same index is used for both lists, so it must be valid for each, 0 to Count, or
            // Insert throws.
            this.Insert(index,control);
            this.m_DrawOrder.Insert(index,control);

            if (m_Parent is BaseControl)
                control.Parent = m_Parent as BaseControl;
            else
                control.Parent = null;
        }

        
        
        #endregion
        #region Remove
        /// <summary>
        /// Remove the control.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <returns>Did remove succeed.</returns>
        new public bool Remove(BaseControl control)
        {
            if (!this.Contains(control))
            {
                return false;
            }

            // The control leaves all three lists together; a control not in the main list is left
            // untouched, even in the autoplace list.
            m_Autoplace.Remove(control);
            m_DrawOrder.Remove(control);
            base.Remove(control);

            return true;
        }
        #endregion

        #region Controlstuff
        /// <summary>
        /// Sort indexes
        /// </summary>
        /// <param name="obj">Control to move.</param>
        /// <param name="index">New draw order index.</param>
        public void SetChildIndex(BaseControl obj, int index)
        {
                // Only a control already in the draw order is moved. The index applies to the list
                // without the control, and a negative index puts it last.
                if (m_DrawOrder.Remove(obj))
                {
                    if (index >= 0)
                        m_DrawOrder.Insert(index, obj);
                    else
                        m_DrawOrder.Add(obj);
                }
        }

        /// <summary>
        /// Update the draw order list. Should be called before 
        /// each Paint event for correct draw order.
        /// </summary>
        public void UpdateDrawOrder()
        {
            // Moving overlap element on top
            List<BaseControl> overlapElements = new List<BaseControl>();
            
            // First pass: overlap elements go to the front, since lookups that stop at the first
            // hit treat earlier entries as topmost.
            for (int i=0;i<m_DrawOrder.Count;i++)
            {
                WEElement curObject = m_DrawOrder[i] as WEElement;

                if ((curObject != null) && ((curObject.ActualDisplayMode & WEElement.DisplayModes.Overlap)!=0))
                {
                    overlapElements.Add(curObject);
                }
            }

             
            // Second pass: everything else follows in its old relative order, e.g. [A, B(overlap),
            // C] becomes [B, A, C].
            for (int i=0;i<m_DrawOrder.Count;i++)
            {
                WEElement curObject = m_DrawOrder[i] as WEElement;

                if (curObject != null)
                {
                    if ((curObject.ActualDisplayMode & WEElement.DisplayModes.Overlap) == 0)
                    {
                        overlapElements.Add(curObject);
                    }

                }
                else
                    overlapElements.Add(m_DrawOrder[i]);
                 
            }
            // The list is replaced rather than edited, so each control appears exactly once as
            // before.
            m_DrawOrder = overlapElements;
        }

        /// <summary>
        /// GetControlAtLocation.
        /// </summary>
        /// <param name="location">Position to check.</param>
        /// <returns>Control at position.</returns>
        public BaseControl GetControlAtLocation(Point location)
        {
            BaseControl ret = null;
            // This searches in collection order, not draw order, and returns the first hit,
            // including nested controls.
            for (int i=0;i<Count;i++)
            {
                ret = this[i].GetControlAtLocation(location);
                if (ret != null)
                    break;
            }
            return ret;
        }

        /// <summary>
        /// GetTopControlAtLocation.
        /// </summary>
        /// <param name="location">Position to check.</param>
        /// <returns>Control at position.</returns>
        public BaseControl GetTopControlAtLocation(Point location)
        {
            BaseControl ret = null;
            // The loop below walks the draw order with the main list's count, so both must hold
            // the same controls.
            if (Count != m_DrawOrder.Count)
            {
                MessageBox.Show("DrawOrder invalid in BaseControlCollection");
            }
            for (int i=0;i<Count;i++)
            {
                // The first hit in draw order wins, so an overlap element is found before what
                // lies under it.
                ret = m_DrawOrder[i].GetControlAtLocation(location);
                if (ret != null)
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Check whether there is any selectable control at the specified
        /// location. BaseControl must be marked as selectable by property.
        /// </summary>
        /// <param name="location">Position to check.</param>
        /// <returns>Control at position.</returns>
        internal BaseControl GetTopSelectableControl(Point location)
        {
            BaseControl ret = null;
            if (Count != m_DrawOrder.Count)
            {
                MessageBox.Show("DrawOrder invalid in BaseControlCollection");
            }
            for (int i=0;i<Count;i++)
            {
                // Only controls marked selectable count; an unselectable control at the point does
                // not stop the search.
                ret = this.m_DrawOrder[i].GetSelectableControlAtLocation(location);
                if (ret != null)
                    break;
            }
            return ret;
        }
        #endregion

        #region Autoplace
        #region Append/Insert
        /// <summary>
        /// Append/insert an autoplace control.
        /// </summary>
        /// <param name="control">Control to add.</param>
        /// <param name="append">Append control otherwise insert.</param>
        public void AddAutoplaceControl(BaseControl control, bool append)
        {
            // A control is listed once; adding it again neither moves nor duplicates it.
            if (!m_Autoplace.Contains(control))
            {
                if (append)
                {
                    m_Autoplace.Add(control);
                }
                else
                {
                    m_Autoplace.Insert(0, control);
                }
            }
            
        }

        /// <summary>
        /// Insert an autoplace control.
        /// </summary>
        /// <param name="control">Control to add.</param>
        /// <param name="index">Index of control.</param>
        public void AddAutoplaceControl(BaseControl control, int index)
        {
            if (!m_Autoplace.Contains(control))
            {
                m_Autoplace.Insert(index, control);
            }
        }
        #endregion

        /// <summary>
        /// Number of autoplace controls.
        /// </summary>
        /// <returns>Autoplace count.</returns>
        public int GetAutoplaceControlCount()
        {
            return m_Autoplace.Count;
        }

        /// <summary>
        /// Get autoplace control.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns>Autoplace control.</returns>
        public BaseControl GetAutoplaceControl(int index)
        {
            // Out of range returns null, while RemoveAutoplaceControl(int) throws for a bad index.
            if (index >= m_Autoplace.Count || index < 0)
            {
                return null;
            }

            return m_Autoplace[index];
        }

        #region Remove
        /// <summary>
        /// Remove autoplace control.
        /// </summary>
        /// <param name="control">Control to remove.</param>
        public void RemoveAutoplaceControl(BaseControl control)
        {
            m_Autoplace.Remove(control);
        }

        /// <summary>
        /// Remove autoplace control.
        /// </summary>
        /// <param name="index">Index of control.</param>
        public void RemoveAutoplaceControl(int index)
        {
            m_Autoplace.RemoveAt(index);
        }
        #endregion

        /// <summary>
        /// Returns index of autoplace control.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <returns>Index.</returns>
        internal int GetAutoplaceIndex(BaseControl control)
        {
            return m_Autoplace.IndexOf(control);
        }

        /// <summary>
        /// Set autoplace index of control.
        /// </summary>
        /// <param name="control">Control to set.</param>
        /// <param name="index">Index.</param>
        internal void SetAutoplaceIndex(BaseControl control, int index)
        {
            // Removing first makes the index refer to the list without the control; a control not
            // yet listed is inserted anyway.
            m_Autoplace.Remove(control);
            m_Autoplace.Insert(index, control);
        }

        /// <summary>
        /// Get autoplace bounds. Call before painting for correct placing.
        /// </summary>
        /// <param name="addAutoplaceControls">The autoplace controls get added.</param>
        /// <returns>Autoplace bounds of the controls.</returns>
        public virtual IList<Rectangle> GetAutoplaceBounds(bool addAutoplaceControls)
        {
            List<Rectangle> ret = new List<Rectangle>();

            // One rectangle per control, in collection order.
            foreach (BaseControl ctrl in this)
            {
                ret.Add(ctrl.GetAutoplaceBounds());
            }

            return ret;
        }
        #endregion

        #region Find
        /// <summary>
        /// Find object.
        /// </summary>
        /// <param name="id">Id of object.</param>
        /// <returns>Object.</returns>
        internal ISelectableObject FindObject(int id)
        {
            ISelectableObject ret = null;
            
            // Depth first: each control, then its foreground children, then its background
            // children; the first match wins.
            foreach (BaseControl control in this)
            {
                if (control.Id == id)
                {
                    // A matching control that is not an ISelectableObject yields null, so the
                    // search goes on.
                    ret = control as ISelectableObject;
                }
                else
                {
                    ret = control.ForegroundControls.FindObject(id);
                    if (ret == null)
                    {
                        ret = control.BackgroundControls.FindObject(id);
                    }
                }
                
                if (ret != null)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Find control for object.
        /// </summary>
        /// <param name="logObject">Object.</param>
        /// <returns>Corresponding control.</returns>
        internal BaseControl FindControl(IEL logObject)
        {
            BaseControl ret = null;
            foreach (BaseControl control in this)
            {
                // Each child searches itself and its own children; the first non-null result ends
                // the search.
                ret = control.FindControl(logObject);
                if (ret != null)
                {
                    break;
                }
            }
            return ret;
        }
        #endregion

    }
}
