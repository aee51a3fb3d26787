/*
 * Holds the routing areas of one router control as a list, plus child ObjectArea nodes that form a
 * tree, and keeps the control's router rectangle current from the control's events. The
 * constructor subscribes to four control events and Dispose removes them; a removed control also
 * takes this node out of its parent collection. ToByte writes the tree depth-first (own areas,
 * then each child in order), and FromByte reads in the same order. The tree and its areas must
 * therefore be unchanged between the two calls, and each read result sets the control's display
 * mode.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel {
  internal class ObjectArea : List<ElementArea>, IDisposable {
    private IRouterControl m_Control;
    private IList<ObjectArea> m_Children;
    private IList<ObjectArea> m_ParentCollection;

    public IList<ObjectArea> Children {
      get { return m_Children; }
    }

    public IRouterControl Control {
      get { return m_Control; }
    }

    /// <summary>
    /// parentCollection is the list that holds this node; move and resize events reorder it.
    /// </summary>
    internal ObjectArea(IRouterControl control, IList<ObjectArea> parentCollection) {
      m_Control = control;
      m_Children = new List<ObjectArea>();
      m_ParentCollection = parentCollection;
      m_Control.RouterObjectAddElement += new EventHandler<RouterObjectAddElementEventArgs>(RouterObjectElementAdded);
      m_Control.RouterObjectMoved += new EventHandler<EventArgs>(RouterObjectMoved);
      m_Control.RouterObjectSizeChanged += new EventHandler<EventArgs>(RouterObjectSizeChanged);
      m_Control.RouterObjectRemoved += new EventHandler<EventArgs>(RouterObjectRemoved);
    }

    public void Dispose() {
      // Unsubscribing with new delegate instances works because delegates compare equal by target
      // and method.
      m_Control.RouterObjectAddElement -= new EventHandler<RouterObjectAddElementEventArgs>(RouterObjectElementAdded);
      m_Control.RouterObjectMoved -= new EventHandler<EventArgs>(RouterObjectMoved);
      m_Control.RouterObjectSizeChanged -= new EventHandler<EventArgs>(RouterObjectSizeChanged);
      m_Control.RouterObjectRemoved -= new EventHandler<EventArgs>(RouterObjectRemoved);
    }

    /// <summary>
    /// Upper bound in bytes for the whole subtree, since areas that ToByte skips are counted too: 3
    /// own areas plus a child with 2 give 5 × AREASIZE.
    /// </summary>
    public int MemorySize() {
      int retVal = this.Count * ElementArea.AREASIZE;

      foreach (ObjectArea oa in m_Children) {
        retVal += oa.MemorySize();
      }
      return retVal;
    }

    /// <summary>
    /// Searches the children from the last one backwards and returns the first hit from that
    /// subtree. Only when no child has one does it take the last own area that is not Ignore.
    /// Returns null if the whole subtree has none.
    /// </summary>
    public ElementArea GetLastChild() {
      ElementArea _child = null;

      for (int i = m_Children.Count - 1; i >= 0 ; i--) {
          _child = m_Children[i].GetLastChild();
          if (_child != null) break;
      }

      if (_child == null) {
          for (int i = Count - 1; i >= 0; i--)
          {
              if (this[i].Type != ElementArea.RoutingTypes.Ignore)
              {
                  _child = this[i]; break;
              }
          }
      }

      return _child;
    }

    /// <summary>
    /// Returns the number of records written for the subtree, which can be less than the number of
    /// areas.
    /// </summary>
    public int ToByte(BinaryWriter streamWriter, bool topLevel, int xOffset) {
      int d = 0;

      for (int i = 0; i < this.Count; i++) {
        if (this[i].ToByte(streamWriter, xOffset)) {
          d++;
        }
      }

      foreach (ObjectArea oa in m_Children) {
        d += oa.ToByte(streamWriter, false, xOffset);
      }
      return d;
    }

    public void FromByte(BinaryReader streamReader, int xOffset) {
      for (int i = 0; i < this.Count; i++) {
        // OK brings the control back to the editor's display mode, Error switches it to Overlap,
        // and Ignore leaves it unchanged; each mode is set only when it differs from the current
        // one.
        switch (this[i].FromByte(streamReader, xOffset)) {
          case ElementArea.ReadResult.OK:
            if (m_Control.ActualDisplayMode != m_Control.ParentEditor.DisplayMode) {
              m_Control.SetDisplayMode(m_Control.ParentEditor.DisplayMode);
            }
            break;
          case ElementArea.ReadResult.Error:
            if (m_Control.ActualDisplayMode != WEElement.DisplayModes.Overlap) {
              m_Control.SetDisplayMode(WEElement.DisplayModes.Overlap);
            }
            break;
        }
      }
      foreach (ObjectArea oa in m_Children) {
        oa.FromByte(streamReader, xOffset);
      }
    }

    public void AddChild(ObjectArea objectArea) {
      m_Children.Add(objectArea);
    }

    /// <summary>
    /// Unions the rectangles of all areas; all four values are 0 whenever false is returned.
    /// </summary>
    public bool GetRouterRectangle(out int left, out int top, out int right, out int bottom) {
      int xd, yd, xi, yi;
      bool first = false;
      left = 0;
      top = 0;
      right = 0;
      bottom = 0;

      if (this.Count < 1) {
        return false;
      }

      foreach (ElementArea wea in this) {
        if (wea.GetRouterRectangle(out xd, out yd, out xi, out yi)) {
          switch (wea.Type) {
            // An OutArea counts as a 3-unit strip to the right of its right edge: left 10 and
            // right 14 become 14 to 17.
            case ElementArea.RoutingTypes.OutArea:
              xd = xi;
              xi += 3;
              break;
            case ElementArea.RoutingTypes.Parameter:
              // A Parameter narrower than 3 is widened to the left: 12 to 13 becomes 10 to 13.
              if (xi - xd < 3) {
                xd = xi - 3;
              }
              break;
          }
          if (first) {
            if (xd < left) {
              left = xd;
            }
            if (xi > right) {
              right = xi;
            }
            if (yd < top) {
              top = yd;
            }
            if (yi > bottom) {
              bottom = yi;
            }
          } else {
            left = xd;
            right = xi;
            top = yd;
            bottom = yi;
            first = true;
          }
        }
      }

      return first;
    }

    /// <summary>
    /// The relation is symmetric. Equal types always match; In types match each other and
    /// FreeMarginRight; Out types match each other and FreeMarginLeft; all other types match only
    /// themselves.
    /// </summary>
    private bool RoutTypeCompatible(ElementArea.RoutingTypes routingType1, ElementArea.RoutingTypes routingType2) {
      bool RoutTypeCompatible = false;

      if (routingType1 == routingType2) {
        return true;
      }
      // everything named with Top|Bottom is never inside another routertype
      switch (routingType1) {
        case ElementArea.RoutingTypes.FreeMarginLeft:
          switch (routingType2) {
            case ElementArea.RoutingTypes.OutArea:
            case ElementArea.RoutingTypes.OutAreaTop:
            case ElementArea.RoutingTypes.OutAreaBottom:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.FreeMarginRight:
          switch (routingType2) {
            case ElementArea.RoutingTypes.InArea:
            case ElementArea.RoutingTypes.InAreaTop:
            case ElementArea.RoutingTypes.InAreaBottom:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.InArea:
          switch (routingType2) {
            case ElementArea.RoutingTypes.InAreaTop:
            case ElementArea.RoutingTypes.InAreaBottom:
            case ElementArea.RoutingTypes.FreeMarginRight:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.InAreaBottom:
          switch (routingType2) {
            case ElementArea.RoutingTypes.InArea:
            case ElementArea.RoutingTypes.InAreaTop:
            case ElementArea.RoutingTypes.FreeMarginRight:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.InAreaTop:
          switch (routingType2) {
            case ElementArea.RoutingTypes.InArea:
            case ElementArea.RoutingTypes.InAreaBottom:
            case ElementArea.RoutingTypes.FreeMarginRight:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.OutArea:
          switch (routingType2) {
            case ElementArea.RoutingTypes.OutAreaTop:
            case ElementArea.RoutingTypes.OutAreaBottom:
            case ElementArea.RoutingTypes.FreeMarginLeft:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.OutAreaBottom:
          switch (routingType2) {
            case ElementArea.RoutingTypes.OutArea:
            case ElementArea.RoutingTypes.OutAreaTop:
            case ElementArea.RoutingTypes.FreeMarginLeft:
              RoutTypeCompatible = true;
              break;
          }
          break;

        case ElementArea.RoutingTypes.OutAreaTop:
          switch (routingType2) {
            case ElementArea.RoutingTypes.OutArea:
            case ElementArea.RoutingTypes.OutAreaBottom:
            case ElementArea.RoutingTypes.FreeMarginLeft:
              RoutTypeCompatible = true;
              break;
          }
          break;
      }

      return RoutTypeCompatible;
    }
    #region IRouterControl

    /// <summary>
    /// A new area changes the union, so this node's rectangle and those of all its children are
    /// sent again.
    /// </summary>
    private void RouterObjectElementAdded(object sender, RouterObjectAddElementEventArgs e) {
      Add(e.EleArea);
      SetRouterRectangle();
    }

    private void RouterObjectMoved(object sender, EventArgs e) {
      // Removing and re-adding puts this node at the end of the parent collection, so its position
      // there follows the latest move or resize.
      if (sender is IRouterControl) {
        m_ParentCollection.Remove(this);
        m_ParentCollection.Add(this);
        SetRouterRectangle();
      }
    }

    private void RouterObjectSizeChanged(object sender, EventArgs e) {
      if (sender is IRouterControl) {
        m_ParentCollection.Remove(this);
        m_ParentCollection.Add(this);
        SetRouterRectangle();
      }
    }

    /// <summary>
    /// Sends width and height as right minus left and bottom minus top, then recurses into all
    /// children even when this node had no rectangle.
    /// </summary>
    private void SetRouterRectangle() {
      int left, top, right, bottom;

      if (GetRouterRectangle(out left, out top, out right, out bottom)) {
        m_Control.SetRouterRectangle(new System.Drawing.Rectangle(left, top, right - left, bottom - top));
      }

      foreach (ObjectArea oa in this.Children) {
        oa.SetRouterRectangle();
      }
    }

    /// <summary>
    /// Detaches the node from its parent collection and unsubscribes it from the control's events.
    /// </summary>
    private void RouterObjectRemoved(object sender, EventArgs e) {
      m_ParentCollection.Remove(this);
      this.Dispose();
    }

  #endregion
  }
}
