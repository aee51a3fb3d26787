namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    using System;

    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

    /// <summary>
    /// Spl Object Attribute
    /// </summary>
    internal class SplObjectAttribute : ITiaObjectAttribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether the attribute is changable.
        /// </summary>
        public bool? IsChangable { get; set; }

        /// <summary>
        /// Gets or sets the attribute name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the attribute value.
        /// </summary>
        public object Value { get; set; }

        // Names of the attributes a tag reports beside its HMI and address attributes.
        internal const string Comment = "Comment";
        internal const string OperandType = "OperandType";
    }
}
