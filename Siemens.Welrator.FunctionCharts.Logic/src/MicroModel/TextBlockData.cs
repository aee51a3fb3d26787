/*
 * Lists the identifiers for one model type: a type id, fifteen attribute ids, a TargetAttributes
 * set id and a Parent relation id, all fetched from GeneratedCodeHelper. No relation beyond Parent
 * is declared.
 */
using System.Drawing;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Internal;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Welrator.FunctionCharts.MicroModel
{
    internal static class TextBlockData 
    {
        public static readonly MicroTypeId TypeId = GeneratedCodeHelper.CreateTypeId(5304343);

        public static class Attributes 
        {
            /// <summary>
            /// Comment is argument 1 here but 4 in CfcPartitionData and 3 in ParameterData, so each
            /// class's own Comment field must be used.
            /// </summary>
            internal static readonly MicroAttributeId Comment = GeneratedCodeHelper.CreateAttributeId(1);

            internal static readonly MicroAttributeId Location = GeneratedCodeHelper.CreateAttributeId(2);

            internal static readonly MicroAttributeId Size = GeneratedCodeHelper.CreateAttributeId(3);

            internal static readonly MicroAttributeId Font = GeneratedCodeHelper.CreateAttributeId(4);

            internal static readonly MicroAttributeId FontSize = GeneratedCodeHelper.CreateAttributeId(5);

            /// <summary>
            /// TextColor, BackColor and LineColor take arguments 6 to 8 in sequence; the attribute
            /// arguments in this class run from 1 to 15 without a gap.
            /// </summary>
            internal static readonly MicroAttributeId TextColor = GeneratedCodeHelper.CreateAttributeId(6);

            internal static readonly MicroAttributeId BackColor = GeneratedCodeHelper.CreateAttributeId(7);

            internal static readonly MicroAttributeId LineColor = GeneratedCodeHelper.CreateAttributeId(8);

            internal static readonly MicroAttributeId LineWidth = GeneratedCodeHelper.CreateAttributeId(9);

            internal static readonly MicroAttributeId Alignment = GeneratedCodeHelper.CreateAttributeId(10);

            internal static readonly MicroAttributeId AutoWrap = GeneratedCodeHelper.CreateAttributeId(11);

            internal static readonly MicroAttributeId Wallpaper = GeneratedCodeHelper.CreateAttributeId(12);

            internal static readonly MicroAttributeId WallpaperGamma = GeneratedCodeHelper.CreateAttributeId(13);

            internal static readonly MicroAttributeId Background = GeneratedCodeHelper.CreateAttributeId(14);

            /// <summary>
            /// PartitionId, argument 15, is the last attribute; the assignment classes instead keep
            /// separate SourcePartitionId and SinkPartitionId.
            /// </summary>
            internal static readonly MicroAttributeId PartitionId = GeneratedCodeHelper.CreateAttributeId(15);

        }

        public static class AttributeSets 
        {
            internal static readonly MicroAttributeSetId TargetAttributes = GeneratedCodeHelper.CreateAttributeSetId(1);
        }

        public static class Relations 
        {
            public static readonly MicroRelationId Parent = GeneratedCodeHelper.CreateRelationId(-1);
        }
    }
}
