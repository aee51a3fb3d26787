namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about an IO variable for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class IOVariableParams : ObjectParams
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="IOVariableParams"/> class.
      /// </summary>
      public IOVariableParams()
         : base(23)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="IOVariableParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public IOVariableParams(Int32 typeId)
         : base (typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="IOVariableParams"/> class using another IOVariableParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public IOVariableParams(IOVariableParams source)
         : base(source)
      {
         if (source != null)
         {
            // The base constructor copied only base data. The members are cloned here so that the
            // copy owns its own member list.
            this.DeepCopy(source);
         }
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the members of an IO variable.
      /// </summary>
      /// <value>
      /// A collection of member structure parameters or <code>null</code> to keep the default member tree.
      /// </value>
      /// <remarks>
      /// Only required automatic conversions will be executed. Custom conversions must be
      /// provided in the member structure parameters. Member structure parameters can also
      /// be created in a language independent way using the <code>MemberStructureParams</code> class.
      /// </remarks>
      public ICollection<ObjectParams> Members { get; set; }

      #endregion

      #region ICloneable & Non-public

      /// <inheritdoc />
      internal override void Reset()
      {
         // Nested members are reset as well, so reusing these params creates new member objects
         // instead of handing back earlier ones.
         base.Reset();
         if (this.Members != null)
         {
            foreach (var member in this.Members)
            {
               member?.Reset();
            }
         }
      }

      /// <inheritdoc />
      public override Object Clone()
      {
         // The MemberwiseClone in the base shares the Members collection. DeepCopy replaces it
         // with a list of cloned entries.
         var clone = (IOVariableParams)base.Clone();
         clone.DeepCopy(this);
         return clone;
      }

      private void DeepCopy(IOVariableParams source)
      {
         if (source.Members != null)
         {
            // Null entries stay null in the copy, and the result is always a List whatever
            // collection type the source used. A null Members is left as it is.
            var copy = new List<ObjectParams>(source.Members.Count);
            foreach (var member in source.Members)
            {
               copy.Add((ObjectParams)member?.Clone());
            }

            this.Members = copy;
         }
      }

      #endregion
   }
}
