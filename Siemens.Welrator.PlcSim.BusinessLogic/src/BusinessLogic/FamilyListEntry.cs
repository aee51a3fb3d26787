/*
 * Fixed list of the selectable CPU families, each pairing a Family value with the name it shows as
 * text, plus a lookup from a Family to its entry.
 */
using PlcSim.Interproc;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class FamilyListEntry
    {
        public static readonly FamilyListEntry[] All =
        {
            Make(Family.WELRATOR_S7_1200, "S7-1200"),
            Make(Family.WELRATOR_S7_1500, "S7-1500"),
            Make(Family.WELRATOR_S7_1500_V2, "S7-1500R/H"),
            Make(Family.WELRATOR_ET200_CPU_SP, "ET 200SP"),
            Make(Family.WELRATOR_ET200_CPU_PRO, "ET 200pro")
        };
        /// <summary>
        /// Must stay below All, because static fields initialize in declaration order; ToDictionary
        /// also throws if two entries share a Family.
        /// </summary>
        private static readonly Dictionary<Family, FamilyListEntry> Lookup = All.ToDictionary(e => e.Value);
        private readonly string Display;

        private static FamilyListEntry Make(Family f, string name)
        {
            return new FamilyListEntry(f, name);
        }

        public static FamilyListEntry Get(Family fam)
        {
            // UnknownDevice gives null, but any other family missing from All throws
            // ArgumentOutOfRangeException.
            if(fam == Family.UnknownDevice) {
                return null;
            }
            return Lookup.TryGetValue(fam, out var item) ? item : throw new System.ArgumentOutOfRangeException(nameof(fam), fam, null);
        }

        private FamilyListEntry(Family value, string display)
        {
            Value = value;
            Display = display;
        }
        public Family Value { get; }

        public override string ToString()
        {
            return Display;
        }
    }
}
