namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;

   /// <summary>
   /// Provides information about an optimization of a frame position.
   /// </summary>
   public struct OptimizerInfo : IEquatable<OptimizerInfo>
   {
      #region Private Fields

      /// <summary>
      /// Both fields are readonly, so an instance never changes after construction.
      /// </summary>
      private readonly FlowPositioning m_Positioning;
      private readonly Int32 m_Priority;

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the required position change of a flow attribute.
      /// </summary>
      public FlowPositioning Positioning
      {
         get { return m_Positioning; }
      }

      /// <summary>
      /// Gets the priority for incoming <see cref="FlowPositioning"/> values.
      /// </summary>
      /// <value>Any integer > 0.</value>
      public Int32 Priority
      {
         get { return m_Priority; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="OptimizerInfo"/> struct that has a default priority.
      /// </summary>
      /// <param name="positioning">Required position change of a flow attribute.</param>
      public OptimizerInfo(FlowPositioning positioning)
      {
         m_Positioning = positioning;
         // The one-argument form gives priority 0. Equality therefore tells it apart from any
         // instance with an explicit non-zero priority.
         m_Priority = 0;
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="OptimizerInfo"/> struct.
      /// </summary>
      /// <param name="positioning">Required position change of a flow attribute.</param>
      /// <param name="priority">The priority for incoming positioning values only.</param>
      public OptimizerInfo(FlowPositioning positioning, Int32 priority)
      {
         m_Positioning = positioning;
         m_Priority = priority;
      }
      #endregion

      #region Operators

      /// <summary>
      /// Compares the left instance with the right instance for equality.
      /// </summary>
      /// <param name="left">The left value.</param>
      /// <param name="right">The right value.</param>
      public static Boolean operator ==(OptimizerInfo left, OptimizerInfo right)
      {
         // Equal only when both the positioning and the priority match.
         return (left.m_Positioning == right.Positioning) && (left.m_Priority == right.Priority);
      }

      /// <summary>
      /// Compares the left instance with the right instance for inequality.
      /// </summary>
      /// <param name="left">The left value.</param>
      /// <param name="right">The right value.</param>
      public static Boolean operator !=(OptimizerInfo left, OptimizerInfo right)
      {
         // Exact negation of the equality operator. Keep the two in step with Equals and
         // GetHashCode.
         return (left.m_Positioning != right.Positioning) || !(left.m_Priority == right.Priority);
      }
      #endregion

      #region Object Overrides

      /// <inheritdoc />
      public override Boolean Equals(Object obj)
      {
         // A boxed value of any other type is never equal.
         return (obj is OptimizerInfo) ? (this == (OptimizerInfo)obj) : false;
      }

      /// <inheritdoc />
      public override Int32 GetHashCode()
      {
         // The positioning hash is shifted into the upper half and the priority added. Hashes 1
         // and 3 give (1 << 16) + 3 = 65539. Overflow wraps in an unchecked context.
         return (m_Positioning.GetHashCode() << 16) + m_Priority.GetHashCode();
      }
      #endregion

      #region IEquatable Implementation

      /// <summary>
      /// Determines whether the specified <see cref="OptimizerInfo"/> struct is equal to the current <see cref="OptimizerInfo"/> struct.
      /// </summary>
      /// <param name="other">The instance to compare.</param>
      public Boolean Equals(OptimizerInfo other)
      {
         return this == other;
      }
      #endregion
   }
}
