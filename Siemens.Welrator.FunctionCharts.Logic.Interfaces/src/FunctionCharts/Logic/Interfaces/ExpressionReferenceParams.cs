namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about an expression reference for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class ExpressionReferenceParams : ObjectParams
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="ExpressionReferenceParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public ExpressionReferenceParams(Int32 typeId)
         : base(typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="ExpressionReferenceParams"/> class using another ExpressionReferenceParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public ExpressionReferenceParams(ExpressionReferenceParams source)
         : base (source)
      {
         // The base constructor already copied TypeId, Index and the attribute data. Expression is
         // shared by reference, not cloned. A null source leaves TypeId 0 and Index -1.
         if (source != null)
         {
            this.Expression = source.Expression;
         }
      }
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the expression of an expression reference.
      /// </summary>
      public IDomainObject Expression { get; set; }

      #endregion
   }
}
