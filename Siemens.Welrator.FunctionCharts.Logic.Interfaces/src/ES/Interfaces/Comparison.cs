namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Defines the comparison operators of a condition.
   /// </summary>
   public enum Comparison
   {
      /// <summary>
      /// No comparison.
      /// </summary>
      None = 0,

      /// <summary>
      /// Equal to.
      /// </summary>
      Equal = 1,

      /// <summary>
      /// Not equal to.
      /// </summary>
      NotEqual = 2,

      /// <summary>
      /// Greater than.
      /// </summary>
      GreaterThan = 3,

      /// <summary>
      /// Greater than or equal to.
      /// </summary>
      GreaterThanOrEqual = 4,

      /// <summary>
      /// Less than.
      /// </summary>
      LessThan = 5,

      /// <summary>
      /// Less than or equal to.
      /// </summary>
      LessThanOrEqual = 6,

      /// <summary>
      /// Equal to, ignoring the case.
      /// </summary>
      EqualIgnoreCase = 7,

      /// <summary>
      /// Not equal to, ignoring the case.
      /// </summary>
      NotEqualIgnoreCase = 8,

      /// <summary>
      /// All elements.
      /// </summary>
      All = 9,

      /// <summary>
      /// Any element.
      /// </summary>
      Any = 10,
      // The names the callers use: other names of the values above, and the further values they need.
      Unequal = NotEqual,
      Equals = Equal,
      DoesNotEqual = NotEqual,
      Greater = GreaterThan,
      GreaterOrEqual = GreaterThanOrEqual,
      Less = LessThan,
      LessOrEqual = LessThanOrEqual,
      EqualsIgnoreCase = EqualIgnoreCase,
      ALWAYS = All,
      Intersect = Any,
      Contains = 11,
      NotContains = 12,
      BinaryAnd = 13,
      Like = 14,
      NotLike = 15,
   }
}
