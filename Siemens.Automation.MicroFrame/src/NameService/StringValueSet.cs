/*
 * Keeps the string values of one attribute within a scope as case-insensitive reference counts and
 * builds unique names from them. A value is free when its count is zero. MakeUniqueValue removes
 * the object's current value first so it never blocks itself, then either claims the result or
 * restores the old count. Names that are taken or too long are rebuilt as a root plus a growing
 * number, cut to fit the attribute's NameServiceLength.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame.NameService
{
    /// <summary>
    /// A value set for string values.
    /// </summary>
    internal sealed class StringValueSet : ValueSet
    {
        #region Fields

        /// <summary>
        /// Maps each value to how many objects in the scope hold it; keys compare ordinally
        /// ignoring case, so "Motor" and "MOTOR" clash.
        /// </summary>
        private readonly Dictionary<string, int> m_Strings;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="StringValueSet"/>.
        /// </summary>
        public StringValueSet(AttributeInfo attribute)
            : base(attribute)
        {
            m_Strings = new Dictionary<string, int>(10, StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified attribute value to the value set.
        /// </summary>
        public override void AddValue(object value)
        {
            AddValue(GetStringValue(value));
        }

        /// <summary>
        /// Removes the specified attribute value from the value set.
        /// </summary>
        public override void RemoveValue(object value)
        {
            RemoveValue(GetStringValue(value));
        }

        /// <summary>
        /// Tests if the suggested value would be unique if set.
        /// </summary>
        public override bool IsUniqueValue(object currentValue, object suggestedValue)
        {
            string current = GetStringValue(currentValue);
            string suggested = GetStringValue(suggestedValue);
            if (suggested == null || suggested.Equals(current, StringComparison.OrdinalIgnoreCase))
            {
                // When the suggestion is absent or equals the object's own value, it is unique
                // only if this object is its sole holder, a count of exactly 1; a null current
                // value is never unique.
                return current != null && Tools.GetValue(m_Strings, current) == 1;
            }
            // A different suggestion is unique only if no object holds it.
            return Tools.GetValue(m_Strings, suggested) == 0;
        }

        /// <summary>
        /// Makes the suggested value unique.
        /// </summary>
        public override object MakeUniqueValue(object currentValue, object suggestedValue, bool replace)
        {
            string current = GetStringValue(currentValue);
            string suggested = GetStringValue(suggestedValue);
            // Removing the current value first lets it be offered back: a current "Motor" held
            // only by this object is free for reuse.
            RemoveValue(current);
            // Fallback order: the suggestion, then the current value, then the name of the
            // attribute's object type.
            string uniqueString = GetUniqueString(suggested ?? current ?? Attribute.ObjectType.Name);
            // Replace claims the new string and leaves the old one removed; otherwise the old
            // count is restored, so the set ends as it began.
            if (replace) { m_Strings[uniqueString] = 1; }
            else { AddValue(current); }
            return uniqueString;
        }

        private string GetStringValue(object value)
        {
            if (value == null) { return null; }
            var stringValue = value as String;
            // Only null or a string is accepted; anything else raises the attribute's
            // type-mismatch exception.
            if (stringValue == null) { throw Attribute.ValueTypeMismatch(); }
            return stringValue;
        }

        private void AddValue(string value)
        {
            if (value != null)
            {
                Debug.Assert(value != "");
                int refCount = Tools.GetValue(m_Strings, value);
                m_Strings[value] = refCount + 1;
            }
        }

        private void RemoveValue(string value)
        {
            if (value != null)
            {
                Debug.Assert(value != "");
                int refCount = Tools.GetValue(m_Strings, value);
                // Removing at a count of 1 or less drops the key, so absent and zero-count values
                // look alike.
                if (refCount <= 1) { m_Strings.Remove(value); }
                else { m_Strings[value] = refCount - 1; }
            }
        }

        private string GetUniqueString(string suggestedValue)
        {
            // A suggestion is kept as is only if it is non-empty, no longer than
            // NameServiceLength, and held by no object.
            if (suggestedValue.Length > 0 && suggestedValue.Length <= Attribute.NameServiceLength &&
                Tools.GetValue(m_Strings, suggestedValue) == 0) { return suggestedValue; }
            string root = GetRoot(suggestedValue);
            for (int i = 1; i <= 999999999; i++)
            {
                string suffix = i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The root is shortened so root plus suffix fits, and the shortened root is kept
                // for later tries. Example with length 8 and separator '_': root "Motor_" gives
                // "Motor_1" to "Motor_99", then suffix "100" cuts the root to "Motor", giving
                // "Motor100".
                if (root.Length + suffix.Length > Attribute.NameServiceLength) { root = root.Substring(0, Attribute.NameServiceLength - suffix.Length); }
                string candidate = root + suffix;
                if (Tools.GetValue(m_Strings, candidate) == 0) { return candidate; }
            }
            throw new MicroFrameException("Could not generate unique string");
        }

        private string GetRoot(string value)
        {
            // Examples with separator '_': "Motor_" is kept, "Motor_12" becomes "Motor_", while
            // "Motor" and "Axis12" get the separator appended, giving "Motor_" and "Axis12_".
            if (value.Length > 0 && value[value.Length - 1] == Attribute.NameServiceSeparator) { return value; }
            int endOfRoot = value.Length;
            while (endOfRoot > 0 && IsDigit(value[endOfRoot - 1])) { endOfRoot--; }
            return (endOfRoot > 0 && value[endOfRoot - 1] == Attribute.NameServiceSeparator) ? value.Substring(0, endOfRoot) :
                value + Attribute.NameServiceSeparator;
        }

        /// <summary>
        /// Checks ASCII digits only, matching the invariant-culture suffixes the loop appends.
        /// </summary>
        private static bool IsDigit(char c) { return '0' <= c && c <= '9'; }

        #endregion
    }
}
