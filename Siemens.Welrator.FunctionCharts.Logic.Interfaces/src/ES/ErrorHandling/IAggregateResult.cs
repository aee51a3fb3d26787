namespace Siemens.Welrator.ES.ErrorHandling
{
   using System.Collections.Generic;

   /// <summary>
   /// A result that aggregates the results of several service calls; it enumerates them.
   /// </summary>
   public interface IAggregateResult : IEsResult, IEnumerable<IEsResult>
   {
      void Add(IEsResult result);
   }
}
