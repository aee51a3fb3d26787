namespace Siemens.Welrator.ES.Interfaces
{
   using Siemens.Welrator.ES.ErrorHandling;

   /// <summary>
   /// Describes the result of a creation service.
   /// </summary>
   public interface ICreationResult : IEsResult
   {
      /// <summary>
      /// Gets the created object.
      /// </summary>
      IDomainObject Object { get; }
   }
}
