using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Globalization;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Comment stored as the default-language entry of the MLName value. The attribute holds no value
  /// of its own.
  /// </summary>
  internal abstract class CommentAttributeBase : DomainAttribute
  {
    /// <summary>
    /// Declares MLName as the source this attribute is derived from.
    /// </summary>
    public override int[] DependsOn()
    {
      return new[] { DomainObjectIds.Common.Attributes.CommentDictionary };
    }

    public override object GetValue(DomainObject obj)
    {
      var mlsValue = (MultilingualValue)obj.GetAttribute(DomainObjectIds.Common.Attributes.CommentDictionary);
      if (mlsValue == null)
      {
        return string.Empty;
      }

      CultureInfo defaultCulture = DomainHelper.GetDefaultLanguage(obj);
      // A language with no entry reads as an empty string, never null.
      string result = mlsValue[defaultCulture] ?? string.Empty;

      return result;
    }

    public override IEsResult ValidateValue(AttributeContext context, object value)
    {
      var dispValue = (string)value;
      // if attribute value to be set is not null or if set to null under init or merge we have to prepare it
      if (dispValue != null || (context.Mode == AttributeMode.Set && !context.CheckOnly))
      {
        // The effective value keeps changes already pending in this context. A new multilingual
        // value is created when none exists yet.
        var mlsValue = (MultilingualValue)context.GetEffectiveValue(DomainObjectIds.Common.Attributes.CommentDictionary)
          ?? new MultilingualValue(context.Object.GetContextCoreObject());
        CultureInfo culture = DomainHelper.GetDefaultLanguage(context.Object);
        IEsResult result = mlsValue.ValidateAndSet(culture, dispValue);
        if (!result.IsOK)
        {
          return result;
        }

        context.SetValue(DomainObjectIds.Common.Attributes.CommentDictionary, mlsValue);
      }

      return SetValue(context, dispValue);
    }

    public override IEsResult CommitValue(AttributeContext context, object value)
    {
      // we avoid double-assigning the mls object because the second add bounces back the same instance
      // entailing the attribute like e.g. the comment to be set back to null
      return null;
    }

    public override AttributeExportInfo GetExportInfo(DomainObject obj)
    {
      // Exported as plain text of a single language.
      return new AttributeExportInfo(AttributeExportQuality.SpecialTreatment, null);
    }
  }
}
