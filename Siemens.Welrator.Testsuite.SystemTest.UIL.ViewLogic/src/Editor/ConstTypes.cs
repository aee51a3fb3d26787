using Siemens.Automation.CommonServices.TextEditor.Tree;

using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor
{
  /// <summary>
  /// Test Framework Editor Types
  /// </summary>
  internal sealed class ConstTypes : PLIConstTypes
  {
    internal const string c_DoubleQuotes = "\"";
    /// <summary>
    /// A char, unlike the other punctuation constants, which are strings.
    /// </summary>
    internal const char c_Hash = '#';
    internal const string c_Assign = ":=";
    internal const string c_Colon = ":";
    internal const string c_Comma = ",";
    internal const string c_Dot = ".";
    internal const string c_LeftRoundBracket = "(";
    internal const string c_LeftSquareBracket = "[";
    internal const string c_RightRoundBracket = ")";
    internal const string c_RightSquareBracket = "]";
    internal const string c_Semicolon = ";";
    internal const string c_OperatorDivide = "/";
    /// <summary>
    /// Both characters are single delimiters, but IsDelimiter rejects the two-character string.
    /// </summary>
    internal const string c_Comment = "//";
    internal const string c_Equals = "=";
    // Grammar items
    internal const string c_Var = "VAR";
    internal const string c_EndVar = "END_VAR";
    internal const string c_Step = "STEP";
    internal const string c_EndStep = "END_STEP";
    internal const string c_Assert = "ASSERT";
    internal const string c_Wait = "WAIT";
    internal const string c_Cycles = "CYCLES";
    internal const string c_Time = "Time";

    /// <summary>
    /// The draw settings ID key. Keyword highlighting external configuration file.
    /// </summary>
    public const string DrawSettingsIDKeywordHighlighting = "Welrator/Lang/Frame/SCL/KeywordHighlighting";

    /// <summary>
    /// Characters that delimit text.
    /// </summary>
    private static char[] c_chDelimiters = { '{', '}', '[', ']', '(', ')', '"', '\'', '.', ':', ';', ',', '=', '/', '*' };

    /// <summary>
    /// The escaping character.
    /// </summary>
    private static char c_chEscChar = '$';

    /// <summary>
    /// Gets a value indicating whether [string is delimiter].
    /// </summary>
    /// <param name="strDelimiter">The string pending.</param>
    /// <returns></returns>
    internal static bool IsDelimiter(string strDelimiter)
    {
      if (string.IsNullOrEmpty(strDelimiter))
      {
        return false;
      }

      // Only single characters count. Example: ":=" returns false although both characters are
      // delimiters.
      if (strDelimiter.Length > 1)
      {
        return false;
      }

      return IsDelimiter(strDelimiter[0]);
    }

    /// <summary>
    /// Determines whether the specified char pending is text delimiter or not.
    /// </summary>
    /// <param name="chDelimiter">The character possible delimiter.</param>
    /// <returns></returns>
    internal static bool IsDelimiter(char chDelimiter)
    {
      // Only the fixed list counts; '#' and '$' are not delimiters.
      return c_chDelimiters.Any(chDelimiter.Equals);
    }

    /// <summary>
    /// Determines whether given input text ends with escaping char or not.
    /// </summary>
    /// <param name="inputString">Input text.</param>
    /// <returns>
    /// 	<c>true</c> if text ends with escaping char; otherwise, <c>false</c>.
    /// </returns>
    internal static bool EndsWithEscapingChar(string inputString)
    {
      if (string.IsNullOrEmpty(inputString))
      {
        return false;
      }

      // Counts trailing '$'; each pair counts as one escaped '$'. Example: "a$$$" trims to "a", 3
      // is odd, so true. "a$$" gives 2, so false.
      var trimLength = inputString.TrimEnd(c_chEscChar).Length;
      return ((inputString.Length - trimLength) % 2) == 1;
    }
  }
}
