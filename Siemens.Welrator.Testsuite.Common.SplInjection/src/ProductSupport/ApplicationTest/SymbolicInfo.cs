using System.Linq;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    /// <summary>
    /// Result of SymbolicParser.Parse: the raw text, the parsed parts and whether the syntax was
    /// valid.
    /// </summary>
    public class SymbolicInfo
    {
        /// <summary>
        /// Gets the complete text of the current input.
        /// </summary>
        internal string Text { get; }

        /// <summary>
        /// Indicates whether the instance is valid according to a set of parsing rules
        /// or not. The property cannot determine whether the input is semantically
        /// correct because to do that information about the target browsable would be necessary.
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Gets a list of all parts of the input.
        /// </summary>
        public PartList Parts { get; }

        /// <summary>
        /// Gets the current level (number of parts).
        /// </summary>
        public int Level
        {
            // 0 when Parts is null.
            get { return Parts?.Count ?? 0; }
        }

        public SymbolicInfo(string input, bool isValid, PartList parts)
        {
            Text = input;
            IsValid = isValid;
            Parts = parts;
        }

        public override string ToString()
        {
            // Rebuilt from the parts joined with '.', so it can differ from Text, for example in
            // quotes or spacing. Empty when Parts is null.
            return Parts != null ? string.Join(".", Parts.Select(part => part.ToString()).ToArray()) : string.Empty;
        }
    }
}
