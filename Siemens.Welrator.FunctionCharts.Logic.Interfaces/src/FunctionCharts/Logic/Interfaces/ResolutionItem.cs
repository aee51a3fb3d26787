namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Diagnostics;
   using Siemens.Automation.Basics.Extended;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides the result of resolving an object.
   /// </summary>
   public sealed class ResolutionItem
   {
      #region Private Fields

      /// <summary>
      /// Stays null until ResolvedObject is assigned, and is cleared again whenever IsProcessed is
      /// set to false.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IDomainObject m_ResolvedObject;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean m_IsProcessed;

      #endregion

      #region Constructors

      /// <summary>
      /// Internal, so items are only created inside this assembly. The identifier is stored as
      /// given.
      /// </summary>
      internal ResolutionItem(Object identifier)
      {
         this.Identifier = identifier;
      }

      #endregion

      #region Object Overrides

      /// <summary>
      /// Returns a textual representation of the resolution item.
      /// </summary>
      /// <returns>Identification of the resolution item.</returns>
      public override String ToString()
      {
         return String.Format("{0}({1} -> {2})", this.GetType().Name, this.Identifier, this.ResolvedObject);
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the identifier to resolve.
      /// </summary>
      public Object Identifier { get; set; }

      /// <summary>
      /// Gets or sets the resolved object.
      /// </summary>
      public IDomainObject ResolvedObject
      {
         get { return m_ResolvedObject; }
         set
         {
            m_ResolvedObject = value;
            // Any assignment, even of null, marks the item as processed. A processed item with a
            // null object therefore means resolution was attempted without a result.
            m_IsProcessed    = true;
         }
      }

      /// <summary>
      /// Determines if the object could be resolved.
      /// </summary>
      public Boolean IsProcessed
      {
         get { return m_IsProcessed; }
         set
         {
            // Resetting to unprocessed also drops the object. Setting true keeps whatever object
            // is already stored.
            if (value == false)
            {
               m_ResolvedObject = null;
            }

            m_IsProcessed = value;
         }
      }
      #endregion
   }
}
