namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;

   /// <summary>
   /// Provides creation information about a statement for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class StatementParams : ObjectParams
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="StatementParams"/> class.
      /// </summary>
      public StatementParams()
         : base(36)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="StatementParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public StatementParams(Int32 typeId)
         : base (typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="StatementParams"/> class using another StatementParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public StatementParams(StatementParams source)
         : base(source)
      {
         if (source != null)
         {
            // The associated object is cloned, so the copy and the source never share the variable
            // root params.
            this.DeepCopy(source);
         }
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the associated item in inherited or containing types.
      /// </summary>
      /// <value>
      /// An <see cref="ObjectParams"/> that was passed from another domain object creation parameter.
      /// For example variables or communication points are references that are required to create statements.
      /// The concrete type of the object is runtime-system dependent.
      /// </value>
      /// <remarks>
      /// <para>
      /// In normal cases this attribute contains the variable root object, which can be configured using
      /// <see cref="VariableRoot"/>.
      /// </para>
      /// </remarks>
      public ObjectParams AssociatedObject { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether the current insert position shall be preserved after successfull creation.
      /// </summary>
      /// <value>
      /// <code>true</code> to preserve the insert position, <code>false</code> otherwise. The default value is <code>false</code>.
      /// </value>
      public Boolean KeepInsertPosition { get; set; }

      /// <summary>
      /// Gets or sets the variable root object that is associated with the statement that will be created.
      /// </summary>
      /// <value>
      /// The <see cref="VariableParams"/> or <code>null</code> if no variable is associated with the new statement.
      /// </value>
      /// <remarks>
      /// Some statements such as operand statements are internally linked to a variable.
      /// This attribute is merely a more specialized variant of the <see cref="AssociatedObject"/>.
      /// </remarks>
      public VariableParams VariableRoot
      {
         // Yields null when the associated object is some other params type, even though
         // AssociatedObject is set.
         get { return this.AssociatedObject as VariableParams; }
         // Writes through to AssociatedObject. Assigning null clears any associated object,
         // whatever its type.
         set { this.AssociatedObject = value; }
      }

      #endregion

      #region ICloneable & Non-public

      /// <inheritdoc />
      internal override void Reset()
      {
         base.Reset();
         // The associated params are reset too, so the variable root is created again together
         // with the statement.
         this.AssociatedObject?.Reset();
      }

      /// <inheritdoc />
      public override Object Clone()
      {
         // MemberwiseClone shares AssociatedObject. DeepCopy replaces it with a clone, or with
         // null when there is none.
         var clone = (StatementParams)base.Clone();
         clone.DeepCopy(this);
         return clone;
      }

      private void DeepCopy(StatementParams source)
      {
         this.AssociatedObject = (ObjectParams)source.AssociatedObject?.Clone();
      }

      #endregion
   }
}
