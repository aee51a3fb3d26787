namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Queries over domain objects: type tests, parents, linked objects of one relation and a
   /// depth-first walk over the child relations.
   /// </summary>
   public static class DomainObjectTools
   {
      public static bool IsTypeOf(this IDomainObject obj, int typeId)
      {
         return obj != null && obj.GetObjectType().IsTypeOf(typeId);
      }

      /// <summary>The nearest parent (or the object itself) of the given type, or null.</summary>
      public static IDomainObject FindParent(this IDomainObject obj, int typeId, bool includeSelf)
      {
         for (var current = includeSelf ? obj : obj?.GetParent(); current != null; current = current.GetParent())
         {
            if (current.IsTypeOf(typeId))
            {
               return current;
            }
         }
         return null;
      }

      /// <summary>Whether ancestor is a parent of obj (or obj itself when includeSelf).</summary>
      public static bool IsAggregated(this IDomainObject obj, IDomainObject ancestor, bool includeSelf = false)
      {
         for (var current = includeSelf ? obj : obj?.GetParent(); current != null; current = current.GetParent())
         {
            if (current.Equals(ancestor))
            {
               return true;
            }
         }
         return false;
      }

      public static IEnumerable<IDomainObject> EnumerateLinkedObjects(this IDomainObject obj, int relationId)
      {
         using (var linked = obj.GetLinkedObjects(relationId, DomainCollectionKind.Snapshot))
         {
            if (linked != null)
            {
               foreach (var linkedObject in linked)
               {
                  yield return linkedObject;
               }
            }
         }
      }

      public static IDomainObject GetFirstLinkedObject(this IDomainObject obj, int relationId, Condition condition = null)
      {
         using (var linked = obj.GetLinkedObjects(relationId, new DomainCollectionParams(DomainCollectionKind.Snapshot, condition)))
         {
            return linked != null && linked.Count > 0 ? linked[0] : null;
         }
      }

      public static int GetLinkedObjectCount(this IDomainObject obj, int relationId, Condition condition = null)
      {
         using (var linked = obj.GetLinkedObjects(relationId, new DomainCollectionParams(DomainCollectionKind.Snapshot, condition)))
         {
            return linked?.Count ?? 0;
         }
      }

      public static bool HasLinkedObjects(this IDomainObject obj, int relationId)
      {
         return GetLinkedObjectCount(obj, relationId) > 0;
      }

      /// <summary>
      /// Visits root and, depth first, the objects of its child relations. Skip leaves out the
      /// children of the visited object; Exit and Break end the walk.
      /// </summary>
      public static bool DepthFirstSearch(IDomainObject root, Func<IDomainObject, SearchMode> visit)
      {
         if (root == null)
         {
            return true;
         }
         var mode = visit(root);
         if (mode == SearchMode.Exit || mode == SearchMode.Break)
         {
            return false;
         }
         if (mode != SearchMode.Skip)
         {
            foreach (var relation in root.GetObjectType().GetRelations())
            {
               if (relation.Kind != DomainIdKind.ChildRelation)
               {
                  continue;
               }
               foreach (var child in root.EnumerateLinkedObjects(relation.Id))
               {
                  if (!DepthFirstSearch(child, visit))
                  {
                     return false;
                  }
               }
            }
         }
         return true;
      }
   }
}
