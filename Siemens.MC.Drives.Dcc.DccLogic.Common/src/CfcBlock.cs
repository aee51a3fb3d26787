using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Drawing = System.Drawing;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Adapts to a function block domain object, and takes care of the proper attribute access
    /// </summary>
    internal class CfcBlock : CfcObject, IBlock
    {
        private readonly IESObjectWrapperFactory m_ObjectFactory;

        /// <summary>
        /// Blocks suppress target system hooks by default, unlike CfcConnection.
        /// </summary>
        public CfcBlock(IDomainObject variableRoot, IESObjectWrapperFactory objectFactory, bool suppressTargetSystemHooks = true)
            : base(variableRoot, suppressTargetSystemHooks)
        {
            ArgumentForSQ.VerifyNotNull(variableRoot, nameof(variableRoot));
            ArgumentForSQ.VerifyNotNull(objectFactory, nameof(objectFactory));
            m_ObjectFactory = objectFactory;
        }

        public IChart Chart
        {
            get
            {
                // The block's grandparent is only a candidate chart. Any other object type yields
                // null rather than a wrong chart.
                var potentialChart = DomainObject.GetParent().GetParent();
                if (potentialChart.GetObjectType().Id != 6) //// "=CFC"
                {
                    return null;
                }

                // The factory passes itself as the contact so that objects reached from the chart
                // are built by the same, possibly decorating, factory.
                return m_ObjectFactory.CreateChart(potentialChart, m_ObjectFactory);
            }
        }

        /// <summary>
        /// Local block comment
        /// </summary>
        public string Comment
        {
            get { return Convert.ToString(GetAttribute(2)); }
            set
            {
                var result = SetAttribute(2, value);
                if (!result.IsOK)
                {
                    throw new FailedResultException(result);
                }
            }
        }

        /// <summary>
        /// Enumeration of pins.
        /// </summary>
        public IEnumerable<IPin> Pins
        {
            get
            {
                return DomainObjectTools
                    .EnumerateLinkedObjects(DomainObject, 502)
                    .Select(pin => m_ObjectFactory.CreatePin(pin));
            }
        }

        /// <summary>
        /// The number of instances of generic type pins for this block
        /// </summary>
        public UInt16 GenericPinCount
        {
            // Requires the wrapped object to implement IVariable, otherwise the cast throws
            // InvalidCastException. The count is read and written with a null first argument.
            get { return (UInt16)((IVariable)m_DomainObject).GetInstanceCount(null); }
            set
            {
                var result = ((IVariable)m_DomainObject).SetInstanceCount(null, value);
                if (!result.IsOK)
                {
                    throw new FailedResultException(result);
                }
            }
        }

        #region IBlock

        /// <summary>
        /// The name of the function or function block
        /// </summary>
        string IBlock.Name
        {
            // Reads the name straight from the domain object, but writes it through SetAttribute
            // so hook suppression applies. A rejected write throws FailedResultException.
            get { return DomainObject.Name; }
            set
            {
                var result = SetAttribute(1, value);
                if (!result.IsOK)
                {
                    throw new FailedResultException(result);
                }
            }
        }

        /// <summary>
        /// X position
        /// </summary>
        public int PositionX
        {
            get { return Position.X; }
            // Each coordinate setter reads the current point and writes back a whole Point.
            // Setting X and then Y therefore costs two reads and two writes on the invocation
            // object.
            set { Position = new Drawing.Point(value, Position.Y); }
        }

        /// <summary>
        /// Y position
        /// </summary>
        public int PositionY
        {
            get { return Position.Y; }
            set { Position = new Drawing.Point(Position.X, value); }
        }

        /// <summary>
        /// Partition number
        /// </summary>
        public byte PartitionId
        {
            get
            {
                // Partition id and position are stored on the linked invocation object, not on the
                // block. Convert.ToByte throws if the stored value lies outside 0..255.
                return Convert.ToByte(FunctionBlockInvocation.GetAttribute(24));
            }

            set
            {
                FunctionBlockInvocation.SetAttribute(24, value, m_TargetSystemHookSuppression);
            }
        }

        /// <summary>
        /// Return the implementation, if it matches the specified type. Otherwise return null.
        /// </summary>
        /// <typeparam name="TSoughtImplementation">The implementation type sought</typeparam>
        /// <returns>Same object or null</returns>
        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IBlock
        {
            return this as TSoughtImplementation;
        }

        /// <summary>
        /// The linked function block invocation object
        /// </summary>
        private IDomainObject FunctionBlockInvocation
        {
            // Fetched again on every access; nothing is cached.
            get { return m_DomainObject.GetLinkedObject(26501); }
        }

        /// <summary>
        /// Location of the function block invocation
        /// </summary>
        private Drawing.Point Position
        {
            get
            {
                // The unboxing cast requires the attribute to hold a System.Drawing.Point; null or
                // any other type throws.
                return (Drawing.Point)FunctionBlockInvocation.GetAttribute(18);
            }

            set
            {
                FunctionBlockInvocation.SetAttribute(18, value, m_TargetSystemHookSuppression);
            }
        }

        #endregion
    }
}
