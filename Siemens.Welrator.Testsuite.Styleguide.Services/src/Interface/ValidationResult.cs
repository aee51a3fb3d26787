using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.Services.Interface
{
    /// <summary>
    /// Validated Rule based on the rule Template
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
		/// Constructor
		/// </summary>
		public ValidationResult()
        {
            // All six lists start empty, so a new result means no findings, and callers can add or
            // count without null checks. RuleEngine.ExecuteRule does not consult InvalidKeys.
            InvalidProperties = new List<string>();
            MissingProperties = new List<string>();
            InvalidKeys = new List<string>();
            InvalidAttributeKeys = new List<string>();
            InvalidAttributeProperties = new List<string>();
            MissingAttributeProperties = new List<string>();
        }

        /// <summary>
        /// holds invalid Keys
        /// </summary>
        public IList<string> InvalidKeys { get; set; }

        /// <summary>
        /// holds invalid Rule properties
        /// </summary>
        public IList<string> InvalidProperties { get; set; }
        /// <summary>
        /// holds missing Rule properties
        /// </summary>
        public IList<string> MissingProperties { get; set; }

        /// <summary>
        /// holds invalid Rule properties
        /// </summary>
        public IList<string> InvalidAttributeKeys { get; set; }

        /// <summary>
        /// holds invalid properties
        /// </summary>
        public IList<string> InvalidAttributeProperties { get; set; }
        /// <summary>
        /// holds missing properties
        /// </summary>
        public IList<string> MissingAttributeProperties { get; set; }
    }
}
