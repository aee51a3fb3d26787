using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// interface for AdditionalProperty validator
    /// </summary>
    internal interface IAdditionalPropertyValidator
    {
        /// <summary>
        /// Method is Used for the process of validating Additional Properties
        /// </summary>
        /// <param name="additionalPropertyAttributes"></param>
        /// <param name="validationResult"></param>
        void ValidateAdditionalProperty(IDictionary<string, object> additionalPropertyAttributes, ValidationResult validationResult);
    }
}
