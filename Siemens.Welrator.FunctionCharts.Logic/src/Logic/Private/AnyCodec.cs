/*
 * Parses and formats untyped literal values by trying, in a fixed order, each literal kind enabled
 * in a flags mask, and tags the result with an IEC data type. ReadValue rewinds the scanner to one
 * saved start position before each attempt. It accepts the first parse after which SkipSpace
 * reports true, the same check that turns blank input into a Void value. FormatValue reverses this
 * by switching on the stored data type. The value object it unpacks must have the .NET type that
 * ReadValue stored for that data type.
 */
using System;
using System.Globalization;

using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class AnyCodec : TypeCodec
  {
    /// <summary>
    /// The flags can be combined; with None, ReadValue accepts only blank input, as Void, and
    /// reports everything else as Incompatible.
    /// </summary>
    [Flags]
    public enum Class
    {
      None = 0,
      Int = 1,
      Bit = 2,
      Real = 4,
      Time = 8,
      String = 16,
      Char = 32,
      Date = 64,
    }

    /// <summary>
    /// Selects which literal kinds ReadValue attempts; it is fixed at construction.
    /// </summary>
    private readonly Class m_Classes;

    public AnyCodec(Class classes)
    : base(null, null, new AnyValue(IecDataType.Void, null))
    {
      m_Classes = classes;
    }

    public override ParseResult<object> ReadValue(InputScanner input)
    {
      // Blank input yields Void whatever the mask is, before any class is tried.
      if (input.SkipSpace())
      {
        return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.Void, null));
      }

      // Each later attempt restores this position, because a failed reader may already have
      // consumed characters.
      int pos = input.Pos;

      // Int ... /////////////////////////////////////////////////////////////

      if ((m_Classes & Class.Int) != 0)
      {
        // The signed reader runs first, so any text it accepts becomes Int; the unsigned reader
        // below only sees what this one rejects.
        var resultInt1 = ValueParser.ReadSignedInteger(input, true, true, 64);
        if (resultInt1.Status == ParseStatus.Ok && input.SkipSpace())
        {
          return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.Int, resultInt1.Value));
        }
      }

      // This branch runs for Int or Bit. With only Bit enabled, a number such as 255 becomes a
      // Byte and is later formatted as 16#FF.
      if ((m_Classes & (Class.Int | Class.Bit)) != 0)
      {
        // Rewinds over whatever the signed attempt consumed.
        input.Pos = pos;

        var resultInt3 = ValueParser.ReadUnsignedInteger(input, true, true, 64);
        if (resultInt3.Status == ParseStatus.Ok && input.SkipSpace())
        {
          // Int takes precedence when both Int and Bit are enabled.
          var type = (m_Classes & Class.Int) != 0 ? IecDataType.UInt : IecDataType.Byte;
          return new ParseResult<object>(ParseStatus.Ok, new AnyValue(type, resultInt3.Value));
        }
      }

      // Real ///////////////////////////////////////////////////////////////

      if ((m_Classes & Class.Real) != 0)
      {
        input.Pos = pos;

        // Reals are tried after integers, so text accepted as an integer never becomes LReal.
        var resultReal = ValueParser.ReadLReal(input);
        if (resultReal.Status == ParseStatus.Ok && input.SkipSpace())
        {
          return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.LReal, resultReal.Value));
        }
      }

      // Time ///////////////////////////////////////////////////////////////

      if ((m_Classes & Class.Time) != 0)
      {
        input.Pos = pos;

        var resultTimeSpan = ValueParser.ReadTime(input);
        if (resultTimeSpan.Status == ParseStatus.Ok && input.SkipSpace())
        {
          return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.Time, resultTimeSpan.Value));
        }
      }

      // String / Char //////////////////////////////////////////////////////

      if ((m_Classes & (Class.String | Class.Char)) != 0)
      {
        input.Pos = pos;

        // SkipChar returns the quote it consumed, or '\0' when the next character is neither
        // quote.
        char quote = input.SkipChar("'\"");
        if (quote != '\0')
        {
          // A double quote selects the wide types WString and WChar.
          bool wide = quote == '"';

          var resultString = ValueParser.ReadString(input, quote, wide);
          if (resultString.Status == ParseStatus.Ok && input.SkipSpace())
          {
            // String wins when it is enabled; Char alone accepts only a one-character literal, and
            // longer text falls through to the Date attempt or Incompatible.
            if ((m_Classes & Class.String) != 0)
            {
              return new ParseResult<object>(
                ParseStatus.Ok,
                new AnyValue(wide ? IecDataType.WString : IecDataType.String, resultString.Value));
            }

            if (resultString.Value.Length == 1)
            {
              return new ParseResult<object>(
                ParseStatus.Ok,
                new AnyValue(wide ? IecDataType.WChar : IecDataType.Char, resultString.Value[0]));
            }
          }
        }
      }

      // DateTime / TimeOfDay ///////////////////////////////////////////////

      if ((m_Classes & Class.Date) != 0)
      {
        input.Pos = pos;

        // Time of day is tried before date, and the scanner is rewound between the two.
        var resultTod = ValueParser.ReadTimeOfDay(input);
        if (resultTod.Status == ParseStatus.Ok && input.SkipSpace())
        {
          return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.TimeOfDay, resultTod.Value));
        }

        input.Pos = pos;

        var resultDate = ValueParser.ReadDate(input);
        if (resultDate.Status == ParseStatus.Ok)
        {
          // A date followed by '-' must continue with a time of day to form Date_And_Time; if that
          // fails, nothing falls back to a plain Date.
          if (input.SkipChar('-'))
          {
            var resultTod1 = ValueParser.ReadTimeOfDay(input);
            if (resultTod1.Status == ParseStatus.Ok && input.SkipSpace())
            {
              // The date part contributes only its DateIndex, combined with the parsed time of
              // day.
              return new ParseResult<object>(
                ParseStatus.Ok,
                new AnyValue(IecDataType.Date_And_Time, new IecDateTime(resultDate.Value.DateIndex, resultTod1.Value)));
            }
          }
          else if (input.SkipSpace())
          {
            return new ParseResult<object>(ParseStatus.Ok, new AnyValue(IecDataType.Date, resultDate.Value));
          }
        }
      }

      // Reached when every enabled kind failed or was followed by more than space.
      return new ParseResult<object>(ParseStatus.Incompatible, null);
    }

    public override string FormatValue(object value)
    {
      var anyValue = (AnyValue)value;
      object v = anyValue.Value;

      switch (anyValue.DataType)
      {
        case IecDataType.Void:
          return string.Empty;

        case IecDataType.Int:
          return ((long)v).ToString(CultureInfo.InvariantCulture);

        case IecDataType.UInt:
          return ((ulong)v).ToString(CultureInfo.InvariantCulture);

        case IecDataType.Byte:
        {
          ulong bits = (ulong)v;
          // Picks the smallest hex width that fits: 255 gives "16#FF", 256 gives "16#0100", and
          // values above 0xFFFFFFFF use 16 digits.
          string format = bits <= 0xFFUL ? "X2" : bits <= 0xFFFFUL ? "X4" : bits <= 0xFFFFFFFFUL ? "X8" : "X16";
          return "16#" + bits.ToString(format, CultureInfo.InvariantCulture);
        }

        case IecDataType.LReal:
          return ValueFormatter.FormatLReal((double)v);

        case IecDataType.WString:
          return ValueFormatter.FormatString((string)v, true);

        case IecDataType.String:
          return ValueFormatter.FormatString((string)v, false);

        case IecDataType.WChar:
          return ValueFormatter.FormatChar((char)v, true);

        case IecDataType.Char:
          return ValueFormatter.FormatChar((char)v, false);

        // Both rely on the ToString of the stored object.
        case IecDataType.Time:
        case IecDataType.Date_And_Time:
          return v.ToString();

        case IecDataType.Date:
          return (((IecDateTime)v).ToDateString());

        case IecDataType.TimeOfDay:
          return ((IecTimeSpan)v).ToTimeOfDayString();

        // Any data type that ReadValue never produces is formatted as "#?".
        default:
          return "#?";
      }
    }
  }
}
