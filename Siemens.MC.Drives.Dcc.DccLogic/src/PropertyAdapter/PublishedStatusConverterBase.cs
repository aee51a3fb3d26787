namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

    /// <summary>
    /// Represents the published status converter as base class.
    /// </summary>
    /// <remarks>
    /// Remarks: Don make this class serializable because the containing elements have no ctor with no parameters.
    /// </remarks>
    internal class PublishedStatusConverterBase : EnumConverter
    {
        /// <summary>
        /// The publish status list
        /// </summary>
        protected List<MultiLanguageString> m_PublishedStatuses;

        /// <summary>
        /// The _not published string field
        /// </summary>
        protected MultiLanguageString m_NotPublishedString;

        /// <summary>
        /// The published as bico string field
        /// </summary>
        protected MultiLanguageString m_PublishedAsBicoString;

        /// <summary>
        /// The published string field
        /// </summary>
        protected MultiLanguageString m_PublishedString;

        /// <summary>
        /// The is output
        /// </summary>
        private readonly bool m_IsOutput;

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishedStatusConverterBase"/> class.
        /// </summary>
        /// <param name="isOutput">if set to <c>true</c> [is output].</param>
        public PublishedStatusConverterBase(bool isOutput, ITextProvider textProvider)
            : base(typeof(PublishedStatus))
        {
            m_IsOutput = isOutput;
            // textProvider must not be null; the three texts are resource keys resolved against
            // its GenSpecificResourcesType.
            Type pinRegionResources = textProvider.GenSpecificResourcesType;

            m_NotPublishedString = new MultiLanguageString("RadioButtonText_NotPublished", pinRegionResources);
            m_PublishedAsBicoString = new MultiLanguageString("RadioButtonText_Bico", pinRegionResources);
            // Only the Published text depends on the pin direction; the NotPublished and Bico
            // texts are the same for inputs and outputs.
            if (m_IsOutput)
            {
                m_PublishedString = new MultiLanguageString("RadioButtonText_PublishedAsOutput", pinRegionResources);
            }
            else
            {
                m_PublishedString = new MultiLanguageString("RadioButtonText_PublishedAsInput", pinRegionResources);
            }

            // Standard values are offered in list order NotPublished, Published, Bico. The radio
            // button codes are 1 for Bico and 2 for Published, so a list position is not a code.
            m_PublishedStatuses = new List<MultiLanguageString>();
            m_PublishedStatuses.Add(m_NotPublishedString);
            m_PublishedStatuses.Add(m_PublishedString);
            m_PublishedStatuses.Add(m_PublishedAsBicoString);
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this validator is designed for.
        /// </summary>
        /// <param name="context">
        /// A formatter context. This object can be used to get more information
        /// about the environment this converter is being called from.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.TypeConverter.StandardValuesCollection" /> that holds a standard set of valid
        /// values, or null if the data type does not support a standard set of values.
        /// </returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The standard values are MultiLanguageString instances, not PublishedStatus values;
            // each call wraps the same list.
            return new TypeConverter.StandardValuesCollection(m_PublishedStatuses);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get more information about the environment this converter is being called from.
        /// This may be null, so you should always check. Also, properties on the context object may also return null.
        /// </param>
        /// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type you want to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion to these two types is reported as supported; the derived ConvertTo
            // overrides carry out the actual conversion.
            if (destinationType == typeof(PublishedStatus) || destinationType == typeof(MultiLanguageString))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }

        /// <summary>
        /// Determines whether value is a valid value for the specified context.
        /// </summary>
        /// <param name="context">A formatter context. This object can be used to get more information about the environment this converter is being called from. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
        /// <param name="value">The field must be a value that is valid for the data type associated with this validator.</param>
        /// <returns>
        /// true if <paramref name="value" /> is valid; otherwise, false .
        /// </returns>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            MultiLanguageString multiLanguageValue = value as MultiLanguageString;
            // Matching uses List.Contains, that is the equality of MultiLanguageString. Values of
            // any other type give a null cast and fall through to the EnumConverter check.
            if (value != null && m_PublishedStatuses.Contains(multiLanguageValue))
            {
                return true;
            }

            return base.IsValid(context, value);
        }
    }
}
