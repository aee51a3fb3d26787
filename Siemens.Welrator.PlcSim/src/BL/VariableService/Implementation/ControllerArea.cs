/*
 * Describes one memory area of the simulated controller: the area kind, a data block number, and a
 * display name. Equality treats two instances as the same area when the kinds match, and compares
 * the data block numbers only for data blocks. The area can map itself to the I/Q address prefix
 * and build a base address object that tag addresses fill in.
 */
using System;
using System.Diagnostics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Implementation
{
    /// <summary>
    ///     Area within the PLC.
    ///     Each area served by PLC implementation is represented by one instance of this class.
    /// </summary>
    [DebuggerDisplay("{" + nameof(Area) + "}, {" + nameof(DbNumber) + "}")]
    public class ControllerArea
    {
        internal readonly Area Area;
        public readonly long DbNumber;

        /// <summary>
        /// The dbNumber parameter defaults to -1 when the area is not a data block.
        /// </summary>
        public ControllerArea(Area area, long dbNumber = -1, string name = "")
        {
            Area = area;
            DbNumber = dbNumber;
            Name = name;
        }

        public string Name { get; private set; }

        public string GetAddressStringPrefixForPeTagService()
        {
            // Only inputs and outputs have a prefix here; any other area throws, which matches the
            // same check in TagAddressConverter.
            switch (Area)
            {
                case Area.Input:
                    return "I";
                case Area.Output:
                    return "Q";
                default:
                    throw new InvalidOperationException(
                        "Only I and Q areas are needed by the PE tag service to display tags in the device view");
            }
        }

        /// <summary>
        ///     Checks whether this area is a data block.
        /// </summary>
        public bool IsDb()
        {
            return Area == Area.DataBlock;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(ControllerArea))
                return false;
            return Equals((ControllerArea)obj);
        }

        public bool Equals(ControllerArea other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (!Equals(other.Area, Area))
                return false;
            // For non data block areas the DbNumber is ignored, so Input with -1 equals Input with
            // 5.
            return Area != Area.DataBlock || other.DbNumber == DbNumber;
        }

        public static bool operator ==(ControllerArea left, ControllerArea right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ControllerArea left, ControllerArea right)
        {
            return !Equals(left, right);
        }

        public IAddress GetIAddress()
        {
            // The offset, width and data block area set here are placeholders:
            // TagAddress.CreateIAddress overwrites BitOffset, BitWidth and DataBlockArea on the
            // returned object.
            return new ConcreteAddress(new Address(Area, 0, 0, false, DbNumber, DataBlockArea.Classic), "", true, "", true);
        }
    }
}
