/*
 * Maps an import or export error code to the resource key of its message. Only MULTIPLE_ENTRY is
 * mapped, and any other code returns an empty string.
 */
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utility
{
    internal class ExportImportErrorMsgCreate
    {
        private static Dictionary<ExportImportErrorCode, string> m_ErrorMessageMapping = new Dictionary<ExportImportErrorCode, string>
        {
            { ExportImportErrorCode.MULTIPLE_ENTRY, @"ExportImport_MULTIPLE_ENTRY" }
        };

        public string GetErrorMessage(ExportImportErrorCode errorCode)
        {
            string errorMessage = string.Empty;
            if (m_ErrorMessageMapping.ContainsKey(errorCode))
            {
                errorMessage = m_ErrorMessageMapping[errorCode];
            }
            return errorMessage;
        }
    }
}
