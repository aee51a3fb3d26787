namespace Siemens.Welrator.FunctionCharts.Logic.DataExchange
{
   using System;

   /// <summary>
   /// Contains export information about an object attribute.
   /// </summary>
   public struct AttributeExportInfo : IEquatable<AttributeExportInfo>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="AttributeExportInfo"/> struct.
      /// </summary>
      /// <param name="quality">Contains information about the quality of the exported attribute.</param>
      /// <param name="value">The object attributes value.</param>
      public AttributeExportInfo(AttributeExportQuality quality, Object value = null)
      {
         this.Quality = quality;
         this.Value = value;
      }

      #region Public Properties

      /// <summary>
      /// Takes part in equality and hashing together with Value.
      /// </summary>
      public AttributeExportQuality Quality { get; }

      /// <summary>
      /// Gets the exported attribute value converted into primitive types and id's.
      /// </summary>
      public Object Value { get; }

      #endregion

      #region IEquatable implementation

      public Boolean Equals(AttributeExportInfo other)
      {
         // Object.Equals compares boxed values by content and treats two null values as equal.
         return other.Quality == this.Quality && Object.Equals(other.Value, this.Value);
      }

      #endregion

      #region Object overrides

      public override Boolean Equals(Object obj)
      {
         return obj is AttributeExportInfo && this.Equals((AttributeExportInfo) obj);
      }

      public override Int32 GetHashCode()
      {
         // A null value contributes 0, which keeps the hash consistent with Equals.
         return this.Quality.GetHashCode() ^ (this.Value != null ? this.Value.GetHashCode() : 0);
      }

      public override string ToString()
      {
         return String.Format("{0}: {1}", this.Quality, this.Value);
      }

      #endregion
   }
}
