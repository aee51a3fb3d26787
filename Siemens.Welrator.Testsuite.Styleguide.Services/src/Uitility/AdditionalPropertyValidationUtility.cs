using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System.Linq;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

/// <summary>
/// The class checks whether the rule fulfill valid definition of keys and values.
/// </summary>
internal class AdditionalPropertyValidationUtility
{
    /// <summary>
    /// Static, so it is read once when the type is first used and is shared by all instances.
    /// </summary>
    private static readonly IConfigInput m_SplConfigInstance = StyleguideConfig.Instance.SplConfigInput;

    /// <summary>
    /// The method checks if attribute keys are present.
    /// </summary>
    /// <param name="inputAttributes"></param>
    /// <param name="attributeTemplate"></param>
    /// <param name="validationResult"></param>
    /// <returns>The validation result with the unknown keys added to the invalid attribute keys and the absent template keys added to the missing attribute properties.</returns>
    internal ValidationResult CheckForMissingAndInvalidKeys(IDictionary<string, object> inputAttributes, IList<string> attributeTemplate, ValidationResult validationResult)
    {

        // Keys must match a template entry exactly under the list's equality. Results are
        // appended, so reusing one ValidationResult for two calls repeats entries.
        List<string> stringlist = inputAttributes.Where(iA => !attributeTemplate.Contains(iA.Key)).Select(iA => iA.Key).ToList();
        validationResult.InvalidAttributeKeys.AddRange(stringlist);

        // Presence is tested with the input dictionary's own key comparer.
        List<string> missingAtrributeKeyList = attributeTemplate.Where(s => !inputAttributes.ContainsKey(s)).ToList();

        validationResult.MissingAttributeProperties.AddRange(missingAtrributeKeyList);
        return validationResult;
    }

    /// <summary>
    /// The method checks if the value of a property present in the additional property.
    /// </summary>
    /// <param name="additionalPropertyAttributes"></param>
    /// <param name="additionalPropertyType"></param>
    /// <param name="propertyName"></param>
    /// <param name="propertyConfigObject"></param>
    /// <returns>True if the property is present but its value is empty or not allowed for the additional property type, otherwise false.</returns>
    internal bool CheckPropertyValue(IDictionary<string, object> additionalPropertyAttributes, string additionalPropertyType, string propertyName, string propertyConfigObject)
    {
        IConfigObject additionalPropertyConfiguration = StyleguideConfig.Instance.ConfigObjects["AdditionalPropertyAttributeConfig"];
        IConfigObject propertyConfiguration = StyleguideConfig.Instance.ConfigObjects[propertyConfigObject];
        List<string> additionalPropertyList = new List<string>();
        Dictionary<string, List<string>> additionalPropertyEnumDependency = m_SplConfigInstance.GetEnumDependency(ConstantsProperty.AdditionalProperties, additionalPropertyConfiguration, propertyConfiguration);

        // A type with no entry in the dependency map leaves the allowed list empty, so any value
        // present for that type is reported.
        if (additionalPropertyEnumDependency.ContainsKey(additionalPropertyType))
        {
            additionalPropertyList = additionalPropertyEnumDependency[additionalPropertyType];
        }
        // An absent property is never reported. A present value that is null, empty or whitespace
        // is reported; for example "" or "  " returns true.
        if (additionalPropertyAttributes.ContainsKey(propertyName))
        {
            if (string.IsNullOrWhiteSpace(additionalPropertyAttributes[propertyName]?.ToString()) || !additionalPropertyList.Contains(additionalPropertyAttributes[propertyName]?.ToString()))
            {
                return true;
            }
        }

        return false;
    }
}
