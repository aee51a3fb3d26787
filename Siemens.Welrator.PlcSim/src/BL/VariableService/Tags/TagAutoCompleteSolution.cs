/*
 * Wraps a tag instance as one autocomplete entry, showing its full name and inserting that name as
 * the chosen text.
 */
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    internal class TagAutoCompleteSolution : IAutoCompleteSolution
    {
        private readonly TagInstance Tag;

        public TagAutoCompleteSolution(TagInstance tag)
        {
            Tag = tag;
        }

        /// <summary>
        ///     <see cref="IAutoCompleteSolution" />
        /// </summary>
        public object Solution => Tag.GetFullName() + (IsIntermediate ? "." : "");

        /// <summary>
        ///     <see cref="IAutoCompleteSolution" />
        /// </summary>
        public IPropertyContainer DisplayData => new SimpleContainer(new[] { new SimpleAdapter("Name", Tag.GetFullName()) });

        /// <summary>
        ///     <see cref="IAutoCompleteSolution" />
        /// </summary>
        public bool IsIntermediate => Tag.Children.Any();
    }
}
