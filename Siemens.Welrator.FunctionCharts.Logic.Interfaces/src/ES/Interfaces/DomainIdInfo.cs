namespace Siemens.Welrator.ES.Interfaces
{
   using System;

   /// <summary>
   /// Meta information about one attribute or relation of a domain object type.
   /// </summary>
   public abstract class DomainIdInfo
   {
      protected DomainIdInfo(int id, string name)
      {
         Id = id;
         Name = name;
      }

      public int Id { get; }

      public string Name { get; }

      public override string ToString()
      {
         return Name + "(" + Id + ")";
      }
   }

   public sealed class DomainAttributeInfo : DomainIdInfo
   {
      public DomainAttributeInfo(int id, string name, Type type) : base(id, name)
      {
         Type = type;
      }

      /// <summary>The value type of the attribute.</summary>
      public Type Type { get; }
   }

   public sealed class DomainRelationInfo : DomainIdInfo
   {
      public DomainRelationInfo(DomainIdKind kind, int id, string name, int cardinality, int targetTypeId, bool stable) : base(id, name)
      {
         Kind = kind;
         Cardinality = cardinality;
         TargetTypeId = targetTypeId;
         Stable = stable;
      }

      public DomainIdKind Kind { get; }

      /// <summary>The number of linked objects, -1 for many.</summary>
      public int Cardinality { get; }

      /// <summary>The id of the linked objects' type, 0 if none is declared.</summary>
      public int TargetTypeId { get; }

      public bool Stable { get; }
   }
}
