/*
 * Declares one Visit overload per condition kind; C# picks the overload from the argument's
 * compile-time type, so the Condition overload takes any condition not typed more specifically.
 */
namespace Siemens.Welrator.ES.Interfaces
{
   /// <summary>
   /// Visits the different kinds of conditions.
   /// </summary>
   internal interface IConditionVisitor
   {
      void Visit(ValueCondition condition);

      void Visit(CollectionCondition condition);

      void Visit(TypeCondition condition);

      void Visit(AndCondition condition);

      void Visit(OrCondition condition);

      void Visit(NotCondition condition);

      void Visit(Condition condition);
   }
}
