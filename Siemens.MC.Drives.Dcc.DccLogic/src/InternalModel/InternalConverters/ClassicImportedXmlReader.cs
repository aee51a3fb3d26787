/*
 * Reader for imported classic chart exports, built on ClassicXmlReaderBase. The stream overload
 * pulls the CDATA text out of the export file and passes it to the string-based Execute. The
 * overrides add the import-specific rules: rejecting content whose export user message says it was
 * not compiled, rejecting know-how-protected content, and extracting the chart XML from the CDATA
 * through a pattern.
 */
using System;
using System.IO;
using System.Xml.Linq;

using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal class ClassicImportedXmlReader : ClassicXmlReaderBase
    {
        protected override void CheckCompileInformation(string cDataContent)
        {
            string iExportUserMsg = InternalModelUtilities.GetStringContentFromCData(cDataContent, InternalModelConstants.s_ExportUserMessage);

            // A null or empty message passes. Only a message containing the exact, case-sensitive
            // text "Error not compiled" stops the import.
            if (!string.IsNullOrEmpty(iExportUserMsg) && iExportUserMsg.Contains("Error not compiled"))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_NoCompiledClassicChart);
            }
        }

        protected override void CheckKnowHowProtectionInCData(string iExImportCDataContent)
        {
            // Content that starts with '<' after leading whitespace skips the protection regex, so
            // "  <Chart>" is never rejected here. Any other content is matched against the
            // pattern.
            if (!iExImportCDataContent.TrimStart().StartsWith("<"))
            {
                if (InternalModelConstants.s_ClassicImportedKnowHowProtectedChartContentRegex.Match(iExImportCDataContent).Success)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_KnowHowProtected);
                }
            }
        }

        protected override XElement GetChartDataAsXElement(string iExImportCDataContent)
        {
            return InternalModelUtilities.GetXmlContentFromCData(iExImportCDataContent, InternalModelConstants.s_ChartXmlInformationPattern);
        }

        internal void Execute(Stream iExImportXmlStream, Device device, ChartContainer chartContainer)
        {
            // The whole stream is reduced to its CDATA text first, so the rest of the work follows
            // the same path as content that was already extracted.
            var iExImportCDataContent = InternalModelUtilities.GetCDataContentFromIExImportFile(iExImportXmlStream);
            this.Execute(iExImportCDataContent, device, chartContainer);
        }
    }
}
