namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about a variable for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class VariableParams : ObjectParams
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="VariableParams"/> class.
      /// </summary>
      public VariableParams()
         : base(25)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="VariableParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public VariableParams(Int32 typeId)
         : base(typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="VariableParams"/> class using another VariableParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public VariableParams(VariableParams source)
         : base(source)
      {
         if (source != null)
         {
            // TypeObject is an existing domain object and is shared by reference, here and by
            // Clone. A null source leaves TypeId 0.
            this.TypeObject = source.TypeObject;
         }
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the object that contains the type information.
      /// </summary>
      public IDomainObject TypeObject { get; set; }
      #endregion
   }
}
