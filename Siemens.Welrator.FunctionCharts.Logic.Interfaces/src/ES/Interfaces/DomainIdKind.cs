namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Defines the kind of a domain id.
   /// </summary>
   public enum DomainIdKind
   {
      /// <summary>
      /// No kind.
      /// </summary>
      None = 0,

      /// <summary>
      /// An attribute.
      /// </summary>
      Attribute = 1,

      /// <summary>
      /// A relation.
      /// </summary>
      Relation = 2,

      /// <summary>
      /// A child relation.
      /// </summary>
      ChildRelation = 3,

      /// <summary>
      /// A parent relation.
      /// </summary>
      ParentRelation = 4,
      // The names the callers use: other names of the values above, and the further values they need.
      CascadeRelation = ChildRelation,
      Virtual = ParentRelation,
      LocalReference = Relation,
   }
}
