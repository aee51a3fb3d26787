using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Utility
{
    /// <summary>
    /// Defines the <see cref="ProcessTestcaseAttribute" />
    /// </summary>
    internal class ProcessTestcaseAttribute
    {
        #region Constants

        /// <summary>
        /// Defines the Attribute
        /// </summary>
        private const string Attribute = "Attribute";

        /// <summary>
        /// Defines the Key
        /// </summary>
        private const string Key = "key";

        /// <summary>
        /// Defines the Value
        /// </summary>
        private const string Value = "value";

        #endregion

        #region Internal Methods

        /// <summary>
        /// The GetFoldingInfo
        /// </summary>
        /// <param name="applicationInternalInfo">The application internal info<see cref="string" /></param>
        /// <returns>The FoldingInfo<see cref="string" /></returns>
        internal string GetFoldingInfo(string applicationInternalInfo)
        {
            // if the input parameter is null throw an exception
            if (applicationInternalInfo == null)
            {
                // Expected shape for every method here: a root element whose direct children are
                // <Attribute key="..." value="..."/>. XElement.Parse throws XmlException on
                // malformed text.
                throw new ArgumentNullException(nameof(applicationInternalInfo));
            }

            // get from the application internal information and parse it to xml
            var xmlDoc = XElement.Parse(applicationInternalInfo);

            // extract the foldingInformation attribute from the xml
            var foldingInformation = GetChildXElement(xmlDoc, "FoldingInformation");
            // Only direct Attribute children of the root are searched, and a missing entry is
            // reported as a schema error.
            if (foldingInformation == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }

            // The matched element must carry a value attribute.
            return foldingInformation.Attribute(Value).Value;
        }

        /// <summary>
        /// The SetFoldingInfo
        /// </summary>
        /// <param name="applicationInternalInfo">The application internal info<see cref="string" /></param>
        /// <param name="foldingInformation">The folding information<see cref="string" /></param>
        /// <returns>The update ApplicationInternalInformation<see cref="string" /></returns>
        internal string SetFoldingInfo(string applicationInternalInfo, string foldingInformation)
        {
            // if the input parameters are null throw an exception
            if (applicationInternalInfo == null)
            {
                throw new ArgumentNullException(nameof(applicationInternalInfo));
            }

            if (foldingInformation == null)
            {
                throw new ArgumentNullException(nameof(foldingInformation));
            }

            // get from the application internal information and parse it to xml
            var xmlDoc = XElement.Parse(applicationInternalInfo);

            // extract the foldingInformation attribute from the xml
            var foldingInformationElement = GetChildXElement(xmlDoc, "FoldingInformation");
            if (foldingInformationElement == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }

            // set the updatedFolding information and convert back to the string
            foldingInformationElement.Attribute(Value).Value = foldingInformation;
            // ToString re-indents the XML, so the returned text can differ in whitespace from the
            // input even when the value is unchanged.
            return xmlDoc.ToString();
        }

        /// <summary>
        /// The SetMetaInformation
        /// </summary>
        /// <param name="metaAttributeInformation">The MetaAttributeInformation<see cref="string" /></param>
        /// <param name="propertyToUpdate">The PropertyToUpdate<see cref="string" /></param>
        /// <param name="propertyValue">The property Value<see cref="string" /></param>
        /// <returns>The new Meta information <see cref="string" /></returns>
        internal string SetMetaInformation(string metaAttributeInformation, string propertyToUpdate, string propertyValue)
        {
            // if the input parameters are null throw an exception
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                // An empty string is rejected too, though it is reported as ArgumentNullException.
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            // get from the meta information and parse it to xml
            var xmlDoc = XElement.Parse(metaAttributeInformation);

            // extract the property attribute from the xml
            var propertyElement = GetChildXElement(xmlDoc, propertyToUpdate);
            // Only keys already present can be updated; this never adds a new Attribute element.
            if (propertyElement == null)
            {
                throw new InvalidOperationException("Invalid meta info schema");
            }

            // set the updated information and convert back to the string
            propertyElement.Attribute(Value).Value = propertyValue;
            // The output is re-indented, as in SetFoldingInfo.
            return xmlDoc.ToString();
        }

        /// <summary>
        /// The SetMetaInformation
        /// </summary>
        /// <param name="metaAttributeInformation">The MetaAttributeInformation<see cref="string" /></param>
        /// <param name="propertyCollection">The PropertyToUpdate<see cref="string" /></param>
        /// <returns>The updated property collection <see cref="string" /></returns>
        internal string SetMetaInformation(string metaAttributeInformation, Dictionary<string, string> propertyCollection)
        {
            // if the input parameters are null throw an exception
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            if (propertyCollection == null)
            {
                throw new ArgumentNullException(nameof(propertyCollection));
            }

            // Each entry reparses and reserializes the whole document. The first missing key
            // throws and discards the earlier updates. An empty dictionary returns the input
            // untouched.
            foreach (var data in propertyCollection)
            {
                metaAttributeInformation = SetMetaInformation(metaAttributeInformation, data.Key, data.Value);
            }

            return metaAttributeInformation;
        }

        /// <summary>
        /// The GetMetaInformation
        /// </summary>
        /// <param name="metaAttributeInformation">The meta attribute information<see cref="string" /></param>
        /// <returns>The meta information<see cref="Dictionary{string, string}" /></returns>
        internal Dictionary<string, string> GetMetaInformation(string metaAttributeInformation)
        {
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            var xmlDoc = XElement.Parse(metaAttributeInformation);
            // Descendants covers every nested element except the root, and each one needs key and
            // value attributes. A duplicate key throws ArgumentException. Example: <M><Attribute
            // key="Author" value="x"/></M> gives {Author:"x"}.
            return xmlDoc.Descendants().ToDictionary(childElement => childElement.Attribute(Key).Value, childElement => childElement.Attribute(Value).Value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The GetChildXElement
        /// </summary>
        /// <param name="parentXElement">The xml documents<see cref="XElement" /></param>
        /// <param name="attributeName">The attribute name to be searched<see cref="string" /></param>
        /// <returns>The Child XML element<see cref="XElement" /></returns>
        private XElement GetChildXElement(XElement parentXElement, string attributeName)
        {
            // The string cast yields null when an element has no key attribute, so such elements
            // never match. Matching is ordinal and case-sensitive, and only the first match is
            // returned.
            return parentXElement.Elements(Attribute).FirstOrDefault(childElement => (string)childElement.Attribute(Key) == attributeName);
        }

        #endregion
    }
}
