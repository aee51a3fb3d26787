/*
 * Splits symbolic access text such as "Db".Arr[1,2].x into parts at dots that lie outside quotes
 * and brackets. Each part is parsed into an identifier, a quoted flag and an optional list of
 * index texts. Validity is only syntactic and keeps accumulating instead of stopping at the first
 * error, so every segment still yields a Part. Parse drives the split, ParsePart handles one
 * segment, the handler methods update its ref flags, and ScanArrayAccess splits bracket text into
 * indices.
 */
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    public class SymbolicParser
    {
        public static SymbolicInfo Parse(string text)
        {
            if (text == null) throw new System.ArgumentNullException("text");

            var isValid = true;

            var parts = new List<Part>();

            var insideQuotes = false;
            var openBrackets = 0;
            var selStart = 0;
            int selEnd;
            // Dots inside quotes or brackets do not split, so A[i.j].B becomes the two segments
            // A[i.j] and B.
            for (selEnd = selStart; selEnd < text.Length; ++selEnd)
            {
                switch (text[selEnd])
                {
                    case '"':
                        // Quotes toggle even inside brackets, and while they are open, brackets
                        // and dots are ignored.
                        insideQuotes = !insideQuotes;
                        break;
                    case '[':
                        if (!insideQuotes)
                            ++openBrackets;
                        break;
                    case ']':
                        if (!insideQuotes)
                            --openBrackets;
                        break;
                    case '.':
                    {
                        // Found start of new level. The '.' should not be part of
                        // the identifier. It only indicates the start of a new level. Thus the '.' isn't added to the identifier.

                        if (!insideQuotes && openBrackets == 0)
                        {
                            // only try to parse / evaluate level if data is complete
                            if (!ParsePart(text.Substring(selStart, selEnd - selStart), parts))
                                isValid = false;
                            // The next segment starts after the dot, so A..B produces an empty
                            // middle part.
                            selStart = selEnd + 1;
                        }
                        break;
                    }
                }

                // Once closing brackets outnumber opening ones the result stays invalid, although
                // scanning continues.
                if (openBrackets < 0)
                    isValid = false;
            }

            // The text after the last dot is always parsed, so "A." yields parts A and an empty
            // one, and empty input yields a single empty part.
            if (selStart <= text.Length && !ParsePart(text.Substring(selStart, selEnd - selStart), parts))
                isValid = false;

            return new SymbolicInfo(text, isValid, new PartList(parts));
        }

        /// <summary>
        /// A leading quote marks the part as quoted and is skipped. The loop then stops at the
        /// first error or at the '[' that starts the array access.
        /// </summary>
        private static bool ParsePart(string input, List<Part> list)
        {
            var identifier = string.Empty;
            var foundDoubleQuote = false;
            ArrayAccess arrayAccess = null;
            var foundIdentifier = false;
            var foundArrayAccess = false;
            var isValid = true;
            var start = 0;

            if (start < input.Length && input[start] == '"')
            {
                foundDoubleQuote = true;
                ++start;
            }

            int end;
            for (end = start; end < input.Length; ++end)
            {
                switch (input[end])
                {
                    case '"':
                        // In "Db" the closing quote yields the identifier Db. In an unquoted part,
                        // any quote makes the part invalid.
                        DoubleQuoteHandling(foundDoubleQuote, input, start, end, ref foundIdentifier, ref isValid, ref identifier);
                        break;
                    case '[':
                        // Unquoted Arr[3] yields identifier Arr. In a quoted part, a '[' before
                        // the closing quote stays part of the name.
                        LeftSquareBracketHandling(foundDoubleQuote, input, start, end, ref foundIdentifier, ref identifier, ref foundArrayAccess);
                        break;
                    default:
                        // Any character after a closed quote other than '[' is invalid, for
                        // example "A"x.
                        if (foundIdentifier)
                            isValid = false;
                        break;
                }

                if (!isValid || foundArrayAccess)
                    break;
            }

            // No DQ / No ArrayAccess found
            if (!foundIdentifier)
                identifier = input.Substring(start, end - start);

            // The break skips the increment, so end still points at '[' and the substring handed
            // to ScanArrayAccess opens with its bracket.
            start = end;
            if (isValid && foundArrayAccess)
                isValid = ScanArrayAccess(start < input.Length ? input.Substring(start, input.Length - start) : string.Empty, out arrayAccess);

            // The part is added even when invalid, keeping part positions aligned with the
            // dot-separated segments.
            var part = new Part(identifier, foundDoubleQuote, arrayAccess);
            list.Add(part);
            return isValid;
        }

        private static void DoubleQuoteHandling(bool insideQuotes, string input, int selStart, int selEnd,
            ref bool foundIdentifier, ref bool isValid, ref string identifier)
        {
            // Invalid if identifier was already detected
            if (foundIdentifier)
            {
                // A second quote after the identifier was already closed, as in "A""B",
                // invalidates the part.
                isValid = false;
                return;
            }

            if (insideQuotes)
            {
                // Found valid formatted identifier
                identifier = input.Substring(selStart, selEnd - selStart);
                foundIdentifier = true;
                return;
            }

            // Invalid because: quote without identifier found
            isValid = false;
        }

        /// <summary>
        /// Brackets before the closing quote of a quoted part are ignored as literal name
        /// characters.
        /// </summary>
        private static void LeftSquareBracketHandling(bool insideQuotes, string input, int selStart, int selEnd, ref bool foundIdentifier, ref string identifier, ref bool foundArrayAccess)
        {
            if (foundIdentifier)
            {
                foundArrayAccess = true;
                return;
            }

            if (!insideQuotes)
            {
                identifier = input.Substring(selStart, selEnd - selStart);
                foundIdentifier = true;
                foundArrayAccess = true;
            }
        }

        /// <summary>
        /// Expects input starting at '[' and collects trimmed indices separated by top-level commas
        /// across all bracket groups: [1, b[2]][3] gives 1, b[2] and 3. Any character outside
        /// brackets, as in [1]x, stops the scan as invalid.
        /// </summary>
        private static bool ScanArrayAccess(string input, out ArrayAccess result)
        {
            var parts = new List<string>(8);
            var validInput = true;

            var insideQuotes = false;
            var openBrackets = 0;
            int selStart = 0;
            int selEnd;
            for (selEnd = selStart; selEnd < input.Length; ++selEnd)
            {
                switch (input[selEnd])
                {
                    case '"':
                        insideQuotes = !insideQuotes;
                        break;
                    case '[':
                        if (!insideQuotes)
                        {
                            // Only the outermost '[' resets the index start, so nested brackets
                            // stay inside the index text.
                            if (openBrackets == 0)
                                selStart = selEnd + 1;
                            ++openBrackets;
                        }
                        break;
                    case ']':
                        RightSquareBracketHandling(insideQuotes, input, ref selStart, selEnd, ref openBrackets, parts, ref validInput);
                        break;
                    case ',':
                        // Commas split only at depth one, keeping b[1,2] whole inside an outer
                        // index.
                        if (!insideQuotes && openBrackets == 1)
                        {
                            var identifier = input.Substring(selStart, selEnd - selStart);
                            parts.Add(identifier.Trim());
                            selStart = selEnd + 1;
                        }
                        break;
                    default:
                        if (openBrackets == 0)
                            validInput = false;
                        break;
                }

                if (!validInput)
                    break;
            }

            // An unclosed group still contributes its remaining text, so [1,2 yields 1 and 2 and
            // stays valid.
            if (openBrackets > 0)
            {
                var identifier = input.Substring(selStart, selEnd - selStart);
                parts.Add(identifier.Trim());
            }

            result = new ArrayAccess(parts);
            return validInput;
        }

        private static void RightSquareBracketHandling(bool insideQuotes, string input, ref int selStart, int selEnd, ref int openBrackets, List<string> arrayAccess, ref bool isValid)
        {
            if (insideQuotes)
                return;

            --openBrackets;
            if (openBrackets == 0)
            {
                // Closing the outer bracket emits the last index; [] therefore adds one empty
                // index.
                var identifier = input.Substring(selStart, selEnd - selStart);
                arrayAccess.Add(identifier.Trim());
                selStart = selEnd + 1;
                return;
            }

            // A surplus ']' drops the depth below zero and invalidates the whole scan.
            if (openBrackets < 0) isValid = false;
        }
    }
}
