/*
 * Splits a symbolic access path such as a."b.c"[1,2].d into parts for completion. Parse cuts the
 * text at dots that lie outside double quotes and square brackets and passes each piece to
 * ParsePart. ParsePart reads a name, quoted or not, up to the first '[' outside quotes, and
 * GetRemainingString hands the rest to ScanArrayAccess, which gathers the index texts. Any invalid
 * piece makes the whole result invalid, yet parsing goes on past errors, so every piece still
 * yields a part.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class SymbolicParser
    {

        /// <summary>
        /// Example: a."b.c"[1,2].d gives three parts: a, then the quoted name b.c with indexes 1
        /// and 2, then d. Empty text gives one empty part and stays valid.
        /// </summary>
        internal static SymbolicInfo Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            var isValid = true;
            var list = new List<Part>();
            var inString = false;
            var openBrackets = 0;
            var selStart = 0;

            int index;
            
            for (index = 0; index < text.Length; index++)
            {
                switch (text[index])
                {
                    // Quotes toggle string mode, so dots and brackets inside quotes neither split
                    // the text nor count toward the bracket depth.
                    case '"':
                        inString = !inString;
                        break;
                    case '[':
                        if (!inString)
                            openBrackets += 1;
                        break;
                    case ']':
                        if (!inString)
                            openBrackets -= 1;
                        break;
                    // A dot splits only at bracket depth zero, so a.b[c.d].e gives three parts.
                    case '.':
                        if (!inString && openBrackets == 0)
                        {
                            if (false == ParsePart(text.Substring(selStart, index - selStart), list))
                                isValid = false;

                            selStart = index + 1;
                        }
                        break;
                }

                // A surplus ']' marks the input invalid but scanning goes on. An unclosed '[' does
                // not, so a[1.b stays one valid part.
                if (openBrackets < 0)
                    isValid = false;
            }

            // The text after the last dot is always parsed, even when it is empty, so a trailing
            // dot as in a. adds an empty final part.
            if (selStart <= text.Length)
                if (!ParsePart(text.Substring(selStart, index - selStart), list))
                    isValid = false;

            return new SymbolicInfo(text, isValid, new PartList(list));
        }

        /// <summary>
        /// Reads one dot-free piece: an optional leading quote, then the name up to the closing
        /// quote or the first unquoted '[', then any bracket suffix. The part is added to list even
        /// when the piece is invalid.
        /// </summary>
        private static bool ParsePart(string input, List<Part> list)
        {
            var partText = String.Empty;
            var quoted = false;
            var complete = false;
            var foundArrayAccess = false;
            var isValid = true;

            var index = 0;

            if (index < input.Length && input[index] == '"')
            {
                quoted = true;
                index += 1;
            }

            int i;
            for (i = index; i < input.Length; i++)
            {
                // After a closing quote only '[' may follow. A quote inside an unquoted name, a
                // second closing quote or any other trailing character makes the piece invalid and
                // stops the loop. Inside an open quote, '[' is part of the name.
                switch (input[i])
                {
                    case '"':
                        if (complete)
                        {
                            isValid = false; // already has end quote
                        }
                        else if (quoted)
                        {
                            partText = input.Substring(index, i - index);
                            complete = true;
                        }
                        else // can't be part of a quoted word
                        {
                            isValid = false;
                        }
                        break;
                    case '[':
                        if (complete)
                        {
                            foundArrayAccess = true;
                        }
                        else if (!quoted)
                        {
                            partText = input.Substring(index, i - index);
                            complete = true;
                            foundArrayAccess = true;
                        }
                        break;
                    default:
                        if (complete)
                            isValid = false;
                        break;
                }

                if (!isValid || foundArrayAccess) break;
            }

            // Without a closing quote or a '[', the name runs up to where the loop stopped,
            // leaving out any opening quote: "ab gives ab, marked quoted.
            if(!complete)
                partText = input.Substring(index, i - index);

            index = i;
            ArrayAccess arrayAccess;
            isValid = GetRemainingString(input, isValid, foundArrayAccess, index, out arrayAccess);

            var part = new Part(partText, quoted, arrayAccess);
            list.Add(part);

            return isValid;
        }

        /// <summary>
        /// Scans the suffix from selStart only when the piece is valid so far and a '[' was found.
        /// Otherwise arrayAccess stays null and the flag passes through unchanged.
        /// </summary>
        private static bool GetRemainingString(string input, bool isValid, bool foundArrayAccess, int selStart, out ArrayAccess arrayAccess)
        {
            arrayAccess = null;

            if (isValid && foundArrayAccess)
            {
                var remaining = selStart < input.Length ? input.Substring(selStart, input.Length - selStart) : String.Empty;
                isValid = ScanArrayAccess(remaining, out arrayAccess);
            }
            return isValid;
        }

        /// <summary>
        /// Collects the index texts of one or more bracket groups, trimming each entry: [1][2] and
        /// [1,2] both give 1 and 2. Commas split only at depth one, so [a[1]] gives the single
        /// entry a[1].
        /// </summary>
        private static bool ScanArrayAccess(string input, out ArrayAccess result)
        {
            var list = new List<string>(8);
            var isValid = true;
            var inString = false;
            var openBrackets = 0;
            var selStart = 0;

            int index;

            for (index = 0; index < input.Length; index++)
            {
                switch (input[index])
                {
                    case '"':
                        inString = !inString;
                        break;
                    case '[':
                        if (!inString)
                        {
                            if (openBrackets == 0)
                                selStart = index + 1;
                            openBrackets += 1;
                        }
                        break;
                    case ']':
                        if (!inString)
                        {
                            openBrackets -= 1;
                            if (openBrackets == 0)
                            {
                                var arrayAccessText = input.Substring(selStart, index - selStart);
                                list.Add(arrayAccessText.Trim());
                                selStart = index + 1;
                            }
                            else if (openBrackets < 0)
                                isValid = false;
                        }
                        break;
                    case ',':
                        if (!inString && openBrackets == 1)
                        { 
                            var arrayAccessText = input.Substring(selStart, index - selStart);
                            list.Add(arrayAccessText.Trim());
                            selStart = index + 1;
                        }
                        break;
                    default:
                        // Any other character outside brackets, as in [1]x, makes the suffix
                        // invalid and ends the scan.
                        if (openBrackets == 0)
                            isValid = false;
                        break;
                }

                if (!isValid)
                    break;
            }

            // An unclosed group still yields its text up to where the scan stopped: [1, 2 gives 1
            // and 2.
            GetLastAccessPart(input, openBrackets, selStart, index, list);

            result = new ArrayAccess(list);
            return isValid;
        }

        private static void GetLastAccessPart(string input, int openBrackets, int selStart, int selEnd, ICollection<string> arrayAccess)
        {
            if (openBrackets > 0)
            {
                var text = input.Substring(selStart, selEnd - selStart);
                arrayAccess.Add(text.Trim());
            }
        }
    }
}
