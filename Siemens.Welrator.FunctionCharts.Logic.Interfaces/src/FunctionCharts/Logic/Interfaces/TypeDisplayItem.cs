namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Automation.Basics.DataBinding;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides display information about an IEC type.
   /// </summary>
   public class TypeDisplayItem : IDisplayItem, IObjectInfo
   {
      #region Private Fields

      /// <summary>
      /// Holds either an IecDataType or an IIecTypeInfo, so callers reading property 807 must
      /// handle both kinds.
      /// </summary>
      private readonly Object m_DataType;
      #endregion

      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="TypeDisplayItem"/> base class.
      /// </summary>
      /// <param name="dataType">The IEC data type that shall be displayed.</param>
      public TypeDisplayItem(IecDataType dataType)
      {
         m_DataType = dataType;
      }
      /// <summary>
      /// Constructs a new instance of the <see cref="TypeDisplayItem"/> base class.
      /// </summary>
      /// <param name="dataType">The IEC data type that shall be displayed.</param>
      public TypeDisplayItem(IIecTypeInfo dataType)
      {
         m_DataType = dataType;
      }

      #endregion
      #region Object Overrides

      /// <inheritdoc />
      public override String ToString()
      {
         // Id and ToString both need a non-null type, since each calls its ToString.
         return String.Format("{0}({1})", this.GetType().Name, m_DataType.ToString());
      }
      #endregion

      #region IDisplayItem Implementation

      /// <inheritdoc />
      public String Id
      {
         get { return m_DataType.ToString(); }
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
         add { }
         remove { }
      }

      /// <inheritdoc />
      public virtual Object GetPropertyValue(Int32 id)
      {
         switch (id)
         {
            case 807:
            {
               // Returns the stored object unconverted. All other ids yield null.
               return m_DataType;
            }
         }

         return null;
      }
      #endregion
   }
}
