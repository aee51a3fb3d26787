/*
 * Extensions that read and write the layout attributes of positionables, with a negative
 * coordinate meaning "automatic". The effective variants prefer the transient display location or
 * size and fall back to the stored attribute when the display value is automatic. A null
 * positionable gives automatic values, OK on write, and a null partition id.
 */
using System.Drawing;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class PositionHelper
    {
        public static bool IsAuto(this Point point)
        {
            // Either coordinate alone suffices: (-1, 5) is automatic, (0, 0) is not.
            return point.X < 0 || point.Y < 0;
        }

        public static bool IsAuto(this Size size)
        {
            return size.Width < 0 || size.Height < 0;
        }

        public static Point GetLocation(this IPositionable positionable)
        {
            object location = positionable?.DomainObject.GetAttribute(positionable.LocationAttribute);
            // A missing or non-Point attribute reads as the automatic location (-1, -1).
            return location is Point point ? point : new Point(-1, -1);
        }

        public static IEsResult SetLocation(this IPositionable positionable, Point value)
        {
            // A null positionable writes nothing and reports OK.
            return positionable?.DomainObject.SetAttribute(positionable.LocationAttribute, value) ?? EsResult.OK;
        }

        public static Size GetSize(this IPositionable positionable)
        {
            object size = positionable?.DomainObject.GetAttribute(positionable.SizeAttribute);
            return size is Size size1 ? size1 : new Size(-1, -1);
        }

        public static Point GetEffectiveLocation(this IPositionable positionable)
        {
            Point location = positionable?.DisplayLocation ?? new Point(-1, -1);
            // For example, a display location of (-1, -1) falls back to the stored attribute,
            // while (10, 20) is returned as is. A null positionable reaches GetLocation, which
            // also yields (-1, -1).
            return location.IsAuto() ? positionable.GetLocation() : location;
        }

        public static Size GetEffectiveSize(this IPositionable positionable)
        {
            Size size = positionable?.DisplaySize ?? new Size(-1, -1);
            // Same fallback as the location: any negative display dimension defers to the stored
            // size attribute.
            return size.IsAuto() ? positionable.GetSize() : size;
        }

        public static object GetPartitionId(this IPositionable positionable)
        {
            // A missing attribute is reported as the chart's invalid partition id rather than
            // null.
            return positionable == null ? null : positionable.DomainObject.GetAttribute(positionable.PartitionIdAttribute) ?? WiringChart.InvalidPartitionId;
        }
    }
}
