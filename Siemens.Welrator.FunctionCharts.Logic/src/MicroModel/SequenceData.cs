/*
 * Declares the type id and two relation ids, Elements and Parent, for this object kind, each
 * created once by GeneratedCodeHelper into a static readonly field. The class declares no
 * attributes.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class SequenceData
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304579);

        public static class Relations
        {
            internal static readonly MicroRelationId Elements = GeneratedCodeHelper.CreateRelationId(1);
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
