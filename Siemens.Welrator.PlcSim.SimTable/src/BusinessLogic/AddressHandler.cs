/*
 * Wraps an injected TagNameNormalizer so that tag names can be normalized through one registered
 * instance. Null or empty names short-circuit to an empty string, and the normalizer is never
 * called for them.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    /// <summary>
    /// Handles normalization of tag names
    /// </summary>
    public class AddressHandler
    {
        /// <summary>
        /// Both properties are write-only from outside: callers inject them, and only this class
        /// can read them back.
        /// </summary>
        public IAutoCompletionSolutionProvider SolutionProvider { private get; set; }
        public IPropertyAdapter Adapter { private get; set; }

        private readonly TagNameNormalizer TagNormalizer;

        public AddressHandler(TagNameNormalizer tagNormalizer)
        {
            // Registers the instance as a singleton as soon as it is constructed.
            this.RegisterSingleton();
            TagNormalizer = tagNormalizer;
        }

        /// <summary>
        /// Bring tag in normalized way
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>normalized tag</returns>
        public string NormalizeTag(string tagName)
        {
            return string.IsNullOrEmpty(tagName) ? string.Empty : TagNormalizer.Normalize(tagName);
        }
    }
}
