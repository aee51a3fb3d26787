using System;
using System.IO;
using Siemens.Automation.Basics.Xml;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Constants;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    internal class ExportFormatFixer
    {
        private readonly string m_PathToChartContainerDirectory;
        private readonly string m_PathToConnectionsXml;
        private readonly string[] m_PathToChartDataXmls;
        private readonly Version m_XmlFormatVersionOfImportedData;

        /// <summary>
        /// This class performs all necessary actions to remove outdated
        /// "double quote" usage in the current XML schemes.
        /// </summary>
        /// <param name="pathToExtractedTempDir">The path where the extracted .ccxml file is located.</param>
        /// <param name="formatVersionOfImportedXml">The format version of the imported xml data.</param>
        internal ExportFormatFixer(string pathToExtractedTempDir, Version formatVersionOfImportedXml)
        {
            m_PathToChartContainerDirectory = Path.Combine(pathToExtractedTempDir, "Charts");
            m_XmlFormatVersionOfImportedData = formatVersionOfImportedXml;

            m_PathToConnectionsXml = Path.Combine(m_PathToChartContainerDirectory, "Connections.xml");
            // The file list is taken once here. GetFiles throws if the Charts directory does not
            // exist.
            m_PathToChartDataXmls = Directory.GetFiles(m_PathToChartContainerDirectory, "ChartData_*.xml");
        }

        /// <summary>
        /// This methods checks all necessary conditions to perform import transformations.
        /// </summary>
        /// <returns>True if fixing is necessary, false otherwise.</returns>
        internal bool IsFixingAttributesNecessary()
        {
            // Both conditions must hold: the format is older than the transformation threshold,
            // and Connections.xml fails to load. ChartData files are not checked.
            return m_XmlFormatVersionOfImportedData < ImportExportVersions.s_XmlFormatVersionTillTransformationIsRequired
                && AreUnescapedAttributesPresent(m_PathToConnectionsXml);
        }

        /// <summary>
        /// Performs the replacement of known "double quote" escaping attributes in the imported XMLs.
        /// </summary>
        internal void FixKnownUnescapedAttributes()
        {
            // Only 2.x formats are repaired, and ParameterText only in 2.0. Connections.xml then
            // gets its ParameterText pass before the ChartInterface pass.
            if (m_XmlFormatVersionOfImportedData.Major == 2)
            {
                if (m_XmlFormatVersionOfImportedData.Minor == 0)
                {
                    FixAttributes(m_PathToConnectionsXml, new ParameterTextAttributeFixer());
                }

                foreach (var chartData in m_PathToChartDataXmls)
                {
                    FixAttributes(chartData, new ChartInterfaceNameAttributeFixer(ChartInterfaceAttributeAffectedFileTypes.ChartDataXml));
                }

                FixAttributes(m_PathToConnectionsXml, new ChartInterfaceNameAttributeFixer(ChartInterfaceAttributeAffectedFileTypes.ConnectionsXml));
            }
        }

        /// <summary>
        /// A load failure accepted by IsFileException counts as unescaped attributes being present.
        /// Other exceptions propagate.
        /// </summary>
        private bool AreUnescapedAttributesPresent(string pathToProblematicXml)
        {
            var isDocValid = false;

            try
            {
                SecureXDocument.Load(pathToProblematicXml);
                isDocValid = true;
            }
            catch (Exception e) when (ExceptionHandlerForSQ.IsFileException(e))
            {
                // this exception indicates only a assumption and not an irregularity in the program flow
                DummyFunctionForSQ.EmptyExceptionSink(e);
                isDocValid = false;
            }

            return !isDocValid;
        }

        /// <summary>
        /// The whole file is read into memory. It is written back only when a match was found, and
        /// left untouched if escaping fails.
        /// </summary>
        private void FixAttributes(string pathToXml, IXmlAttributeReplacer attributeReplacer)
        {
            string xmlFileText = null;
            using (StreamReader streamReader = new StreamReader(pathToXml))
            {
                xmlFileText = streamReader.ReadToEnd();
            }

            ReplacementInfo replacementInfo;
            try
            {
                replacementInfo = attributeReplacer.Replace(xmlFileText);
            }
            catch (UriFormatException e)
            {
                // This error indicates, that the data is corrupted. 
                DummyFunctionForSQ.EmptyExceptionSink(e);
                return;
            }

            if (replacementInfo.IsTextModified)
            {
                // StreamWriter's default encoding here is UTF-8 without a byte-order mark.
                using (StreamWriter stream = new StreamWriter(pathToXml, false))
                {
                    stream.Write(replacementInfo.ModifiedText);
                }
            }
        }
    }
}
