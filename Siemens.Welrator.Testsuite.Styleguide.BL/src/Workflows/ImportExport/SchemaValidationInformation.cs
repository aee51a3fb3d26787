using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Xml Validation Information
    /// </summary>
    internal class SchemaValidationInformation
    {
        /// <summary>
        /// Schema Load Status based on the xml
        /// </summary>
        internal FileLoadStatus LoadStatus { get; set; }

        /// <summary>
        /// Schema Validation Status based on the xml
        /// </summary>
        internal SchemaStatus SchemaStatus { get; set; }

        /// <summary>
        /// List of <see cref="XLineInfo"/> to track the line information
        /// </summary>
        internal List<XLineInfo> LineInfo { get; }

        /// <summary>
        /// Error information in case of any exception is thrown
        /// </summary>
        internal string ErrorMessage { get; set; }

        /// <summary>
        /// LoadStatus and SchemaStatus start at their enum defaults. ErrorMessage starts empty, not
        /// null.
        /// </summary>
        internal SchemaValidationInformation()
        {
            LineInfo = new List<XLineInfo>();
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Add list of <see cref="XLineInfo"/> for tracking line information
        /// </summary>
        /// <param name="lineInfo"><see cref="XLineInfo"/></param>
        internal void AddLineInfo(XLineInfo lineInfo)
        {
            // A null entry is rejected, so LineInfo never holds null.
            if (lineInfo == null)
            {
                throw new ArgumentNullException(nameof(lineInfo));
            }
            // Entries keep their insertion order and are never removed here.
            LineInfo.Add(lineInfo);
        }
    }
}
