/*
 * Decides whether a single string follows camelCase or PascalCase by scanning it one character at
 * a time. Each public check rejects null, empty or whitespace-only input. A one-character string
 * is tested against a single letter class. A longer string must start with the right kind of
 * letter, and then each character is checked against its neighbours. Characters are classified by
 * matching a one-character string against the static patterns: the lowercase class includes the
 * umlauts, and the uppercase class includes the umlauts and ß.
 */
using System;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Uitility;

/// <summary>
/// This class checks the string if it present in camelCasing or PascalCasing.
/// </summary>
internal class CasingAlgorithm
{
    static string regexLowerCase = "[a-zäöü]";
    static string regexUpperCases = "[A-ZÄÖÜß]";
    /// <summary>
    /// Matches ASCII digits, whitespace and punctuation. The PascalCase check pairs it with
    /// regexSpcNonAscii, which matches any non-ASCII character, umlauts included.
    /// </summary>
    static string regexSpcAscii = "[\\d\\s\\x21-\\x2F\\x3A-\\x40\\x5B-\\x60\\x7B-\\x7E\\x30-\\x39]";
    static string regexSpcNonAscii = "[^\\x00-\\x7F]";
    /// <summary>
    /// Used by the camelCase check. It matches any non-ASCII character except the umlauts and ß, or
    /// the same ASCII digits, whitespace and punctuation as regexSpcAscii.
    /// </summary>
    static string regexSpc = @"(?![äöüÄÖÜß])[^\x00-\x7F]|[\d\s\x21-\x2F\x3A-\x40\x5B-\x60\x7B-\x7E\x30-\x39]";
    #region CamelCase
    /// <summary>
    /// The method checks whether the input string matches with regex for camelCasing.
    /// </summary>
    /// <param name="inputString"></param>
    /// <returns>True if the input string match the regex.</returns>
    internal static bool IsCamelCase(string inputString)
    {
        bool isCamelCasingterm = false;
        if (string.IsNullOrWhiteSpace(inputString))
        {
            return isCamelCasingterm;
        }
        // The two length tests exclude each other, so at most one helper runs. For example, "a"
        // returns true and "A" returns false.
        if (inputString.Length == 1)
        {
            isCamelCasingterm = CheckCamelCaseStringLengthForOne(inputString);
        }
        if (inputString.Length >= 2)
        {
            isCamelCasingterm = CheckCamelCaseStringLengthForMore(inputString);
        }
        return isCamelCasingterm;
    }

    private static bool CheckCamelCaseStringLengthForOne(string inputString)
    {
        return Regex.IsMatch(inputString, regexLowerCase);
    }
    private static bool CheckCamelCaseStringLengthForMore(string inputString)
    {
        bool isCamelCasingTerm = false;
        // Trace for "myValue": 'm' is lowercase, 'V' follows the lowercase 'e', and every other
        // character is lowercase, so the result is true.
        if (Regex.IsMatch(Convert.ToString(inputString[0]), regexLowerCase))
        {
            for (int index = 1; index < inputString.Length; index++)
            {
                // An uppercase letter is accepted only right after a lowercase one. So "aBC" fails
                // at 'C', and "a1B" fails at 'B'.
                if (Regex.IsMatch(Convert.ToString(inputString[index]), regexUpperCases))
                {
                    if (Regex.IsMatch(Convert.ToString(inputString[index - 1]), regexLowerCase))
                    {
                        isCamelCasingTerm = true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (Regex.IsMatch(Convert.ToString(inputString[index - 1]), regexSpc))
                {
                    if (inputString.Length - 1 > index)
                    {
                        if (Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexLowerCase) || Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexSpc))
                        {
                            isCamelCasingTerm = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Any character not caught above also sets the flag, so an all-lowercase
                    // string such as "abc" counts as camelCase.
                    isCamelCasingTerm = true;
                }
            }
        }
        else
        {
            return false;
        }
        return isCamelCasingTerm;
    }
    #endregion
    #region PascalCase
    /// <summary>
    /// The method checks whether the input string matches with regex for PascalCasing.
    /// </summary>
    /// <param name="inputString"></param>
    /// <returns>If the return is true, it matches the pascalcase.</returns>
    internal static bool IsPascalCase(string inputString)
    {
        bool isPascalCasingterm = false;
        if (string.IsNullOrWhiteSpace(inputString))
        {
            return isPascalCasingterm;
        }
        if (inputString.Length == 1)
        {
            isPascalCasingterm = CheckPascalCaseStringLengthForOne(inputString);
        }
        else if (inputString.Length >= 2)
        {
            isPascalCasingterm = CheckPascalCaseStringLengthForMore(inputString);
        }
        return isPascalCasingterm;
    }
    private static bool CheckPascalCaseStringLengthForOne(string inputString)
    {
        return Regex.IsMatch(inputString, regexUpperCases);
    }
    private static bool CheckPascalCaseStringLengthForMore(string inputString)
    {
        bool isPascalCasingterm = false;
        if (Regex.IsMatch(Convert.ToString(inputString[0]), regexUpperCases))
        {
            for (int index = 1; index < inputString.Length; index++)
            {
                // Two uppercase letters in a row are rejected, so "ABc" returns false at index 1.
                if (Regex.IsMatch(Convert.ToString(inputString[index]), regexUpperCases))
                {
                    if (Regex.IsMatch(Convert.ToString(inputString[index - 1]), regexUpperCases))
                    {
                        return false;
                    }
                    // An uppercase letter that is not last must be followed by a lowercase, ASCII
                    // special or non-ASCII character. For example, "MyValue" passes at 'V' because
                    // 'a' follows.
                    if (inputString.Length - 1 > index)
                    {
                        if (Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexLowerCase) || Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexSpcAscii) || Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexSpcNonAscii))
                        {
                            isPascalCasingterm = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // A special character that is not last must be followed by an uppercase letter
                    // or another special character. So "My_Value" passes, while "My_value" fails
                    // at '_'. A special character at the very end is accepted, and lowercase
                    // letters, umlauts included, skip this test.
                    if (!Regex.IsMatch(Convert.ToString(inputString[index]), regexLowerCase) && (Regex.IsMatch(Convert.ToString(inputString[index]), regexSpcAscii) || Regex.IsMatch(Convert.ToString(inputString[index]), regexSpcNonAscii)))
                    {
                        if (inputString.Length - 1 > index)
                        {
                            if (Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexUpperCases) || Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexSpcAscii) || Regex.IsMatch(Convert.ToString(inputString[index + 1]), regexSpcNonAscii))
                            {
                                isPascalCasingterm = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            isPascalCasingterm = true;
                        }
                    }
                    else
                    {
                        isPascalCasingterm = true;
                    }
                }
            }
        }
        else
        {
            return false;
        }
        return isPascalCasingterm;
    }
    #endregion
}
