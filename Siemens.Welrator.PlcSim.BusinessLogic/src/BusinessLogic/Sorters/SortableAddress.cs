using System;
using System.Resources;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Sorters
{
    /// <summary>
    ///  This class parses an address into sortable parts to use for simple comparison based sorting.
    ///  Addresses are stored as bit offsets yet request is made to sort based on byte offset
    /// </summary>
    internal class SortableAddress
    {
        /// <summary>
        /// providing access to the original address/tag string given on construction
        /// </summary>
        public readonly string OriginalAddress;

        /// <summary>
        /// the tag 
        /// </summary>
        public readonly string OriginalTag;

        /// <summary>
        /// Validity of address parsed
        /// </summary>
        public bool AddressIsValid;

        /// <summary>
        /// the sorting key Area
        /// </summary>
        public Area Area;

        /// <summary>
        /// the sorting key bit offset
        /// </summary>
        public long BitOffset;

        /// <summary>
        /// the sorting key bit width
        /// </summary>
        public long BitWidth;

        /// <summary>
        /// the calculated primary sorting key byte offset
        /// </summary>
        public long ByteOffset;

        /// <summary>
        /// the corresponding data block number from the address
        /// </summary>
        public long DataBlockNumber;

        /// <summary>
        /// is the source an optimized DB?
        /// </summary>
        public bool IsOptimizedDB;

        /// <summary>
        /// parses the given address string
        /// </summary>
        /// <param name="address"></param>
        public SortableAddress(string address = "")
        {
            // An empty or null address reaches EmptyRow, because OriginalTag is still null in this
            // constructor. All keys then stay at their defaults and AddressIsValid stays false.
            OriginalAddress = address;
            FromString(address);
        }

        /// <summary>
        /// Takes the keys from an already parsed address. ByteOffset must be computed after
        /// BitOffset is assigned, because it is derived from it.
        /// </summary>
        public SortableAddress(string address, IAddress obj)
        {
            OriginalAddress = address;

            OriginalTag = obj.Tag;
            Area = obj.Area;
            DataBlockNumber = obj.DataBlockNumber;
            BitOffset = obj.BitOffset;
            BitWidth = obj.BitWidth;
            ByteOffset = ParseByteOffset();
            AddressIsValid = obj.AddressIsValid;
            IsOptimizedDB = obj.IsOptimizedDb();
        }

        private void FromString(string addr)
        {
            var s = addr;

            // empty address
            if (string.IsNullOrEmpty(s) && string.IsNullOrEmpty(OriginalTag))
            {
                EmptyRow();
                return;
            }

            // This branch must run before the generic '%' branch. That branch reads only one area
            // letter and would lose the block number.
            if (s.StartsWith("%DB"))
            {
                // standard data block notation
                StandardDataBlockRow(addr);
                return;
            }

            if (!s.StartsWith("%"))
            {
                // Optimized DB address maybe?
                if (s.Contains("."))
                {
                    OptimizedDataBlockRow();
                    return;
                }

                // We may have valid tags here like in MDs
                InvalidRow();
                return;
            }

            // remove peripheral as we do not care about it
            s = s.Replace(":P", "");
            // IX0.0
            //  ^ area type
            var area = s[1].ToString();
            // This drops '%' and the area letter, so at least one character must follow the area
            // letter. Example: "%MW10" leaves "W10", which gives width 16, BitOffset 80 and
            // ByteOffset 10.
            s = s.Remove(0, 2);
            // IXo.0
            //   ^ bit width
            var fAddBitWidth = s[0];
            // A leading digit means there is no width letter, as in "%I1.3". That address gives
            // width 1 and BitOffset 11.
            var bitwidth = char.IsNumber(fAddBitWidth) ? "" : fAddBitWidth.ToString();
            if (bitwidth != "")
            {
                s = s.Remove(0, 1);
            }

            // IXo.0
            //   ^^^ bit offset
            var bitoffs = s;
            Area = ParseArea(area);
            BitWidth = ParseBitWidth(bitwidth);
            BitOffset = ParseBitOffset(bitoffs);
            ByteOffset = ParseByteOffset();
            AddressIsValid = true;
        }

        private void EmptyRow()
        {
        }

        private void InvalidRow()
        {
            AddressIsValid = false;
        }

        private void StandardDataBlockRow(string addr)
        {
            // The address is split at the first dot only, so a bit index stays with the member.
            // Example: "%DB5.DBW4" gives block 5, member "W4", width 16 and BitOffset 32.
            var e = addr.Split(new[] { '.' }, 2);
            var dbn = e[0].Replace("%DB", "");
            var s = "";
            if (e.Length > 1)
            {
                s = e[1];
            }

            s = s.Replace("DB", "");
            // A block reference with no member, such as "%DB5", is marked invalid.
            if (s.Length == 0)
            {
                InvalidRow();
                return;
            }

            var fAddBitWidth = s[0];
            var bitwidth = char.IsNumber(fAddBitWidth) ? "" : fAddBitWidth.ToString();
            if (bitwidth != "")
            {
                s = s.Remove(0, 1);
            }

            var bitoffs = s;
            Area = Area.DataBlock;
            DataBlockNumber = ParseDataBlockNumber(dbn);
            BitWidth = ParseBitWidth(bitwidth);
            BitOffset = ParseBitOffset(bitoffs);
            ByteOffset = ParseByteOffset();
            AddressIsValid = true;
        }

        /// <summary>
        /// Symbolic optimized members have no offsets. These rows keep zero offsets and sort by
        /// area and the optimized flag only.
        /// </summary>
        private void OptimizedDataBlockRow()
        {
            Area = Area.DataBlock;
            AddressIsValid = true;
            IsOptimizedDB = true;
        }

        private Area ParseArea(string area)
        {
            switch (area)
            {
                case "I": return Area.Input;
                case "Q": return Area.Output;
                case "M": return Area.Memory;
                case "T": return Area.Timer;
                case "C": return Area.Counter;
            }

            // Any area letter not listed here falls back to DataBlock.
            return Area.DataBlock;
        }

        private long ParseDataBlockNumber(string dbn)
        {
            // A non-numeric block number yields 0, because TryParse sets the out value to 0 on
            // failure.
            long.TryParse(dbn, out var number);
            return number;
        }

        private long ParseBitWidth(string bitwidth)
        {
            switch (bitwidth)
            {
                case "B": return 8;
                case "D": return 32;
                case "W": return 16;
            }

            // X or any unknown width letter counts as a single bit.
            return 1;
        }

        private long ParseBitOffset(string bo)
        {
            var validity = true;
            var parts = bo.Split('.');
            var byteOffs = -1;
            var bitOffs = -1;

            validity = int.TryParse(parts[0], out byteOffs);
            if (validity == false)
            {
                AddressIsValid = false;
                return -1;
            }

            if (parts.Length > 1)
            {
                validity = int.TryParse(parts[1], out bitOffs);
                if (validity == false)
                {
                    AddressIsValid = false;
                    return -1;
                }
            }

            // Byte offset times 8 plus the bit index, where a missing bit part counts as 0.
            // Example: "10.3" gives 83.
            return byteOffs * 8 + (bitOffs == -1 ? 0 : bitOffs);
        }

        private long ParseByteOffset()
        {
            // Integer division, so a failed parse (-1) gives ByteOffset 0.
            return BitOffset / 8;
        }

        public override string ToString()
        {
            return OriginalAddress;
        }

        /// <summary>
        /// This is an overload, not an override. Default equality in collections does not use it,
        /// AddressIsValid and IsOptimizedDB are not compared, and a null argument throws.
        /// </summary>
        public bool Equals(SortableAddress sa)
        {
            var ret =
                OriginalAddress == sa.OriginalAddress
                && OriginalTag == sa.OriginalTag
                && Area == sa.Area
                && DataBlockNumber == sa.DataBlockNumber
                && BitOffset == sa.BitOffset
                && BitWidth == sa.BitWidth
                && ByteOffset == sa.ByteOffset;

            return ret;
        }
    }
}
