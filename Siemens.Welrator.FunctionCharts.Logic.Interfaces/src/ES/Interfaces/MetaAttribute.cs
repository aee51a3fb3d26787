namespace Siemens.Welrator.ES.Interfaces
{
   using System;

   /// <summary>
   /// Describes a domain id constant of DomainObjectIds: on a type class its base type and whether the type
   /// is stable; on an attribute its value type; on a relation its kind, target type and cardinality
   /// (-1 for many).
   /// </summary>
   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
   public sealed class MetaAttribute : Attribute
   {
      public MetaAttribute(Type type) : this(DomainIdKind.None, type, 1, true)
      {
      }

      public MetaAttribute(Type type, bool stable) : this(DomainIdKind.None, type, 1, stable)
      {
      }

      public MetaAttribute(DomainIdKind kind, Type type, int cardinality, bool stable)
      {
         Kind = kind;
         Type = type;
         Cardinality = cardinality;
         Stable = stable;
      }

      public DomainIdKind Kind { get; }

      public Type Type { get; }

      public int Cardinality { get; }

      public bool Stable { get; }
   }
}
