/*
 * Represents a pin instance on a block in the internal model and exposes it through IPin. Most
 * type facts, such as data type, direction, default and limits, are not stored on the pin. They
 * are looked up on each access from the block's block type by pin name, with a fallback to the
 * block type's generic pin. The pin's own value is kept as a string and converted through the
 * looked-up data type. Its chart, drive object and connections are reached through Block and the
 * chart's container.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using AcxDataType = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.acxdatatype;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Pin : ConnectablePartner, IPin
    {
        public Pin()
        {
        }

        /// <summary>
        /// Copies the type's comment, default, unit, limits and visibility into the pin. Name and
        /// Block are not set here, and they must be set before any member that looks up PinType is
        /// used.
        /// </summary>
        public Pin(PinType pinType)
        {
            Comment = pinType.Comment;
            PinValue = pinType.Default;
            Unit = pinType.Unit;
            Min = pinType.Min;
            Max = pinType.Max;
            IsInvisible = pinType.IsInvisible;
        }

        #region IPin

        internal string DataType => PinType.DataType;

        internal Welrator.FunctionCharts.Logic.Interfaces.IecDataType IecDataType => PinType.IecDataType;

        /// <inheritdoc />
        public string Unit { get; set; }

        /// <inheritdoc />
        public bool IsInvisible { get; set; }

        /// <inheritdoc />
        public bool IsForTest { get; set; }

        /// <summary>
        /// True when the type's direction contains "Input"; a PinType built from a DcbPin uses
        /// "Input" or "Output".
        /// </summary>
        internal bool IsSink => PinType.Direction.Contains("Input");

        /// <inheritdoc />
        public bool IsBico => PinState == PinState.Bico;

        internal Parameter Parameter { get; set; }

        /// <inheritdoc />
        public string Comment { get; set; }

        /// <summary>
        /// Recomputed on every read, so any member built on it can throw XmlImportException when
        /// the block type has no matching pin type.
        /// </summary>
        internal PinType PinType => GetPinType();

        internal Block Block { get; set; }

        #endregion

        /// <inheritdoc />
        internal override string ConnectionString => $"{Block.ConnectionString}.{Name}";

        /// <summary>
        /// A pin has no chart of its own: reads and writes go to the owning block's ParentChart, so
        /// setting it changes the chart of the whole block.
        /// </summary>
        internal override Chart Chart
        {
            get
            {
                return Block.ParentChart;
            }
            set
            {
                Block.ParentChart = value;
            }
        }

        internal override ushort DriveObjectId => Chart.ChartContainer.DriveObject.DriveObjectId;

        /// <inheritdoc />
        public override bool Equals(ConnectablePartner? other)
        {
            if (other == null)
            {
                return false;
            }
            // Two partners are equal when their connection strings match. For example, if
            // Block.ConnectionString is "B1" and Name is "X", this pin's string is "B1.X", and any
            // partner giving "B1.X" is equal to it.
            return ConnectionString.Equals(other.ConnectionString);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return ConnectionString.GetHashCode();
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any partner, a Pin included, is compared by connection string only.
            if (obj is ConnectablePartner partner)
            {
                return Equals(partner);
            }
            return false;
        }

        internal string Default => PinType.Default;

        /// <inheritdoc />
        public object DefaultValue => PinType.DefaultValue;

        /// <inheritdoc />
        DccDataType IPin.DataType => DataTypeHelper.ConvertToDcc(IecDataType);

        /// <inheritdoc />
        IBlock IPin.Block => Block;

        /// <inheritdoc />
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IPin
        {
            if (this is TSoughtImplementation soughtImplementation)
            {
                return soughtImplementation;
            }
            return default;
        }

        /// <inheritdoc />
        IParameter IPin.Parameter => Parameter;

        /// <inheritdoc />
        public bool IsInput => IsSink;

        internal string PinValue { get; set; }

        /// <inheritdoc />
        public object Value
        {
            get
            {
                // The data type comes from IPin.DataType, which is the IEC type converted to DCC,
                // and is then turned into an ACX type. PinValue is parsed anew on each read, and
                // the setter stores the value formatted for that type.
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IPin).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, PinValue);
            }
            set
            {
                PinValue = DataTypeHelper.GetCFCStringStorageFormat(value, (this as IPin).DataType);
            }
        }

        /// <summary>
        /// Copied from the pin type by the constructor; MinValue and MaxValue read the pin type's
        /// limits, not these strings.
        /// </summary>
        internal string Min { get; set; }

        /// <inheritdoc />
        public object MinValue => PinType.MinValue;

        internal string Max { get; set; }

        /// <inheritdoc />
        public object MaxValue => PinType.MaxValue;

        /// <summary>
        /// The Bico and Parameter states both mark the pin as published, while IsBico checks for
        /// Bico alone.
        /// </summary>
        internal PinState PinState { get; set; }

        /// <inheritdoc />
        public bool IsPublished => PinState == PinState.Parameter || PinState == PinState.Bico;

        /// <inheritdoc />
        IPinType IPin.PinType => PinType;

        /// <summary>
        /// The other ends of the container's connections that start or end at this pin, those
        /// that are pins or other connectable partners of the chart API.
        /// </summary>
        IEnumerable<IConnectablePartner> IPin.ConnectedPartners
        {
            get
            {
                // Scans every connection of the chart's container and matches the ends by
                // reference. A connection from the pin to itself is yielded once, as its sink.
                foreach (Connection connection in Chart.ChartContainer.ConnectionSet)
                {
                    if (ReferenceEquals(connection.From, this) && connection.To is IConnectablePartner sink)
                    {
                        yield return sink;
                    }
                    else if (ReferenceEquals(connection.To, this) && connection.From is IConnectablePartner source)
                    {
                        yield return source;
                    }
                }
            }
        }

        /// <summary>
        /// Always empty: the internal model's connections are plain records of the import and
        /// have no chart object behind them that could be handed out (or deleted) as IConnection.
        /// </summary>
        IEnumerable<IConnection> IPin.Connections => Array.Empty<IConnection>();

        /// <summary>
        /// Get actual working pin type
        /// </summary>
        /// <returns>The actual working pintype</returns>
        /// <exception cref="XmlImportException"><see cref="XmlImportException"/></exception>
        private PinType GetPinType()
        {
            // Tries the exact name first. For a generic block type, a pin the utilities recognise
            // as generic then uses the pin type stored under GenericPinName. Anything else fails
            // the import with a DCC import error.
            if (Block.BlockType.MapOfPinType.TryGetValue(Name, out PinType pinType))
            {
                return pinType;
            }

            if (Block.BlockType.HasGeneric && InternalModelUtilities.IsGenericPin(this)
                                           && Block.BlockType.MapOfPinType.TryGetValue(Block.BlockType.GenericPinName, out pinType))
            {
                return pinType;
            }

            throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
        }

    }
}
