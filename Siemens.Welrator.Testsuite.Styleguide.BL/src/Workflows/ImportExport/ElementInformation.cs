using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Stuct defines the validated information, retrieved from the xml file during import
    /// </summary>
    internal struct ElementInformation
    {
        /// <summary>
        /// The ruleset element that holds the ruleelements
        /// Having an element of type ruleset ensures that this a ruleset element and not some other xml element. 
        /// </summary>
        internal XElement Element;

        /// <summary>
        /// The information regarding the validation of the ruleset element.
        /// </summary>
        internal SchemaValidationInformation SchemaInformation;
    }
}
