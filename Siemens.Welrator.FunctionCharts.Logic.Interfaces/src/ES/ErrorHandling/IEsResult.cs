namespace Siemens.Welrator.ES.ErrorHandling
{
   /// <summary>
   /// Allows to describe results of a service call. 
   /// </summary>
   /// <remarks>
   /// An <see cref="IEsResult"/> object allows to transfer standardized result information 
   /// (<see cref="ServiceId"/>, <see cref="Code"/>, <see cref="IsOK"/>, <see cref="Flags"/>). 
   /// There are also other already predifend result objects, 
   /// which can be used to transfer additional information if required 
   /// (results are 'thrown-away' as soon as they have been displayed or processed): 
   /// <list type="bullet">
   ///   <listheader>
   ///      <description>Standard result object types:</description>
   ///   </listheader>
   ///   <item>
   ///     <term><see cref="IEsValidationResult"/></term>
   ///     <description>describes the result of a validation or a function due to value constraints</description>
   ///   </item>
   ///   <item>
   ///     <term><see cref="ICreationResult"/></term>
   ///     <description>describes the result of a creation service like <see cref="IDomainLinkCollection.Create"/></description>
   ///   </item>
   ///   <item>
   ///     <term><see cref="IImportExportResult"/></term>
   ///     <description>describes the result of an export or import service</description>
   ///   </item>
   /// </list>
   /// </remarks>
   /// <seealso href="CoreModuWelratorElementService.htm">Element Service</seealso>
   public interface IEsResult
   {
      /// <summary>
      /// Gets the <a href="http://en.wikipedia.org/wiki/Universally_unique_identifier">Universal Unique Identifier (UUID)</a> of this result service.
      /// </summary>  
      string ServiceId { get; }

      /// <summary>
      /// Gets the code of the service result (e.g. error Code). 
      /// </summary>
      int Code { get; }

      /// <summary>
      /// Determines, if the service is ok.
      /// </summary>
      /// <remarks>If the result is false, additional information can be retrieved from this interface
      /// (dependent on concrete result type)</remarks>
      bool IsOK { get; }

      /// <summary>
      /// Gets additional information about the result.
      /// </summary>
      ResultFlags Flags { get; }
   }

   /// <summary>
   /// Extends <see cref="IEsResult"/> to provide a specific result value about the service.
   /// </summary>
   /// <typeparam name="TValue">A type parameter that allows to handle the service result in a type-safe way.</typeparam>
   /// <seealso href="CoreModuWelratorElementService.htm">Element Service</seealso>
   public interface IEsResult<out TValue> : IEsResult
   {
      /// <summary>
      /// Gets the service result.
      /// </summary>
      /// <remarks>Throws an exception if the result does not contain a return value.</remarks>
      TValue ReturnValue { get; }
   }
}
