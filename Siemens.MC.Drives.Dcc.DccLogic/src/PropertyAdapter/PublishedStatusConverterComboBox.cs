namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

    /// <summary>
    /// Represents the converter for the <see cref="PublishedStatusPropertyAdapter"/> as <see cref="TypeConverter" />.
    /// </summary>
    [Serializable]
    internal class PublishedStatusConverterComboBox : PublishedStatusConverterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedStatusConverterComboBox" /> class.
        /// </summary>
        /// <param name="isOutput">if set to <c>true</c> [is output].</param>
        public PublishedStatusConverterComboBox(bool isOutput, ITextProvider textProvider)
            : base(isOutput, textProvider)
        {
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
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null converts to null for every destination type.
            if (value == null)
            {
                return null;
            }

            // A standard value offered by GetStandardValues is shown through its own text.
            if (value is MultiLanguageString && destinationType == typeof(string))
            {
                return value.ToString();
            }

            // Only a boxed PublishedStatus gets through this cast; unlike the radio button
            // converter, codes such as "2" are not understood here.
            PublishedStatus? status = value as PublishedStatus?;

            if (status.HasValue)
            {
                // String destinations get the display text; MultiLanguageString destinations get
                // the stored instance itself, the same object that GetStandardValues offers.
                if (destinationType == typeof(string))
                {
                    switch (status.Value)
                    {
                        case PublishedStatus.NotPublished:
                            return m_NotPublishedString.ToString();
                        case PublishedStatus.PublishedAsBico:
                            return m_PublishedAsBicoString.ToString();
                        case PublishedStatus.Published:
                            return m_PublishedString.ToString();
                    }
                }
                else if (destinationType == typeof(MultiLanguageString))
                {
                    switch (status.Value)
                    {
                        case PublishedStatus.NotPublished:
                            return m_NotPublishedString;
                        case PublishedStatus.PublishedAsBico:
                            return m_PublishedAsBicoString;
                        case PublishedStatus.Published:
                            return m_PublishedString;
                    }
                }
            }

            // Undefined enum values, other non-enum input, and every other destination type,
            // PublishedStatus included, return null; the base ConvertTo is never consulted.
            return null;
        }

        /// <summary>
        /// Determines whether this instance [can convert from] the specified source type.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get more information about the environment this converter is being called from.
        /// This may be null, so you should always check. Also, properties on the context object may also return null.
        /// </param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns><c>true</c> if this instance [can convert from] the specified context; otherwise, <c>false</c>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Both source types are handled through ToString in ConvertFrom.
            if (sourceType == typeof(string) || sourceType == typeof(MultiLanguageString))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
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
            // Null throws here, whereas ConvertTo returns null for null.
            Argument.VerifyNotNull(value, "value");

            // Matching is an exact, case-sensitive comparison against the three display texts.
            var stringValue = value.ToString();

            if (stringValue == m_NotPublishedString.ToString())
            {
                return PublishedStatus.NotPublished;
            }
            else if (stringValue == m_PublishedAsBicoString.ToString())
            {
                return PublishedStatus.PublishedAsBico;
            }
            else if (stringValue == m_PublishedString.ToString())
            {
                return PublishedStatus.Published;
            }

            // Any other text goes to EnumConverter, which parses PublishedStatus member names.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
