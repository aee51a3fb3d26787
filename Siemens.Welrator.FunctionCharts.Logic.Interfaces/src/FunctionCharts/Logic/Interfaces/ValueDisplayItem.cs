namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Automation.Basics.DataBinding;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides display information for display that are not based on specific type.
   /// </summary>
   public class ValueDisplayItem : IDisplayItem, IObjectInfo
   {
      #region Private Members

      private readonly String m_Name;
      #endregion
      #region Public Properties

      /// <summary>
      /// The name also serves as Id and as the value of property 801. It may be null, because the
      /// constructor does not check it.
      /// </summary>
      public String Name
      {
         get { return m_Name; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="ValueDisplayItem"/> class.
      /// </summary>
      /// <param name="name">The name or path that identifies the corresponding object.</param>
      public ValueDisplayItem(String name)
      {
         m_Name = name;
      }
      #endregion
      #region Object Overrides

      /// <inheritdoc />
      public override String ToString()
      {
         return String.Format("{0}({1})", this.GetType().Name, m_Name);
      }
      #endregion

      #region IDisplayItem Implementation

      /// <inheritdoc />
      public String Id
      {
         get { return m_Name; }
      }

      /// <inheritdoc />
      public IDisplayItemCollection GetSubItems()
      {
         return null;
      }

      /// <inheritdoc />
      public Int32 TypeId => 0;

      /// <inheritdoc />
      public event EventHandler<EventArgs> ObjectChangedEvent
      {
         // The name is readonly, so nothing ever changes: handlers are dropped and the event never
         // fires.
         add { }
         remove { }
      }

      /// <inheritdoc />
      public virtual Object GetPropertyValue(Int32 id)
      {
         switch (id)
         {
            case 801:
            {
               return m_Name;
            }
         }

         // All other property ids yield null.
         return null;
      }
      #endregion
   }
}
