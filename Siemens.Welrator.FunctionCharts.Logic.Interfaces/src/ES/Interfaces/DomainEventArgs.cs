namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Names one changed attribute: a built-in attribute by its id, or a custom attribute by the id of its
   /// attribute set and its name.
   /// </summary>
   public sealed class DomainAttributeEventArgs : EventArgs
   {
      public DomainAttributeEventArgs(int id) : this(id, null)
      {
      }

      public DomainAttributeEventArgs(int id, string customAttributeName)
      {
         Id = id;
         CustomAttributeName = customAttributeName;
      }

      public int Id { get; }

      /// <summary>The custom attribute's name, null for a built-in attribute.</summary>
      public string CustomAttributeName { get; }
   }

   /// <summary>
   /// A domain object changed (with hints naming the changed attributes, or none when anything may have
   /// changed) or was deleted (then possibly with the object that replaces it).
   /// </summary>
   public sealed class DomainObjectChangedEventArgs : EventArgs
   {
      private readonly IList<DomainAttributeEventArgs> m_Hints;

      /// <summary>Anything of the object may have changed.</summary>
      public DomainObjectChangedEventArgs(IDomainObject obj) : this(obj, (IList<DomainAttributeEventArgs>)null)
      {
      }

      public DomainObjectChangedEventArgs(IDomainObject obj, IList<DomainAttributeEventArgs> hints)
      {
         Object = obj;
         m_Hints = hints;
      }

      /// <summary>The object was deleted; replacement is the object that takes its place, if any.</summary>
      public DomainObjectChangedEventArgs(IDomainObject obj, IDomainObject replacement)
      {
         Object = obj;
         Replacement = replacement;
         IsDeleted = true;
      }

      public IDomainObject Object { get; }

      public bool IsDeleted { get; }

      public IDomainObject Replacement { get; }

      public bool HasHints
      {
         get { return m_Hints != null; }
      }

      public IList<DomainAttributeEventArgs> Hints
      {
         get { return m_Hints; }
      }

      /// <summary>
      /// Whether the attribute may have changed: without hints every attribute may have; a deleted object's none.
      /// </summary>
      public bool Contains(int attributeId)
      {
         if (m_Hints == null)
         {
            return !IsDeleted;
         }
         foreach (DomainAttributeEventArgs hint in m_Hints)
         {
            if (hint.Id == attributeId)
            {
               return true;
            }
         }
         return false;
      }
   }

   /// <summary>One object added to or removed from a collection at a position.</summary>
   public sealed class DomainObjectCollectionEventArgs : DomainObjectEventArgs
   {
      public DomainObjectCollectionEventArgs(IDomainObject obj, DomainObjectCollectionEventReason reason, int position) : base(obj)
      {
         Reason = reason;
         Position = position;
      }

      public DomainObjectCollectionEventReason Reason { get; }

      public int Position { get; }
   }

   /// <summary>
   /// A collection changed, with hints naming each added and removed object, or none when the whole
   /// collection may have changed.
   /// </summary>
   public sealed class DomainObjectCollectionChangedEventArgs : EventArgs
   {
      public DomainObjectCollectionChangedEventArgs() : this(null)
      {
      }

      public DomainObjectCollectionChangedEventArgs(IList<DomainObjectCollectionEventArgs> hints)
      {
         Hints = hints;
      }

      public bool HasHints
      {
         get { return Hints != null; }
      }

      public IList<DomainObjectCollectionEventArgs> Hints { get; }
   }

   /// <summary>An event about one domain object.</summary>
   public class DomainObjectEventArgs : EventArgs
   {
      public DomainObjectEventArgs(IDomainObject obj)
      {
         Object = obj;
      }

      public IDomainObject Object { get; }
   }
}
