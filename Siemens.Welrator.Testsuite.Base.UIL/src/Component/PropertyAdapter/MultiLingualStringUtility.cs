/*
 * Helpers that map between displayed strings and resource-bound MultiLanguageStrings, given a list
 * of suggestion ids and the type that holds their resources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
  public static class MultiLingualStringUtility
  {
    #region Methods

    /// <summary>
    /// Returns null if any input is missing or empty, or if no suggestion matches.
    /// </summary>
    public static string GetResourceId(List<string> suggestions, Type resourceType, string selectedValue)
    {
      if (suggestions != null && resourceType != null && !string.IsNullOrEmpty(selectedValue))
      {
        foreach (var attribute in suggestions)
        {
          {
            var message = new MultiLanguageString(attribute, resourceType);
            // Compares the localized text in the current culture, not the raw suggestion, and the
            // first match in list order wins.
            if (message.ToString(CultureInfo.CurrentCulture) == selectedValue)
            {
              return message.ResourceId;
            }
          }
        }
      }
      return null;
    }

    public static MultiLanguageString ConvertToMultiLanguageString(this string selectedValue, List<string> suggestions, Type resourceType)
    {
      // Only a value that appears verbatim in suggestions is bound to resourceType. Anything else,
      // including null or empty, becomes a plain MultiLanguageString of the value itself.
      if (string.IsNullOrEmpty(selectedValue) || suggestions == null || resourceType == null || !suggestions.Contains(selectedValue))
      {
        return new MultiLanguageString(selectedValue);
      }

      return new MultiLanguageString(selectedValue, resourceType);
    }

    #endregion Methods
  }
}
