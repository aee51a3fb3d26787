namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// One object handed to a hook: the object itself, its parent, and its place in the hook's object plan.
   /// A root object has a <see cref="RootId"/>; the objects aggregated below it carry that id as their
   /// <see cref="GroupId"/>.
   /// </summary>
   public class HookItem
   {
      internal HookItem(IDomainObject obj, IDomainObject parent)
      {
         Object = obj;
         Parent = parent;
      }

      public IDomainObject Object { get; }

      public IDomainObject Parent { get; }

      /// <summary>The object used as sample of a copy, null for other hooks.</summary>
      public virtual IDomainObject Source => null;

      public virtual object TargetSystemData => null;

      public virtual object FolderParams => null;

      /// <summary>The id of a root object, 0 for an aggregated object.</summary>
      public int RootId { get; internal set; }

      /// <summary>The root id of the plan this aggregated object belongs to, 0 for a root object.</summary>
      public int GroupId { get; internal set; }

      public bool IsRoot => RootId != 0;

      /// <summary>The root id of the root object at the given index (ids start at 1, 0 means none).</summary>
      internal static int IndexToId(int index)
      {
         return index + 1;
      }

      public override string ToString()
      {
         return "HookItem(" + Object + ")";
      }
   }
}
