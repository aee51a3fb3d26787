using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Event argument for use by the 'CollectionChanged'-event
  /// </summary>
  public class CollectionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The type internal type, which defines the reason of the modifications
    /// </summary>
    public enum Reason
    {
      /// <summary>
      /// Flagged if the Collection had been changed by adding of the Element
      /// </summary>
      Added,

      /// <summary>
      /// Flagged if the Collection had been changed by removing of the Element
      /// </summary>
      Removed
    }

    /// <summary>
    /// Information only about a single event
    /// </summary>
    public class CollectionEvent
    {
      /// <summary>
      /// The reason of the modification
      /// </summary>
      private Reason m_Reason;
      /// <summary>
      /// The Element of the Collection
      /// </summary>
      private IEL m_Object;

      /// <summary>
      /// The Element of the Collection
      /// </summary>
      public IEL Object
      {
        get { return m_Object; }
      }

      /// <summary>
      /// The reason of the modification
      /// </summary>
      public Reason Reason
      {
        get { return m_Reason; }
      }

      /// <summary>
      /// The Default-Constructor for the CollectionEvent-Class
      /// </summary>
      /// <param name="obj">The Element of the Collection</param>
      /// <param name="reason">Defines the reason of the modification</param>
      public CollectionEvent(IEL obj, Reason reason)
      {
        m_Reason = reason;
        m_Object = obj;
      }
    }

    /// <summary>
    /// Null means no hints were recorded. HasHints tests exactly this, and Hints then returns null.
    /// </summary>
    private List<CollectionEvent> m_Hints;

    /// <summary>
    /// Information about the record state of individual elements
    /// HasHints is true iff this attempt delivers valid event info.
    /// Hints appear only in the immediate firing mode, not in deferred firing mode
    /// Deferred firing mode treats the recording as invalid (HasHints == false)
    /// </summary>
    public bool HasHints { get { return m_Hints != null; } }

    /// <summary>
    /// Information about single event
    /// </summary>
    public IList<CollectionEvent> Hints { get { return m_Hints; } }

    /// <summary>
    /// The Constructor
    /// </summary>
    public CollectionChangedEventArgs()
    { }

    /// <summary>
    /// The Constructor for a recorded event
    /// </summary>
    public CollectionChangedEventArgs(List<CollectionEvent> hints)
    {
      // The list is kept by reference, so later changes by the caller show up in Hints. Passing
      // null leaves HasHints false.
      m_Hints = hints;
    }

    /// <summary>
    /// adds a single event
    /// </summary>
    /// <param name="ce">single event</param>
    public void AddHint(CollectionEvent ce)
    {
      // The list is created on demand, so args built with the parameterless constructor turn
      // HasHints true with their first hint.
      if (m_Hints == null)
      {
        m_Hints = new List<CollectionEvent>();
      }

      m_Hints.Add(ce);
    }
  }
}
