namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System.Collections.Generic;
    /// <summary>
    /// Represents the Export import result
    /// </summary>
    public class ExportImportErrorResult 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportImportErrorResult" /> class.
        /// </summary>
        public ExportImportErrorResult()
        {
            // The lists are created here and the properties are get-only, so they are never null
            // and callers add entries rather than replacing them. ErrorStatus starts false, and
            // ErrorRule starts null until it is set.
            RuleAttributesError = new List<AttributesError>();
            // Filter errors are kept apart from the rule attribute errors above.
            RuleAttributesFilterError = new List<AttributesError>();
        }

        /// <summary>
        /// Gets or sets the error rule.
        /// </summary>
        /// <value>
        /// The error rule.
        /// </value>
        public string ErrorRule { get; set; }
        
        /// <summary>
        /// Gets the rule attributes error.
        /// </summary>
        /// <value>
        /// The rule attributes error.
        /// </value>
        public List<AttributesError> RuleAttributesError { get; }

        /// <summary>
        /// Gets the rule attributes filter error.
        /// </summary>
        /// <value>
        /// The rule attributes filter error.
        /// </value>
        public List<AttributesError> RuleAttributesFilterError { get; }

        /// <summary>
        /// Gets or sets the error status.
        /// </summary>
        /// <value>
        /// The error status.
        /// </value>
        public bool ErrorStatus { get; set; }
    } 

    /// <summary>
    /// Represents the Attributes with error.
    /// </summary>
    public class AttributesError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributesError" /> class.
        /// </summary>
        public AttributesError()
        {
            // The list starts empty and is never null, because the property has no setter.
            AttributesName = new List<string>();
        }

        /// <summary>
        /// Gets the name of the attributes.
        /// </summary>
        /// <value>
        /// The name of the attributes.
        /// </value>
        public List<string> AttributesName { get; }

        /// <summary>
        /// Gets or sets the export import error code.
        /// </summary>
        /// <value>
        /// The  error code.
        /// </value>
        public ExportImportErrorCode ExportImportErrorCode { get; set; }
    }
}
