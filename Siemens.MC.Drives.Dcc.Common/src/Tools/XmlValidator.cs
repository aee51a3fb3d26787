using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Siemens.Automation.Basics.Xml;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Common.Tools
{
    /// <summary>
    /// Class that contains the Algorithm to Validating XML based on XSD schemas
    /// </summary>
    public class XmlValidator
    {
        /// <summary>
        /// stores if parsed xml is valid
        /// </summary>
        private bool m_IsValid;

        #region Methods

        /// <summary>
        /// Validates the Xml content of desired file with specified schemas
        /// </summary>
        /// <param name="xmlStream">target file</param>
        /// <param name="schemaPaths">all required schemas for validation</param>
        /// <returns>True if the Xml is valid</returns>
        public bool ValidateXml(Stream xmlStream, List<string> schemaPaths)
        { 
            Argument.VerifyNotNull(schemaPaths, "schemaPaths");

            m_IsValid = true;

            // Setup SecureXmlReader.
            XmlReaderSettings xmlReaderSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();
            xmlReaderSettings.Schemas = CreateSchemaSet(schemaPaths);
            xmlReaderSettings.Schemas.Compile();

            // The ValidationEventHandler argument will receive two types of arguments
            // type: 'Warning' urgency: 'low' message: 'Validation Warning'
            // type: 'Error' urgency: 'medium' message: 'Element attribute x is required'
            xmlReaderSettings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

            using (XmlReader xmlReader = SecureXmlReader.Create(xmlStream, xmlReaderSettings))
            {
                try
                {
                    while (xmlReader.Read()) DummyFunctionForSQ.DoNothing();
                }
                catch (XmlException)
                {
                    m_IsValid = false;
                }
            }

            return m_IsValid;
        }

        /// <summary>
        /// Validates the Xml content of desired file with specified schemas
        /// </summary>
        /// <param name="xDoc">target file</param>
        /// <param name="schemaPaths">all required schemas for validation</param>
        /// <returns>True if the Xml is valid</returns>
        public bool ValidateXml(XDocument xDoc, List<string> schemaPaths)
        {
            Argument.VerifyNotNull(schemaPaths, "schemaPaths");

            m_IsValid = true;

            XmlSchemaSet xmlSchemaSet = CreateSchemaSet(schemaPaths);
            xDoc.Validate(xmlSchemaSet, new ValidationEventHandler(ValidationEventHandler));

            return m_IsValid;
        }

        /// <summary>
        /// Create desired schema-set from input paths
        /// </summary>
        /// <param name="schemaPaths">all required schema paths</param>
        /// <returns></returns>
        private XmlSchemaSet CreateSchemaSet(List<string> schemaPaths)
        {
            string tiaPortalDirectory = Utilities.GetTiaDirectory();

            XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();

            // Create schema set and configure schemas
            foreach(string schemaPath in schemaPaths)
            {
                using (FileStream schemaFile = new FileStream(
                    Path.GetFullPath(Path.Combine(tiaPortalDirectory, "bin", schemaPath)), FileMode.Open, FileAccess.Read))
                {
                    xmlSchemaSet.Add(XmlSchema.Read(schemaFile, new ValidationEventHandler(ValidationEventHandler)));
                }
            }

            return xmlSchemaSet;
        }

        /// <summary>
        /// XML schema validation event handler.
        /// This desired target function where events are threw in case of invalid XML are present
        /// </summary>
        /// <param name="sender">object where event occured</param>
        /// <param name="validationEvent">Threw validation event</param>
        private void ValidationEventHandler(object sender, ValidationEventArgs validationEvent)
        {
            if (validationEvent.Severity == XmlSeverityType.Error || validationEvent.Severity == XmlSeverityType.Warning)
            {
                Trace.GetTrace(Trace.s_TracerLogic).TraceError("XmlValidator.ValidationEventhandler",
                    "Invalid XML file found during schema checking.");
                m_IsValid = false;
            }
        }
        #endregion
    }
      
}
