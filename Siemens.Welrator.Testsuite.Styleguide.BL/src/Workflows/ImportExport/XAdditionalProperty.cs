using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// AdditionalProperty children of Rule which holds all the attributes present in xml.
    /// </summary>
    internal partial class XAdditionalProperty
    {
        /// <summary>
        /// Keyed by attribute name. The first value stored for a name is kept.
        /// </summary>
        internal IDictionary<string, string> AdditionalPropertyAttributes { get; private set; }

        /// <summary>
        /// List of attributes which are missing from xml.
        /// </summary>
        internal IList<string> MissingAttributes { get; private set; }

        /// <summary>
        /// List of attributes which are having invalid value
        /// </summary>
        internal IList<string> InvalidValueAttributes { get; private set; }

        /// <summary>
        /// Check rule attribute for Schema Validation.
        /// </summary>
        internal bool IsSchemaValid
        {
            get
            {
                // Only the presence of the "AdditionalProperty" key matters here. Its value is
                // checked separately.
                return AdditionalPropertyAttributes.ContainsKey("AdditionalProperty");
            }
        }

        /// <summary>
        /// Check attribute Value for Schema Validation.
        /// </summary>
        internal bool IsSchemaHasValidValue
        {
            get
            {
                // The && short-circuits, so the value check runs only when the key is present.
                return IsSchemaValid && IsAttributeValueValid("AdditionalProperty");
            }
        }

        /// <summary>
        /// Check any attribute is having invalid value
        /// </summary>
        internal bool HasInvalidValueAttributes => InvalidValueAttributes.Count > 0;

        internal XLineInfo LineInformation { get; }

        /// <summary>
        /// Constructor of XAdditionalProperty
        /// </summary>
        /// <param name="lineInformation">XLineInfo</param>
        internal XAdditionalProperty(XLineInfo lineInformation)
        {
            if (lineInformation == null)
            {
                throw new ArgumentNullException(nameof(lineInformation));
            }

            LineInformation = lineInformation;
            AdditionalPropertyAttributes = new Dictionary<string, string>();
            MissingAttributes = new List<string>();
            InvalidValueAttributes = new List<string>();
        }

        /// <summary>
        /// To set property name and value in Attributes
        /// Considering single level hierarchy , ignoring internal properties
        /// </summary>
        /// <param name="propertyName">property name</param>
        /// <param name="propertyValue">property value</param>
        /// <returns>True, if property added to internal dictionary;otherwise false</returns>
        internal bool SetAdditionalPropertyAttribute(string propertyName, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // A null value is stored as an empty string, so a stored value is never null.
            propertyValue = propertyValue ?? string.Empty;

            // For a duplicate name, the earlier value stays and the call still returns true. Only
            // a null or empty name returns false.
            if (!AdditionalPropertyAttributes.ContainsKey(propertyName))
            {
                AdditionalPropertyAttributes.Add(propertyName, propertyValue);
            }
            return true;
        }

        internal void SetMissingAttributes(List<string> missingAttributes) => MissingAttributes = missingAttributes;

        internal void SetInvalidValueAttributes(List<string> invalidValueAttributes)
        {
            if (invalidValueAttributes == null)
            {
                throw new ArgumentNullException(nameof(invalidValueAttributes));
            }

            // The caller's list instance is kept as is, so later changes the caller makes to it
            // show up here.
            InvalidValueAttributes = invalidValueAttributes;
        }
    }
}
