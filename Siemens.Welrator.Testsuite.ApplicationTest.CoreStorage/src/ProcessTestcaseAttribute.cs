using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage
{
	/// <summary>
	/// Meta and application internal XML keep entries as "Attribute" elements directly under the
	/// root. Each entry is named by its "key" attribute and holds its data in a "value" attribute,
	/// e.g. &lt;Attribute key="FoldingInformation" value="..."/&gt;.
	/// </summary>
	public static class ProcessTestcaseAttribute
	{
#region "Constants"

        private const string Attribute = "Attribute";
	    private const string Key = "key";
        private const string Value = "value";
	    #endregion

	    /// <summary>
		/// Gets the folding info xml from application internal xml
		/// </summary>
		/// <param name="applicationInternalInfo">The application internal xml</param>
		/// <returns>the folding info xml</returns>
		internal static string GetFoldingInfo(string applicationInternalInfo)
		{
			if (applicationInternalInfo == null)
			{
				throw new ArgumentNullException("applicationInternalInfo");
			}

			// XElement.Parse throws XmlException for malformed or empty text.
			XElement applicationInternalInfoXml = XElement.Parse(applicationInternalInfo);
			XElement foldingInfo = GetChildXElement(applicationInternalInfoXml, "FoldingInformation");


			if (foldingInfo == null)
			{
				throw new InvalidOperationException("Invalid meta info schema");
			}
			// The entry must carry a value attribute.
			return foldingInfo.Attribute(Value).Value;
		}

        /// <summary>
		/// Updates the folding info xml to application internal xml
		/// </summary>
		/// <param name="applicationInternalInfo">The application internal xml</param>
		/// <param name="foldingInformation">The folding info xml</param>
		/// <returns>the updated application internal xml</returns>
        internal static string SetFoldingInfo(string applicationInternalInfo, string foldingInformation)
		{
            if (applicationInternalInfo == null)
            {
                throw new ArgumentNullException("applicationInternalInfo");
            }
            if (foldingInformation == null)
            {
                throw new ArgumentNullException("foldingInformation");
            }

			XElement applicationInternalInfoXml = XElement.Parse(applicationInternalInfo);
			XElement foldingInformationXml = GetChildXElement(applicationInternalInfoXml, "FoldingInformation");

            if (foldingInformationXml == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }
		    // Only the first entry with this key changes. ToString re-serializes with indentation
		    // and without an XML declaration, so the output text may differ from the input beyond
		    // this value.
		    foldingInformationXml.Attribute(Value).Value = foldingInformation;
		    return applicationInternalInfoXml.ToString();
		}

        /// <summary>
        /// Overwrite one of the given property in meta info schema
        /// </summary>
        /// <param name="metaAttributeInformation">The meta xml string</param>
        /// <param name="propertyToUpdate">The property to update</param>
        /// <param name="propertyValue">The value of property to update</param>
        /// <returns>The updated meta xml</returns>
        internal static string SetMetaInformation(string metaAttributeInformation, string propertyToUpdate, string propertyValue)
        {
            // Empty text is rejected the same way as null.
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException("metaAttributeInformation");
            }

			XElement metaInfo = XElement.Parse(metaAttributeInformation);
            XElement xElement = GetChildXElement(metaInfo, propertyToUpdate);
            if (xElement == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }
            // XAttribute.Value rejects null, so propertyValue must not be null.
            xElement.Attribute(Value).Value = propertyValue;
            return metaInfo.ToString();
        }

        /// <summary>
        /// Overwrite the properties in the meta info schema
        /// </summary>
        /// <param name="metaAttributeInformation">The meta xml string</param>
        /// <param name="propertyCollection">The properties to update</param>
        /// <returns>The updated meta xml</returns>
        internal static string SetMetaInformation(string metaAttributeInformation, Dictionary<string, string> propertyCollection)
        {
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException("metaAttributeInformation");
            }
            if (propertyCollection == null)
            {
                throw new ArgumentNullException("propertyCollection");
            }
            // Each pair reparses and reserializes the whole string. An unknown key throws and
            // discards the pairs applied so far. An empty dictionary returns the input unchanged.
            foreach (var keyValuePair in propertyCollection)
            {
                metaAttributeInformation = SetMetaInformation(metaAttributeInformation, keyValuePair.Key, keyValuePair.Value);
            }
            return metaAttributeInformation;
        }

        /// <summary>
        /// This function gets all the properties of given meta info schema
        /// </summary>
        /// <param name="metaAttributeInformation">The meta xml schema</param>
        /// <returns>Dictionary of properties and their value in schema</returns>
        internal static Dictionary<string, string> GetMetaInformation(string metaAttributeInformation)
        {
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException("metaAttributeInformation");
            }
            // Descendants walks every nested level and every element name, not only "Attribute"
            // entries, so each of them must have key and value attributes. A repeated key throws
            // ArgumentException from ToDictionary.
            return XElement.Parse(metaAttributeInformation).
                Descendants().
                ToDictionary(childElement => childElement.Attribute(Key).Value,
                             childElement => childElement.Attribute(Value).Value);
        }

        /// <summary>
        /// This function fetches the given property value from the meta schema
        /// </summary>
        /// <param name="metaInfo">The meta xml schema</param>
        /// <param name="metaPropertyName">The property name whose value has to be provided</param>
        /// <returns>The value of the property</returns>
        internal static string GetMetaInformation(string metaInfo, string metaPropertyName)
        {
            if (metaInfo == null)
            {
                throw new ArgumentNullException("metaInfo");
            }
            if (metaPropertyName == null)
            {
                throw new ArgumentNullException("metaPropertyName");
            }
            var xElement = GetChildXElement(XElement.Parse(metaInfo), metaPropertyName);
            if (xElement == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }
            return xElement.Attribute(Value).Value;
        }
        /// <summary>
        /// Looks only at direct children of the root. The string cast gives null for an entry
        /// without a key, so such entries match only a null name. When keys repeat, the first entry
        /// wins.
        /// </summary>
        private static XElement GetChildXElement(XElement parentXElement, string attributeName)
        {
            return parentXElement.Elements(Attribute).FirstOrDefault(childElement => (string)childElement.Attribute(Key) == attributeName);
        }
	}
}
