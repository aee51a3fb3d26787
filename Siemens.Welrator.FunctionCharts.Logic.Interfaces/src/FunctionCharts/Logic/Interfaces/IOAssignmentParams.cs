namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// Provides creation information about an IO assignment for a <see cref="IDomainObjectFactory"/>.
   /// </summary>
   public class IOAssignmentParams : ObjectParams
   {
      #region Public Properties

      /// <summary>
      /// Gets or sets the source of an IO assignment statement.
      /// </summary>
      public IDomainObject Source { get; set; }

      /// <summary>
      /// Gets or sets the sink of an IO assignment statement.
      /// </summary>
      public IDomainObject Sink { get; set; }

      /// <summary>
      /// Gets the IO assignment that will be dropped during their creation.
      /// </summary>
      public IDomainObject OldIOAssignment { get; internal set; }

      #endregion

      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="IOAssignmentParams"/> class.
      /// </summary>
      public IOAssignmentParams()
         : base(30)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="IOAssignmentParams"/> class.
      /// </summary>
      /// <param name="typeId">The type of the object to create.</param>
      public IOAssignmentParams(Int32 typeId)
         : base(typeId)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="IOAssignmentParams"/> class using another IOAssignmentParams as prototype.
      /// </summary>
      /// <param name="source">The source object.</param>
      public IOAssignmentParams(IOAssignmentParams source)
         : base(source)
      {
         // Source and Sink are shared by reference. OldIOAssignment is set only inside this
         // assembly; like CreatedObject, it stays null in the copy. A null source leaves a blank
         // instance with TypeId 0.
         if (source != null)
         {
            this.Source = source.Source;
            this.Sink = source.Sink;
         }
      }

      #endregion
   }
}
