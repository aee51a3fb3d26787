namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

    /// <summary>
    /// Represents the converter for the <see cref="PublishedStatusPropertyAdapter"/> as <see cref="TypeConverter" />.
    /// </summary>
    [Serializable]
    internal class PublishedStatusConverterRadioButton : PublishedStatusConverterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedStatusConverterRadioButton" /> class.
        /// </summary>
        /// <param name="isOutput">if set to <c>true</c> [is output].</param>
        public PublishedStatusConverterRadioButton(bool isOutput, ITextProvider textProvider)
            : base(isOutput, textProvider)
        {
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get more information about the environment this converter is being called from. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="culture">A culture info.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null counts as code "0", which means NotPublished.
            string stringValue = "0";
            if (value != null)
            {
                stringValue = value.ToString();
            }

            // Each status accepts either its code or its display text: "0" NotPublished, "1" Bico,
            // "2" Published.
            if (stringValue.Equals("0") || stringValue == m_NotPublishedString.ToString())
            {
                return PublishedStatus.NotPublished;
            }
            else if (stringValue.Equals("1") || stringValue == m_PublishedAsBicoString.ToString())
            {
                return PublishedStatus.PublishedAsBico;
            }
            else if (stringValue.Equals("2") || stringValue == m_PublishedString.ToString())
            {
                return PublishedStatus.Published;
            }

            // Strings matching neither a code nor a display text go to EnumConverter, which parses
            // member names.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the specified value to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get more information about the environment this converter is being called from.
        /// This may be null, so you should always check. Also, properties on the context object may also return null.
        /// </param>
        /// <param name="culture">A culture info.</param>
        /// <param name="value">The value to convert to the specified type.</param>
        /// <param name="destinationType">The type to convert to.</param>
        /// <returns>The converted value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:AvoidTypeNamesInParameters", MessageId = "2#", Justification = "Type names are consistent with grammer.")]
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null converts to null for every destination type.
            if (value == null)
            {
                return null;
            }

            if (destinationType == typeof(string))
            {
                string firstCharacter = null;
                // The exact type check matches a boxed PublishedStatus; an undefined enum value
                // leaves firstCharacter null, and null is returned.
                if (value.GetType() == typeof(PublishedStatus))
                {
                    PublishedStatus status = (PublishedStatus)value;
                    switch (status)
                    {
                        case PublishedStatus.NotPublished:
                            firstCharacter = "0";
                            break;
                        case PublishedStatus.PublishedAsBico:
                            firstCharacter = "1";
                            break;
                        case PublishedStatus.Published:
                            firstCharacter = "2";
                            break;
                    }
                }
                else
                {
                    // A display text is mapped to its code, and any other string passes through
                    // unchanged; "2" stays "2" and "abc" stays "abc".
                    firstCharacter = value.ToString();
                    if (firstCharacter == m_NotPublishedString.ToString())
                    {
                        firstCharacter = "0";
                    }

                    if (firstCharacter == m_PublishedAsBicoString.ToString())
                    {
                        firstCharacter = "1";
                    }

                    if (firstCharacter == m_PublishedString.ToString())
                    {
                        firstCharacter = "2";
                    }
                }

                return firstCharacter;
            }
            else if (destinationType == typeof(MultiLanguageString))
            {
                // Only a PublishedStatus or a code string maps to a stored text; a display-text
                // string falls through to the new instance below.
                if (value.GetType() == typeof(PublishedStatus))
                {
                    switch ((PublishedStatus)value)
                    {
                        case PublishedStatus.NotPublished:
                            return m_NotPublishedString;
                        case PublishedStatus.PublishedAsBico:
                            return m_PublishedAsBicoString;
                        case PublishedStatus.Published:
                            return m_PublishedString;
                    }
                }
                else
                {
                    string stringizedValue = value.ToString();
                    if (stringizedValue == "0")
                    {
                        return m_NotPublishedString;
                    }

                    if (stringizedValue == "1")
                    {
                        return m_PublishedAsBicoString;
                    }

                    if (stringizedValue == "2")
                    {
                        return m_PublishedString;
                    }
                }

                // This is a new instance, not one of the stored texts, so IsValid depends on
                // MultiLanguageString equality to recognise it.
                return new MultiLanguageString(value.ToString());
            }
            else if (destinationType == typeof(PublishedStatus))
            {
                // The unboxing cast throws InvalidCastException unless value is a boxed
                // PublishedStatus or its underlying integral type; a code string such as "2" is
                // not converted here.
                return (PublishedStatus)value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
