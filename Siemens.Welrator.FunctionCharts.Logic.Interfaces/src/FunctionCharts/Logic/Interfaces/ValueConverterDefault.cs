namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   /// <summary>
   /// Provides a standard interface for reading and writing values in a target system.
   /// </summary>
   internal class ValueConverterDefault : IOnlineValueConverter
   {
      #region IOnlineValueConverter Implementation

      /// <summary>
      /// Converts a value of the semantic data type in Function Charts into the correct data type for a target system.
      /// </summary>
      /// <param name="semanticValue">Value of the semantic data type.</param>
      /// <returns>Value of a data point.</returns>
      public string ConvertToTargetValue(object semanticValue)
      {
         // Expects a non-null value. Any semantic value becomes its ToString text, e.g. the
         // integer 5 becomes "5".
         return semanticValue.ToString();
      }

      /// <summary>
      /// Converts the online value of a data point into a value of the semantic data type in Function Charts.
      /// </summary>
      /// <param name="targetValue">Value of the data point.</param>
      /// <returns>Value of the semantic data type.</returns>
      public object ConvertToSemanticValue(string targetValue)
      {
         // Returns the text unchanged, so a round trip of 5 yields the String "5", not an integer.
         return targetValue;
      }

      #endregion
   }
}
