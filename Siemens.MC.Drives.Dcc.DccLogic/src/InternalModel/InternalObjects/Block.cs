/*
 * Models one block placed in a chart: it holds the block's pins keyed by pin name, its addresses
 * and layout data, and links back to its parent chart and its block type. CreatePin builds pins
 * from the block type's pin types and numbers generic pins from GenericCount, while
 * RemoveGenericPin removes only the highest-numbered one. Renaming raises KeyChanged with the old
 * name, so listeners keyed by KeyProperty can follow the change. Equality compares the block's own
 * values, its parent's ChartId and all pins, and several members read ParentChart, so it must be
 * set.
 */
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Block : Statement, IEquatable<Block>, IDynamicKeyProvider<string>, IBlock
    {
        /// <summary>
        /// The getter recreates a default setting whenever null was assigned, so readers never see
        /// null.
        /// </summary>
        internal RunTimeGroupSetting RunTimeGroupSetting
        {
            get { return m_RunTimeGroupSetting = m_RunTimeGroupSetting ?? new RunTimeGroupSetting(); }
            set { m_RunTimeGroupSetting = value; }
        }

        private RunTimeGroupSetting m_RunTimeGroupSetting = new RunTimeGroupSetting();
        private readonly Dictionary<string /* pin name */, Pin> m_MapOfPin = new Dictionary<string, Pin>();

        /// <summary>
        /// KeyChanged fires only when the name really changes, after the new name is stored, and
        /// carries the old name as its argument.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set
            {
                var oldName = base.Name;

                if (value != oldName)
                {
                    base.Name = value;

                    #pragma warning disable S2098 // False positive (missing the array index access check)
                    KeyChanged?.Invoke(this, oldName);
                    #pragma warning restore S2098
                }
            }
        }

        /// <summary>
        /// Built anew on each read from the parent chart's identifier and BlockAddress, so
        /// ParentChart must be set.
        /// </summary>
        internal BlockIdentifier BlockIdentifier => new BlockIdentifier(ParentChart.ChartIdentifier, BlockAddress);
        internal string ChartPosition { get; set; }
        internal int GenericCount { get; set; } = 0;

        /// <summary>
        /// The cast to ushort keeps only the low 16 bits, so a GenericCount of 65536 reads back as
        /// 0.
        /// </summary>
        ushort IBlock.GenericPinCount { get => (ushort)GenericCount; 
            set => GenericCount = value; }

        internal BlockType BlockType { get; set; }
        internal ushort PrevBlockAddress { get; set; }
        internal ushort BlockAddress { get; set; }

        internal bool HasGeneric
        {
            get
            {
                return BlockType.HasGeneric;
            }
        }

        /// <summary>
        /// Example: with parent connection string "A" sep "B" and block name "Blk", the result is
        /// sep "A" sep "B" sep "Blk", where sep is InternalModelConstants.s_CfcElementSeparator.
        /// </summary>
        internal string ConnectionString => $"{InternalModelConstants.s_CfcElementSeparator}{ParentChart.TiaConnectionString}{InternalModelConstants.s_CfcElementSeparator}{Name}";

        internal Dictionary<string /* pin name */, Pin> MapOfPin => m_MapOfPin;

        /// <summary>
        /// LocalSequencePosition starts at -1 until a position is assigned.
        /// </summary>
        public Block(Chart chart, BlockType blockType)
        {
            ParentChart = chart;
            BlockType = blockType;
            LocalSequencePosition = -1;
        }

        #region IEquatable
        /// <summary>
        /// The block type is compared by name only and the parent chart by ChartId only, so equal
        /// blocks may sit in different chart objects. Pins are compared as collections through
        /// AreListElementsEqual.
        /// </summary>
        public bool Equals(Block other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (!Equals(Name, other.Name))
                return false;
            if (!Equals(Comment, other.Comment))
                return false;
            if (!Equals(Author, other.Author))
                return false;
            if (!Equals(CreationDate, other.CreationDate))
                return false;
            if (!Equals(ChartPosition, other.ChartPosition))
                return false;
            if (!Equals(Version, other.Version))
                return false;
            if (!Equals(GenericCount, other.GenericCount))
                return false;
            if (!Equals(BlockType.Name, other.BlockType.Name))
                return false;
            if (!Equals(PrevBlockAddress, other.PrevBlockAddress))
                return false;
            if (!Equals(BlockAddress, other.BlockAddress))
                return false;
            if (!Equals(ChartPartitionNumber, other.ChartPartitionNumber))
                return false;
            if (!Equals(HasGeneric, other.HasGeneric))
                return false;
            if (!Equals(Position, other.Position))
                return false;
            if (!Equals(Size, other.Size))
                return false;
            if (!Equals(RunTimeGroupSetting, other.RunTimeGroupSetting))
                return false;
            if (!Equals(LocalSequencePosition, other.LocalSequencePosition))
                return false;
            if (!Equals(ParentChart.ChartId, other.ParentChart.ChartId))
                return false;

            if (ChartPartitionNumber.HasValue != other.ChartPartitionNumber.HasValue)
                return false;
            if (ChartPartitionNumber.HasValue)
            {
                if (ChartPartitionNumber.Value != other.ChartPartitionNumber.Value)
                    return false;
            }

            // an empty ListOfPin is allowed and equals null
            if (!InternalModelUtilities.AreListElementsEqual(MapOfPin.Values, other.MapOfPin.Values))
                return false;
            return true;
        }
        #endregion

        #region hashing
        /// <summary>
        /// XORs the listed values through HashCodeHelper; ConnectionString and ParentChart.ChartId
        /// both need ParentChart to be set.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {  Name, GenericCount, PrevBlockAddress, 
                BlockAddress, ChartPartitionNumber, ParentChart.ChartId,
                Comment, Author, CreationDate, ChartPosition, Version,
                ConnectionString,
                Position, Size, 
                RunTimeGroupSetting
            });
        }

        public override bool Equals(object obj)
        {
            var other = obj as Block;
            return other != null && Equals(other);
        }
        #endregion
        #region IDynamicKeyProvider

        public event EventHandler<string> KeyChanged;
        public string KeyProperty { get { return Name; } }
        #endregion

        /// <summary>
        /// For a generic pin type the counter is raised first and then appended: a type named "X"
        /// with GenericCount 2 yields pin "X3" and GenericCount 3. Dictionary.Add throws if a pin
        /// with that name already exists, and by then GenericCount has already been raised.
        /// </summary>
        public void CreatePin(PinType pinType)
        {
            var pin = new Pin(pinType) { Name = pinType.Name, PinState = InternalModel.InternalProperties.PinState.Pin };
            if (pinType.IsGeneric)
                pin.Name += ++GenericCount;
            pin.Block = this;
            MapOfPin.Add(pin.Name, pin);
        }

        /// <summary>
        /// Removes only the pin named after the generic pin type plus the current count, e.g. "X3"
        /// when GenericCount is 3. If no such pin exists, the count stays unchanged.
        /// BlockType.GenericPinType must be non-null.
        /// </summary>
        public void RemoveGenericPin()
        {
            if (m_MapOfPin.Remove($"{BlockType.GenericPinType.Name}{GenericCount}"))
                GenericCount--;
        }

        public IChart Chart
        {
            get { return ParentChart; }
        }

        internal IEnumerable<Pin> Pins => MapOfPin.Values;
        IEnumerable<IPin> IBlock.Pins => Pins;


        /// <summary>
        /// Returns null when this block is not of the requested type.
        /// </summary>
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IBlock
        {
            return this as TSoughtImplementation;
        }
    }
}
