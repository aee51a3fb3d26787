namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Helpers over the <see cref="IDomainObject"/> interface: type tests, linked objects, the parent chain and
   /// a depth-first search through the child relations of the meta model.
   /// </summary>
   public static class DomainObjectTools
   {
      public static bool IsTypeOf(this IDomainObject obj, int typeId)
      {
         return obj != null && obj.GetObjectType().IsTypeOf(typeId);
      }

      /// <summary>The object's service of the type, or null.</summary>
      public static T GetService<T>(this IDomainObject obj) where T : class
      {
         return obj?.GetService(typeof(T)) as T;
      }

      /// <summary>The first object linked through the relation (that matches the filter), or null.</summary>
      public static IDomainObject GetFirstLinkedObject(this IDomainObject obj, int relationId, Condition filter = null)
      {
         foreach (IDomainObject linked in EnumerateLinkedObjects(obj, relationId, filter))
         {
            return linked;
         }
         return null;
      }

      public static IEnumerable<IDomainObject> EnumerateLinkedObjects(this IDomainObject obj, int relationId)
      {
         return EnumerateLinkedObjects(obj, relationId, null);
      }

      /// <summary>The objects linked through the relation that match the filter; the collection is disposed after the enumeration.</summary>
      public static IEnumerable<IDomainObject> EnumerateLinkedObjects(this IDomainObject obj, int relationId, Condition filter)
      {
         using (IDomainObjectCollection collection = obj.GetLinkedObjects(relationId, new DomainCollectionParams(DomainCollectionKind.Temporary, filter)))
         {
            if (collection != null)
            {
               foreach (IDomainObject linked in collection)
               {
                  yield return linked;
               }
            }
         }
      }

      public static int GetLinkedObjectCount(this IDomainObject obj, int relationId, Condition filter = null)
      {
         using (IDomainObjectCollection collection = obj.GetLinkedObjects(relationId, new DomainCollectionParams(DomainCollectionKind.Temporary, filter)))
         {
            return collection != null ? collection.Count : 0;
         }
      }

      public static bool HasLinkedObjects(this IDomainObject obj, int relationId)
      {
         return GetFirstLinkedObject(obj, relationId) != null;
      }

      /// <summary>The nearest ancestor of the type (the object itself first if includeSelf), or null.</summary>
      public static IDomainObject FindParent(this IDomainObject obj, int typeId, bool includeSelf = false)
      {
         IDomainObject current = includeSelf ? obj : obj?.GetParent();
         while (current != null && !current.GetObjectType().IsTypeOf(typeId))
         {
            current = current.GetParent();
         }
         return current;
      }

      /// <summary>Whether the object lies in the containment tree below the ancestor (or is it, if includeSelf).</summary>
      public static bool IsAggregated(this IDomainObject obj, IDomainObject ancestor, bool includeSelf = true)
      {
         IDomainObject current = includeSelf ? obj : obj?.GetParent();
         while (current != null)
         {
            if (current.Equals(ancestor))
            {
               return true;
            }
            current = current.GetParent();
         }
         return false;
      }

      /// <summary>
      /// Visits, depth-first, the objects below the object: those of its child relations in the order of the meta
      /// model, and theirs. The visitor's answer for an object decides the walk: Process goes on into its children,
      /// Skip leaves them out, Break also leaves out the siblings that follow it, Exit ends the search.
      /// </summary>
      /// <returns>False if the search was ended by Exit.</returns>
      public static bool DepthFirstSearch(this IDomainObject obj, Func<IDomainObject, SearchMode> visitor)
      {
         return VisitChildren(obj, visitor) != SearchMode.Exit;
      }

      private static SearchMode VisitChildren(IDomainObject obj, Func<IDomainObject, SearchMode> visitor)
      {
         foreach (DomainRelationInfo relation in obj.GetObjectType().GetRelations())
         {
            if (relation.Kind != DomainIdKind.ChildRelation)
            {
               continue;
            }
            foreach (IDomainObject child in EnumerateLinkedObjects(obj, relation.Id))
            {
               SearchMode mode = visitor(child);
               if (mode == SearchMode.Process)
               {
                  mode = VisitChildren(child, visitor);
               }
               if (mode == SearchMode.Exit)
               {
                  return SearchMode.Exit;
               }
               if (mode == SearchMode.Break)
               {
                  break;
               }
            }
         }
         return SearchMode.Process;
      }
   }
}
