/*
 * Specialises the classic XML reader for chart data read back from a drive. The
 * compile-information and know-how-protection checks do nothing here, and the chart XML is pulled
 * from the CDATA text with the uploaded-chart pattern.
 */
using System;
using System.Xml.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal class ClassicUploadedXmlReader : ClassicXmlReaderBase
    {
        /// <inheritdoc />
        protected override void CheckCompileInformation(string cDataContent) { }

        /// <inheritdoc />
        protected override void CheckKnowHowProtectionInCData(string iExImportCDataContent) { }

        /// <inheritdoc />
        protected override XElement GetChartDataAsXElement(string iExImportCDataContent)
        {
            try
            {
                return InternalModelUtilities.GetXmlContentFromCData(iExImportCDataContent, InternalModelConstants.s_UploadedChartXmlInformationPattern);
            }
            catch (XmlImportException e) when (e.SinamicsResultCode.Equals(SinamicsResultCode.Import_Error_UnknownFormat))
            {
                // An unknown-format result means the upload carried no chart source, so it is
                // reported as a source-missing warning. Any other import error passes through
                // unchanged.
                throw new XmlImportException(SinamicsResultCode.ClassicUpload_Warning_SourceMissing);
            }
        }
    }
}
