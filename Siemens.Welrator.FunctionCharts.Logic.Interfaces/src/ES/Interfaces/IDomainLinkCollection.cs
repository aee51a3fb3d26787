namespace Siemens.Welrator.ES.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Provides a collection of linked domain objects.
   /// </summary>
   public interface IDomainLinkCollection : IDomainObjectCollection, IList<IDomainObject>, IDisposable
   {
      /// <summary>
      /// Gets the object that holds the links.
      /// </summary>
      IDomainObject SourceObject { get; }
   }
}
