/*
 * Holds the controls of a wiring editor or of a WEElement and keeps them in step with an attached
 * IELCollection. SetCollection attaches the logical collection and can subscribe
 * CollectionChangedEvent; Dispose and ReleaseCollection unsubscribe again. For an editor owner,
 * added and removed hints are netted against each other and turned into DeleteControl and
 * NewControl calls for objects whose background flag fits this collection, then autoplace and
 * selection run; with no hints the whole chart is rebuilt. For an element owner, its children are
 * dropped and the outermost element is updated. State lets callers suppress handling: while it is
 * Listen, a change is only recorded as Modified.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  internal class WEControlCollection : BaseControlCollection
  {
    private IELCollection m_Collection;
    /// <summary>
    /// Objects whose FunctionCharts.Background attribute differs from this flag belong here, so the
    /// foreground collection takes non-background objects and the background one takes background
    /// objects.
    /// </summary>
    private bool m_IsForegroundCollection;
    /// <summary>
    /// Records whether the handler was subscribed, so that only a subscribed collection is
    /// unsubscribed.
    /// </summary>
    private bool m_UseEventHandler;
    private NotifyState m_State;

    /// <summary>
    /// None and Modified let changes be handled; Listen swallows the next change and switches to
    /// Modified, see CheckState.
    /// </summary>
    public enum NotifyState
    {
      None,
      Listen,
      Modified
    };
    public NotifyState State
    {
      get { return m_State; }
      set { m_State = value; }
    }

    public IELCollection Collection
    {
      get { return m_Collection; }
    }

    protected WiringEditor ParentEditor
    {
      get { return m_Parent as WiringEditor; }
    }

    public WEControlCollection(object parent)
      : base(parent)
    {
      m_Collection = null;
      m_State = NotifyState.None;
      m_IsForegroundCollection = true;
      m_UseEventHandler = false;
    }

    public WEControlCollection(object parent, bool isForegroundCollection) 
      : base(parent)
    {
      m_Collection = null;
      m_State = NotifyState.None;
      m_IsForegroundCollection = isForegroundCollection;
      m_UseEventHandler = false;
    }

    public override void Dispose()
    {
      // The finally block runs the base cleanup even if unsubscribing or disposing the collection
      // throws.
      try
      {
        if (m_Collection != null)
        {
          if (m_UseEventHandler)
          {
            m_Collection.CollectionChangedEvent -= new EventHandler<Interfaces.CollectionChangedEventArgs>(CollectionChangedEvent);
          }
          m_Collection.Dispose();
        }
      }
      finally
      {
        base.Dispose();
      }
    }

    /// <summary>
    /// Disposes any previous collection and removes its handler if one was added; with
    /// useEventHandler true the new collection must not be null.
    /// </summary>
    public void SetCollection(IELCollection collection, bool useEventHandler)
    {
      if (m_Collection != null)
      {
        m_Collection.Dispose();
        if (m_UseEventHandler)
        {
          m_Collection.CollectionChangedEvent -= new EventHandler<Interfaces.CollectionChangedEventArgs>(CollectionChangedEvent);
        }
      }
      m_Collection = collection;
      m_UseEventHandler = useEventHandler;
      if (m_UseEventHandler)
      {
        m_Collection.CollectionChangedEvent += new EventHandler<Interfaces.CollectionChangedEventArgs>(CollectionChangedEvent);
      }
    }

    /// <summary>
    /// Unlike Dispose and SetCollection, this detaches the collection without disposing it, then
    /// has each WEElement child release its logical object.
    /// </summary>
    internal void ReleaseCollection()
    {
      if (m_Collection != null)
      {
        if (m_UseEventHandler)
        {
          m_Collection.CollectionChangedEvent -= new EventHandler<Interfaces.CollectionChangedEventArgs>(CollectionChangedEvent);
        }
        m_Collection = null;
      }
      foreach (WEControl control in this)
      {
        if (control is WEElement)
        {
          ((WEElement)control).ReleaseLogObject();
        }
      }
    }

    public override IList<Rectangle> GetAutoplaceBounds(bool addAutoplaceControls)
    {
      List<Rectangle> bounds = new List<Rectangle>();
      foreach (BaseControl control in this)
      {
        WEElement element = control as WEElement;
        if (element == null)
        {
          // no element (Window, Bitmap, Rectangle, Label etc.)
          bounds.Add(control.GetAutoplaceBounds());
        }
        else
        {
          if (!addAutoplaceControls)
          {
            if (element.LogObjectLocation.X < 0)
            { // not autoplace
              continue;
            }
          }
          bounds.Add(control.GetAutoplaceBounds());
        }
      }
      return bounds;
    }

    private void CollectionChangedEvent(object sender, Interfaces.CollectionChangedEventArgs e)
    {
      if (ParentEditor != null)
      {
        // While State is Listen the change is only recorded and nothing is updated.
        if (!CheckState())
        {
          return;
        }
        ParentEditor.SetCursor(Interfaces.EsCursors.Wait);
        if (e.HasHints)
        {
          List<IELObject> added = new List<IELObject>();
          List<IELObject> removed = new List<IELObject>();

          // An object added and removed in the same batch cancels out: Added then Removed for one
          // object leaves it in neither list, so no control is created or deleted.
          foreach (Interfaces.CollectionChangedEventArgs.CollectionEvent hint in e.Hints)
          {
            IELObject obj = hint.Object as IELObject;
            if (obj != null)
            {
              switch (hint.Reason)
              {
                case Interfaces.CollectionChangedEventArgs.Reason.Added:
                  if (!removed.Remove(obj))
                  {
                    added.Add(obj);
                  }
                  break;
                case Interfaces.CollectionChangedEventArgs.Reason.Removed:
                  if (!added.Remove(obj))
                  {
                    removed.Add(obj);
                  }
                  break;
              }
            }
          }
          if (m_IsForegroundCollection)
          {
            // A single SelectAfterAdd object is enough to clear the current selection once, before
            // any new control is made.
            foreach (IELObject obj in added)
            {
              if (obj.SelectAfterAdd)
              {
                ParentEditor.ClearSelection();
                break;
              }
            }
          }
          // Removals are applied before additions.
          foreach (IELObject obj in removed)
          {
            if (obj.GetAttribute<bool>("FunctionCharts.Background", false) != m_IsForegroundCollection)
            {
              ParentEditor.DeleteControl(obj, m_IsForegroundCollection);
            }
          }
          List<WEElement> selectControls = new List<WEElement>();
          foreach (IELObject obj in added)
          {
            if (obj.GetAttribute<bool>("FunctionCharts.Background", false) != m_IsForegroundCollection)
            {
              WEElement ctrl = ParentEditor.NewControl(obj, m_IsForegroundCollection);
              if (ctrl != null && obj.SelectAfterAdd)
              {
                selectControls.Add(ctrl);
              }
            }
          }
          // Autoplace runs once, after all new controls exist.
          ParentEditor.DoAutoplace();
          if (selectControls.Count > 0)
          {
            bool first = false;
            // If the first control to select lies outside the visible area, the editor goes to its
            // object and that control is not added to the selection handler here; every other
            // control is added.
            if (!selectControls[0].IntersectsWith(ParentEditor.GetVisibleRectangle(), true))
            {
              ParentEditor.GotoObject(selectControls[0].LogObject);
              first = true;
            }
            foreach (WEElement ctrl in selectControls)
            {
              if (first)
              {
                first = false;
              }
              else
              {
                ParentEditor.SelectionHandler.Add(ctrl);
              }
            }
          }
        }
        else
        { // no hint -> update complete chart
          ParentEditor.UpdateChart();
        }
        ParentEditor.ResetCursor();
      }
      else
      {
        // The owner is an element rather than the editor.
        WEElement collectionParent = m_Parent as WEElement;
        if (collectionParent == null)
        {
          return;
        }
        collectionParent.DisposeChildren();

        if (!collectionParent.LogObject.IsDeleted)
        {
          // reset selected logical object
          IELObject selectedLogObject = null;
          // Walks up to the outermost WEElement; later assignments overwrite earlier ones, so
          // selectedLogObject ends as the logical object of the outermost selected element in the
          // chain.
          while (collectionParent.Parent != null)
          {
            if (collectionParent.Selected)
            {
              selectedLogObject = collectionParent.LogObject;
            }
            collectionParent = collectionParent.Parent as WEElement;
          }
          if (collectionParent.Selected)
          {
            selectedLogObject = collectionParent.LogObject;
          }
          if (collectionParent != null)
          {
            collectionParent.ParentEditor.UpdateControl(collectionParent, selectedLogObject);
          }
        }
      }
    }

    /// <summary>
    /// Returns false once per Listen period: it turns Listen into Modified, so the following call
    /// returns true.
    /// </summary>
    public bool CheckState()
    {
      if (m_State == NotifyState.Listen)
      {
        m_State = NotifyState.Modified;
        return false;
      }
      else
      {
        return true;
      }
    }
  }
}
