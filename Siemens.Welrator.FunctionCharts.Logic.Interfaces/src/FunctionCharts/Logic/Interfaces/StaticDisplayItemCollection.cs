namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Provides a simple list to store display items in the form of nodes in a tree.
   /// </summary>
   public sealed class StaticDisplayItemCollection : List<IDisplayItem>, IDisplayItemCollection
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="StaticDisplayItemCollection"/> class.
      /// </summary>
      public StaticDisplayItemCollection()
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="StaticDisplayItemCollection"/> class.
      /// </summary>
      /// <param name="capacity">Initial capacity of the items in the list.</param>
      public StaticDisplayItemCollection(Int32 capacity) : base(capacity)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="StaticDisplayItemCollection"/> class.
      /// </summary>
      /// <param name="collection">Items that shall be put into the newly created DisplayItemCollection.</param>
      public StaticDisplayItemCollection(IEnumerable<IDisplayItem> collection) : base(collection)
      {
      }
      #endregion

      #region IDisplayItemCollection Implementation

      /// <summary>
      /// Occurs when the collection has changed.
      /// This method will not be fired for static collections i.e. <see cref="StaticDisplayItemCollection"/>.
      /// </summary>
      public event EventHandler<EventArgs> CollectionChangedEvent
      {
         // Handlers are discarded, not stored, so the event never fires and keeps no reference to
         // subscribers. The list changes only through List methods, which raise nothing. Dispose
         // holds nothing to release and leaves the items untouched.
         add { }
         remove { }
      }

      /// <summary>
      /// Frees all resources used by this collection.
      /// </summary>
      public void Dispose()
      {
      }
      #endregion
   }
}
