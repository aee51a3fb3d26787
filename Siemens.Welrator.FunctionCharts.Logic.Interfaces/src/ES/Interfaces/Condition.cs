namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// A filter condition of a domain object collection. Conditions form a tree that the collection's
   /// implementation walks with an <see cref="IConditionVisitor"/>.
   /// </summary>
   public abstract class Condition
   {
      /// <summary>
      /// Calls the visitor's overload for this condition's own kind; kinds without one reach Visit(Condition).
      /// </summary>
      internal virtual void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   /// <summary>Compares the attribute <see cref="Id"/> of each object with <see cref="Value"/>.</summary>
   public sealed class ValueCondition : Condition
   {
      public ValueCondition(int id, Comparison op, object value)
      {
         Id = id;
         Op = op;
         Value = value;
      }

      public int Id { get; }

      public Comparison Op { get; }

      public object Value { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   /// <summary>Matches the objects that are also in <see cref="Collection"/>.</summary>
   public sealed class CollectionCondition : Condition
   {
      public CollectionCondition(IDomainObjectCollection collection)
      {
         Collection = collection;
      }

      public IDomainObjectCollection Collection { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   /// <summary>Matches the objects of the type <see cref="TypeId"/> or of a type derived from it.</summary>
   public sealed class TypeCondition : Condition
   {
      public TypeCondition(int typeId)
      {
         TypeId = typeId;
      }

      public int TypeId { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   public sealed class AndCondition : Condition
   {
      public AndCondition(Condition left, Condition right)
      {
         Left = left;
         Right = right;
      }

      public Condition Left { get; }

      public Condition Right { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   public sealed class OrCondition : Condition
   {
      public OrCondition(Condition left, Condition right)
      {
         Left = left;
         Right = right;
      }

      public Condition Left { get; }

      public Condition Right { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }

   public sealed class NotCondition : Condition
   {
      public NotCondition(Condition operand)
      {
         Operand = operand;
      }

      public Condition Operand { get; }

      internal override void Process(IConditionVisitor visitor)
      {
         visitor.Visit(this);
      }
   }
}
