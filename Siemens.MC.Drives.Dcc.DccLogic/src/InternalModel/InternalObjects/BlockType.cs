/*
 * Describes a block type loaded from a library catalog: its identity, descriptive text and the pin
 * types that blocks of this type can have. InitPins fills MapOfPinType from catalog pin data and
 * records the generic pin name and how many generic entries the catalog lists. Blocks resolve
 * their pins through GetPinType, which routes a generic pin to the single entry stored under
 * GenericPinName.
 */
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class BlockType : InternalObjectBase, IEquatable<BlockType>
    {
        internal string Type { get; set; }
        internal uint Id { get; set; }
        internal string Comment { get; set; }
        internal string Family { get; set; }
        internal string Author { get; set; }
        internal string CreationDate { get; set; }

        private Dictionary<string /* can contain "x" for generics */, PinType> m_MapOfPinType = new Dictionary<string, PinType>();
        internal Dictionary<string /* can contain "x" for generics */, PinType> MapOfPinType
        {
            get => m_MapOfPinType;
            set => m_MapOfPinType = value;
        }

        internal uint MaxGenericCount { get; set; } = 0;

        /// <summary>
        /// Takes the first generic pin type in dictionary enumeration order, or null if no pin type
        /// is generic.
        /// </summary>
        internal PinType GenericPinType => MapOfPinType.Values.FirstOrDefault(pinType => pinType.IsGeneric);

        internal string GenericPinName { get; set; }

        /// <summary>
        /// True as soon as GenericPinName is non-empty, whatever MaxGenericCount holds.
        /// </summary>
        internal bool HasGeneric => !String.IsNullOrEmpty(GenericPinName);

        internal Library Library { get; set; }

        internal ChartContainer ChartContainer { get; }

        internal string Xml { get; set; }

        public BlockType(ChartContainer chartContainer)
        {
            ChartContainer = chartContainer;
        }

        /// <summary>
        /// Only Name and Id come from the catalog entry; pins are added later through InitPins.
        /// </summary>
        public BlockType(DcbType blockTypeCatalogInfo, ChartContainer chartContainer)
            : this(chartContainer)
        {
            Name = blockTypeCatalogInfo.Name;
            Id = blockTypeCatalogInfo.Id;
        }

        /// <summary>
        /// For a type with generics, a pin that InternalModelUtilities.IsGenericPin recognises is
        /// looked up under GenericPinName instead of its numbered name. Any other pin is looked up
        /// by its own name. Returns null when nothing matches.
        /// </summary>
        public PinType GetPinType(Pin pin)
        {
            PinType pinType = null;
            var pinName = pin.Name;

            if (HasGeneric && InternalModelUtilities.IsGenericPin(pin))
                pinName = GenericPinName;


            MapOfPinType.TryGetValue(pinName, out pinType);

            return pinType;
        }

        #region IEquatable
        /// <summary>
        /// Id, Library, ChartContainer and Xml are not compared, so two types with different Ids
        /// can still be equal.
        /// </summary>
        public bool Equals(BlockType other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!Equals(Type, other.Type))
                return false;
            if (!Equals(Name, other.Name))
                return false;
            if (!Equals(Comment, other.Comment))
                return false;
            if (!Equals(Family, other.Family))
                return false;
            if (!Equals(Author, other.Author))
                return false;
            if (!Equals(CreationDate, other.CreationDate))
                return false;
            if (!Equals(MaxGenericCount, other.MaxGenericCount))
                return false;
            if (!Equals(GenericPinName, other.GenericPinName))
                return false;

            // an empty ListOfPinType is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfPinType.Values, other.MapOfPinType.Values))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Uses only the scalar fields also compared in Equals; pin types do not affect the
            // hash.
            return HashCodeHelper.GetXor(new List<object> { Name, MaxGenericCount, Type, Comment, Family, Author, CreationDate, GenericPinName });
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var other = obj as BlockType;
            if (other == null) return false;

            return Equals(other);
        }
        #endregion

        /// <summary>
        /// Pin types are keyed by EffectiveTypeName, and the first entry for a key wins. Every
        /// generic catalog pin, even one whose key is already present, increments MaxGenericCount
        /// and overwrites GenericPinName, so the last generic entry's name is kept. For example,
        /// three generic entries sharing one key yield one pin type and MaxGenericCount 3.
        /// </summary>
        public void InitPins(IList<DcbPin> pinCatalogInfos)
        {
            foreach (var pinCatalogInfo in pinCatalogInfos)
            {
                if (!MapOfPinType.ContainsKey(pinCatalogInfo.EffectiveTypeName))
                {
                    var internalPinType = new PinType(pinCatalogInfo) { Parent = this};
                    MapOfPinType.Add(pinCatalogInfo.EffectiveTypeName, internalPinType);
                }
                if (pinCatalogInfo.IsGeneric)
                {
                    GenericPinName = pinCatalogInfo.GenericCfcName;
                    MaxGenericCount++;
                }
            }
        }
    }

}
