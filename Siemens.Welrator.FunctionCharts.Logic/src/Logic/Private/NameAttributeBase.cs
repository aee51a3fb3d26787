/*
 * Validates and commits name-like string attributes. A null value is refused in nested init, and
 * otherwise replaced by a preset outside check-only mode. A given string is trimmed, checked for
 * length and control characters, and checked for uniqueness on Set outside merge. CommitValue then
 * registers a non-null value through DataAccess.SetUniqueValue, except in nested init or merge.
 * Subclasses adjust the rules through MaxLength and GetPreset.
 */
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class NameAttributeBase : DomainAttribute
  {
    public override IEsResult ValidateValue(AttributeContext context, object value)
    {
      string stringValue = (string)value;

      if (stringValue == null)
      {
        if (context.Mode == AttributeMode.InitNested)
        {
          return new EsResult(ResultCode.NoName);
        }

        // In check-only mode a null value reaches SetValue unchanged.
        if (!context.CheckOnly)
        {
          stringValue = GetPreset(context);
          // The default GetPreset returns null, so without an override a null name is refused
          // here.
          if (string.IsNullOrEmpty(stringValue))
          {
            return new EsResult(ResultCode.NoName);
          }

          // A preset is truncated, whereas a given value is rejected: a 130-character preset keeps
          // its first 128 characters.
          if (stringValue.Length > MaxLength)
          {
            stringValue = stringValue.Substring(0, MaxLength);
          }
        }
      }
      else
      {
        stringValue = stringValue.Trim();
        if (stringValue.Length == 0)
        {
          // Blank input is accepted only on Set when the current name is already empty, and it
          // stores null; otherwise blank is NoName.
          if (context.Mode == AttributeMode.Set && string.IsNullOrEmpty(GetValue(context.Object) as string))
          {
            return SetValue(context, null);
          }

          return new EsResult(ResultCode.NoName);
        }

        if (stringValue.Length > MaxLength)
        {
          return new EsResult(ResultCode.InvalidLength, MaxLength);
        }

        // Reject control characters, e.g. for Name and Id
        if (DomainHelper.ContainsControlChars(stringValue, false))
        {
          return new EsResult(ResultCode.InvalidControlChar);
        }

        // Check only during set operation but not merge or undo operation
        if (context.Mode == AttributeMode.Set && !context.Object.Monitor.HasConstraints(OperationConstraints.Merge))
        {
          if (!DataAccess.IsUniqueValue(context.Object, stringValue))
          {
            return new EsResult(ResultCode.NameAlreadyExisting, stringValue);
          }
        }
      }

      return SetValue(context, stringValue);
    }

    public override IEsResult CommitValue(AttributeContext context, object value)
    {
      // check only on set but not on InitNested, Merge or Undo
      if (value != null && context.Mode != AttributeMode.InitNested && !context.Object.Monitor.HasConstraints(OperationConstraints.Merge))
      {
        // A null result from SetUniqueValue is taken as failure.
        object result = DataAccess.SetUniqueValue(context.Object, value);
        if (result == null)
        {
          return new EsResult(ResultCode.error, "3D0CCF00-CEF5-4FCF-9E79-4386697D7781");
        }

        return null;
      }

      // The base handles null values, nested init and merge.
      return base.CommitValue(context, value);
    }

    protected virtual int MaxLength { get { return 128; } }

    protected virtual string GetPreset(AttributeContext context) { return null; }
  }
}
