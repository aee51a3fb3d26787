/*
 * Holds what SymbolicParser.Parse produced for one input: the raw text, whether it parsed validly,
 * and the dot-separated parts, which ToString joins back with dots.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class SymbolicInfo
    {
        internal string Text { get; private set; }
        internal bool IsValid { get; private set; }
        internal PartList Parts { get; private set; }
        /// <summary>
        /// Zero when Parts is null, otherwise the part count; for a. it is 2, and the last part is
        /// empty.
        /// </summary>
        internal int Level { get { return Parts == null ? 0 : Parts.Count; } }

        internal SymbolicInfo(string input, bool isValid, PartList parts)
        {
            Text = input;
            IsValid = isValid;
            Parts = parts;
        }

        public override string ToString()
        {
            return Parts == null ? String.Empty : String.Join(".", Parts.Select(part => part.ToString()).ToArray());
        }
    }
}
