namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    /// <summary>
    /// Predefined type which is used to convert/change references to control characters and keep in sync the control characters with the TestScript data model using the
    /// $ character as escape character.
    /// </summary>
    public class ControlCharacterConverter
    {
        /// <summary>
        /// This function will get the value for any control character reference string.
        /// </summary>
        /// <param name="value">The input control character reference string.</param>
        /// <returns>The control character value for the given test script control character reference format.</returns>
        /// <exception cref="System.NotSupportedException">If the test script control character reference format is not valid.</exception>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// string newLineCharacter = controlCharacterConverter.ConvertToEscapeCharacter("$L");
        /// </code>
        /// </example>
        public string ConvertToEscapeCharacter(string value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }

            // Upper-casing with the invariant culture and trimming lets "$l" and " $L " both match
            // "$L". Only the letter cases depend on this, since "$$" and "$'" have no case.
            value = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim();

            switch (value)
            {
                case "$L":
                    value = "\n";
                    break;
                case "$P":
                    value = "\f";
                    break;
                case "$R":
                    value = "\r";
                    break;
                case "$T":
                    value = "\t";
                    break;
                case "$$":
                    value = "$";
                    break;
                case "$'":
                    value = "\'";
                    break;
                default:
                    // Any other text throws, including a lone "$", an empty string or a reference
                    // followed by more characters.
                    throw new System.NotSupportedException("value");
            }

            return value;
        }

        /// <summary>
        /// This function will get the any test script control character reference for the given character.
        /// </summary>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// string value = controlCharacterConverter.ConvertToControlCharacter("\n");
        /// </code>
        /// </example>
        /// <param name="value">The input control character.</param>
        /// <returns>The test script control character reference for the given character.</returns>
        public string ConvertToControlCharacter(string value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }

            // This is the inverse of ConvertToEscapeCharacter. Matching is exact, so only a single
            // character on its own is converted.
            switch (value)
            {
                case "\n":
                    value = "$L";
                    break;
                case "\f":
                    value = "$P";
                    break;
                case "\r":
                    value = "$R";
                    break;
                case "\t":
                    value = "$T";
                    break;
                case "$":
                    value = "$$";
                    break;
                case "\'":
                    value = "$'";
                    break;
                default:
                    // A character with no reference form is returned unchanged, so this direction
                    // never throws for non-null input.
                    return value;
            }

            return value;
        }
    }
}
