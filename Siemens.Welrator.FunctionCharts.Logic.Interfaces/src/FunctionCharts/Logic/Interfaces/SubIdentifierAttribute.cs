namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;

   /// <summary>
   /// An attribute ralated to a display attribute to help converting a display value back into a BaseModel value. 
   /// </summary>
   [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
   internal class SubIdentifierAttribute : Attribute
   {
      /// <summary>
      /// Creates a new instance of the <see cref="SubIdentifierAttribute"/> class. 
      /// </summary>
      /// <param name="valueType"><see cref="Type"/> of OnlineValueIdentifierValue value.</param>
      public SubIdentifierAttribute(Type valueType)
      {
         // ValueType is fixed at construction. SourceContext is an optional named argument and
         // stays false when omitted.
         this.ValueType = valueType;
      }

      /// <summary>
      /// Gets the <see cref="Type"/> of OnlineValueIdentifierValue value.
      /// </summary>
      public Type ValueType { get; private set; }

      /// <summary>
      /// Gets or sets a value indicating whether the value required in a source or target context.
      /// </summary>
      public Boolean SourceContext { get; set; }
   }
}
