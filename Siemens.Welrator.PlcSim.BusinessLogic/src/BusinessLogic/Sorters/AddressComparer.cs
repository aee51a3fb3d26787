/*
 * Orders PLC address strings, or [address object, address text] pairs, for sorting. Each input is
 * wrapped in a SortableAddress and compared by a fixed precedence: empty entries, then invalid
 * addresses, then area, and within an area byte offset, bit width and bit offset. Data blocks put
 * standard blocks before optimized ones. The public Compare methods flip the sign for descending
 * order, while the empty and invalid checks pre-flip their own results so those entries stay last
 * in both directions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Sorters
{
    public class AddressComparer : IComparer<String>, IComparer<Object[]>
    {
        /// <summary>
        /// These scratch fields are overwritten by every Compare(Object[], Object[]) call and are
        /// only read within that call.
        /// </summary>
        private IAddress ia_x;

        private IAddress ia_y;

        private String s_x;

        private String s_y;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressComparer"/> class.
        /// </summary>
        /// <param name="sortDirection">The sort direction.</param>
        public AddressComparer(SortDirection sortDirection = SortDirection.Ascending)
        {
            SortDirection = sortDirection;
        }

        /// <summary>
        /// Gets the sort direction.
        /// </summary>
        /// <value>
        /// The sort direction.
        /// </value>
        private SortDirection SortDirection { get; }

        /// <summary>
        /// Compares the specified byte offset.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public Int32 Compare(Object[] x, Object[] y)
        {
            // Index 0 must hold the address object and index 1 the address text. A wrong type
            // becomes null through "as", and an array shorter than two elements throws.
            ia_x = x[0] as IAddress;
            ia_y = y[0] as IAddress;
            s_x = x[1] as String;
            s_y = y[1] as String;

            var xAddress = new SortableAddress(s_x, ia_x);
            var yAddress = new SortableAddress(s_y, ia_y);

            // When the comparison is not positive it is computed a second time to test for a
            // negative result.
            if (CompareUsingSortableAddress(xAddress, yAddress) > 0)
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return -1;
                }

                return 1;
            }

            if (CompareUsingSortableAddress(xAddress, yAddress) < 0)
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return 1;
                }

                return -1;
            }

            return 0;
        }

        public int Compare(String x, String y)
        {
            var xAddress = new SortableAddress(x);
            var yAddress = new SortableAddress(y);

            if (CompareUsingSortableAddress(xAddress, yAddress) > 0)
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return -1;
                }

                return 1;
            }

            if (CompareUsingSortableAddress(xAddress, yAddress) < 0)
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return 1;
                }

                return -1;
            }

            return 0;
        }

        private Int32 CompareUsingSortableAddress(SortableAddress x, SortableAddress y)
        {
            if (x.Equals(y))
            {
                return 0;
            }

            // An entry with neither address nor tag sorts after non-empty ones in both directions.
            // In ascending order this returns 1, which passes through unchanged. In descending
            // order it returns -1, and the outer flip turns that into 1.
            if (String.IsNullOrEmpty(x.OriginalAddress) && String.IsNullOrEmpty(x.OriginalTag))
            {
                if (String.IsNullOrEmpty(y.OriginalAddress) && String.IsNullOrEmpty(y.OriginalTag))
                {
                    return 0;
                }
                if (SortDirection != SortDirection.Ascending)
                {
                    return -1;
                }

                return 1;
            }

            if (String.IsNullOrEmpty(y.OriginalAddress) && String.IsNullOrEmpty(y.OriginalTag))
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return 1;
                }

                return -1;
            }

            // Invalid addresses use the same pre-flipped scheme, so they sort after valid ones but
            // before empty ones, whatever the direction.
            if (!x.AddressIsValid)
            {
                if (!y.AddressIsValid)
                {
                    return 0;
                }
                if (SortDirection != SortDirection.Ascending)
                {
                    return -1;
                }

                return 1;
            }

            if (!y.AddressIsValid)
            {
                if (SortDirection != SortDirection.Ascending)
                {
                    return 1;
                }

                return -1;
            }

            // This branch and the area difference below are not direction-aware; only the outer
            // Compare flips them.
            if (x.Area == y.Area)
            {
                if (x.Area == Area.DataBlock)
                {
                    return CompareDataBlocks(x, y);
                }

                if (x.ByteOffset == y.ByteOffset)
                {
                    // Bit offsets decide the order only when both entries are single bits;
                    // otherwise entries at the same byte are ordered by width.
                    if (x.BitWidth == 1 && y.BitWidth == 1)
                    {
                        return CompareLong(x.BitOffset, y.BitOffset);
                    }

                    return CompareBitWidth(x.BitWidth, y.BitWidth);
                }

                return CompareLong(x.ByteOffset, y.ByteOffset);
            }

            // Different areas sort by the numeric values of their Area enum members.
            return (Int32) x.Area - (Int32) y.Area;
        }

        private Int32 CompareDataBlocks(SortableAddress x, SortableAddress y)
        {

            if (x.Equals(y))
            {
                return 0;
            }

            // An optimized block always sorts after a standard one, and two optimized blocks
            // compare by their address text using the current culture.
            if (x.IsOptimizedDB && !y.IsOptimizedDB)
            {
                return 1;
            }

            if (!x.IsOptimizedDB && y.IsOptimizedDB)
            {
                return -1;
            }

            if (x.IsOptimizedDB && y.IsOptimizedDB)
            {
                return String.Compare(x.OriginalAddress, y.OriginalAddress);
            }

            if (!x.IsOptimizedDB && !y.IsOptimizedDB)
            {
                // Standard blocks compare by block number first, then by the same byte, width and
                // bit rules as other areas.
                if (x.DataBlockNumber == y.DataBlockNumber)
                {
                    if (x.ByteOffset == y.ByteOffset)
                    {
                        if (x.BitWidth == 1 && y.BitWidth == 1)
                        {
                            return CompareLong(x.BitOffset, y.BitOffset);
                        }

                        return CompareBitWidth(x.BitWidth, y.BitWidth);
                    }

                    return CompareLong(x.ByteOffset, y.ByteOffset);
                }

                return (Int32) (x.DataBlockNumber - y.DataBlockNumber);
            }

            return 0;
        }

        [SuppressMessage("ReSharper", "TailRecursiveCall")]
        private Int32 CompareLong(Int64 x, Int64 y)
        {
            if (x < y)
            {
                return -1;
            }

            if (x > y)
            {
                return 1;
            }

            return 0;
        }

        /// <summary> Sort order for bitwidth is (8, 32, 16, 1)</summary>
        private Int32 CompareBitWidth(Int64 x, Int64 y)
        {
            if (x == y)
            {
                return 0;
            }

            if (x == 8)
            {
                return -1;
            }

            if (x == 32 && y != 8)
            {
                return -1;
            }

            if (x == 16 && y == 1)
            {
                return -1;
            }

            return 1;
        }
    }
}
