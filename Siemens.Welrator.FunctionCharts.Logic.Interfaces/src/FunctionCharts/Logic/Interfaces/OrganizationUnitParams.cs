namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about an organization unit for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class OrganizationUnitParams : ObjectParams
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="OrganizationUnitParams"/> class.
      /// </summary>
      public OrganizationUnitParams()
         : base(5)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="OrganizationUnitParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public OrganizationUnitParams(Int32 typeId)
         : base(typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="OrganizationUnitParams"/> class using another OrganizationUnitParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public OrganizationUnitParams(OrganizationUnitParams source)
         : base (source)
      {
         if (source != null)
         {
            // Clones the IO variables and the body, so the copy shares no nested params with the
            // source.
            this.DeepCopy (source);
         }
      }
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets or sets the IO variables of a program.
      /// </summary>
      /// <value>
      /// A collection of <see cref="IOVariableParams"/> or <code>null</code> to keep the default IO variable collection.
      /// </value>
      /// <remarks>
      /// Only required automatic conversions will be executed. Custom conversions on i/o variables made by extensions must be
      /// provided in the <see cref="IOVariableParams"/>.
      /// </remarks>
      public ICollection<ObjectParams> IOVariables { get; set; }

      /// <summary>
      /// Gets or sets the body object (typically a statement list) to use as initial body (if required) for the given organization unit type.
      /// </summary>
      public ObjectParams Body { get; set; }

      #endregion

      #region ICloneable & Non-public

      /// <inheritdoc />
      internal override void Reset()
      {
         // Resets cascade into the IO variables and the body, so a reused params object creates
         // all of them anew.
         base.Reset();
         if (this.IOVariables != null)
         {
            foreach (var member in this.IOVariables)
            {
               member?.Reset();
            }
         }

         this.Body?.Reset();
      }

      /// <inheritdoc />
      public override Object Clone()
      {
         // The base clone handled the attribute data. The nested params are still shared until
         // DeepCopy replaces them.
         var clone = (OrganizationUnitParams)base.Clone();
         clone.DeepCopy(this);
         return clone;
      }

      private void DeepCopy(OrganizationUnitParams source)
      {
         if (source.IOVariables != null)
         {
            // Null entries are kept as null, and the copy is always a List.
            var copy = new List<ObjectParams>(source.IOVariables.Count);
            foreach (var member in source.IOVariables)
            {
               copy.Add((ObjectParams)member?.Clone());
            }

            this.IOVariables = copy;
         }

         // Also assigns null when the source has no body, which overwrites the reference shared by
         // MemberwiseClone.
         this.Body = (ObjectParams) source.Body?.Clone();
      }
      #endregion
   }
}
