using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Normalises the accepted input kinds into a MultilingualValue bound to the object's core
  /// object. MultilingualValue and null are stored as given.
  /// </summary>
  internal abstract class CommentDictionaryAttributeBase : DomainAttribute
  {
    public override IEsResult ValidateValue(AttributeContext context, object value)
    {
      var mlsValue = value as MultilingualValue;

      // if value given and null we can set it directly
      if (mlsValue != null || value == null)
      {
        return SetValue(context, mlsValue);
      }

      var coreObject = context.Object.GetContextCoreObject();
      mlsValue = new MultilingualValue(coreObject);

      // if value is dictionary inspect cultures and values 
      var dictionary = value as IDictionary<CultureInfo, string>;
      if (dictionary != null)
      {
        // Every culture in the dictionary is copied, including null texts.
        foreach (KeyValuePair<CultureInfo, string> pair in dictionary)
        {
          mlsValue[pair.Key] = pair.Value;
        }

        return SetValue(context, mlsValue);
      }
      
      // if value is multi language string we use the same cultures as the core object context (environment the DL is running in [WELRATOR Manager])
      var mls = value as MultiLanguageString;
      if (mls != null)
      {
        var cultureManager = Tools.GetService<ICultureManager>(coreObject.Context.EnvironmentRootObject);
        // Without a culture manager the set of cultures is unknown, so the value cannot be
        // converted.
        if (cultureManager == null)
        {
          return new EsResult(ResultCode.InternalError);
        }

        // Only cultures used by the environment are taken. Any other cultures of the string are
        // dropped.
        foreach (CultureInfo culture in cultureManager.GetUsedCultures())
        {
          mlsValue[culture] = mls.ToString(culture);
        }

        return SetValue(context, mlsValue);
      }

      // if value is core text data via move ownership use all of its cultures 
      var text = value as ICoreTextDataAccess;
      if (text != null)
      {
        foreach (CultureInfo culture in text.GetAllCultures())
        {
          mlsValue[culture] = text[culture];
        }

        return SetValue(context, mlsValue);
      }

      // Any other value type is rejected, naming this attribute's type.
      return new EsResult(ResultCode.NoUserAttribute, Type.FullName);
    }

    public override bool ValuesEqual(object value1, object value2)
    {
      // Compares culture by culture. Both values must be culture dictionaries or null; other types
      // throw on the cast.
      return Tools.DictionariesEqual((IDictionary<CultureInfo, string>)value1, (IDictionary<CultureInfo, string>)value2);
    }
  }
}
