using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Pin decorator that defers setting the value to the cleanup phase.<br/>
    /// The value is skipped there if the pin is deleted or connected.
    /// </summary>
    public class PostCfcDeletionCorrectingPin : IPin
    {
        /// <summary>
        /// All members forward directly to this pin except the Value setter, which is the only
        /// deferred operation.
        /// </summary>
        private readonly IPin m_DecoratedPin;
        private readonly Action<Action> m_RunAgainDuringCleanup;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registerForCleanup">operationHandle.RunAgainDuringCleanup (take method group or a func with one argument of type Action)</param>
        /// <param name="decoratedPin">the pin to decorate</param>
        public PostCfcDeletionCorrectingPin(Action<Action> registerForCleanup, IPin decoratedPin)
        {
            m_DecoratedPin = decoratedPin ?? throw new ArgumentNullException(nameof(decoratedPin));
            // Both arguments are required; null throws at construction rather than later during
            // cleanup.
            m_RunAgainDuringCleanup = registerForCleanup ?? throw new ArgumentNullException(nameof(registerForCleanup));
        }

        #region Overrides of IPin

        /// <summary>
        /// Ispublished
        /// </summary>
        public bool IsPublished
        {
            get { return m_DecoratedPin.IsPublished; }
        }

        /// <summary>
        /// Parameter
        /// </summary>
        public IParameter Parameter
        {
            get { return m_DecoratedPin.Parameter; }
        }

        /// <summary>
        /// Is Input
        /// </summary>
        public bool IsInput
        {
            get { return m_DecoratedPin.IsInput; }
        }

        /// <summary>
        /// Min Value
        /// </summary>
        public object MinValue
        {
            get { return m_DecoratedPin.MinValue; }
        }

        /// <summary>
        /// Max Value
        /// </summary>
        public object MaxValue
        {
            get { return m_DecoratedPin.MaxValue; }
        }

        /// <summary>
        /// Default Value
        /// </summary>
        public object DefaultValue
        {
            get { return m_DecoratedPin.DefaultValue; }
        }

        /// <summary>
        /// Data Type
        /// </summary>
        public DccDataType DataType
        {
            get { return m_DecoratedPin.DataType; }
        }

        /// <summary>
        /// Connected Partners
        /// </summary>
        public IEnumerable<IConnectablePartner> ConnectedPartners
        {
            get { return m_DecoratedPin.ConnectedPartners; }
        }

        /// <summary>
        /// The I/O assignments
        /// </summary>
        public IEnumerable<IConnection> Connections
        {
            get { return m_DecoratedPin.Connections; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return m_DecoratedPin.Name; }
        }

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment
        {
            get { return m_DecoratedPin.Comment; }
            set { m_DecoratedPin.Comment = value; }
        }

        public IBlock Block
        {
            get { return m_DecoratedPin.Block; }
        }

        public IPinType PinType
        {
            get { return m_DecoratedPin.PinType; }
        }

        /// <summary>
        /// Unit
        /// </summary>
        public string Unit
        {
            get { return m_DecoratedPin.Unit; }
            set { m_DecoratedPin.Unit = value; }
        }

        /// <summary>
        /// Pin invisibility
        /// </summary>
        public bool IsInvisible
        {
            get { return m_DecoratedPin.IsInvisible; }
            set { m_DecoratedPin.IsInvisible = value; }
        }

        /// <summary>
        /// isForTest
        /// </summary>
        public bool IsForTest
        {
            get { return m_DecoratedPin.IsForTest; }
            set { m_DecoratedPin.IsForTest = value; }
        }

        /// <summary>
        /// If BICO
        /// </summary>
        public bool IsBico
        {
            get { return m_DecoratedPin.IsBico; }
        }

        public object Value
        {
            get
            {
                return m_DecoratedPin.Value;
            }

            set
            {
                // The value is captured now and applied only when cleanup runs, so reading Value
                // before then still returns the old value. Each set registers its own action.
                m_RunAgainDuringCleanup(() => SetValue(value));
            }
        }


        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IPin
        {
            // Tests the decorator first and then asks the decorated pin, so callers can still
            // reach a CfcPin under this wrapper.
            return this as TSoughtImplementation ?? m_DecoratedPin.PeelAs<TSoughtImplementation>();
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Just for (IntelliTrace) debugging help
        /// </summary>
        /// <returns>debugging info</returns>
        public override string ToString()
        {
            return ToDebugString();
        }


        /// <summary>
        /// Just for debugging help
        /// </summary>
        /// <returns>debugging info</returns>
        private String ToDebugString()
        {
            return "a PostCfcDeletionCorrectingPin decorating " + m_DecoratedPin.ToString();
        }

        /// <summary>
        /// Sets the value on the decorated pin, unless it is deleted or connected
        /// </summary>
        /// <param name="value">value</param>
        private void SetValue(object value)
        {
            // Only pins that expose IDeletable can be detected as deleted; any other pin goes on
            // to the connection check.
            bool result = m_DecoratedPin is IDeletable c && c.IsDeleted;
            if (result)
            {
                return;
            }

            // The check runs at cleanup time, not at set time, so a connection made after the set
            // still prevents the write.
            if (this.m_DecoratedPin.Connections.Any())
            {
                return;
            }

            // Uses the decorated pin's setter. For a CfcPin this can throw FailedResultException
            // while cleanup is running.
            m_DecoratedPin.Value = value;
        }

        #endregion
    }
}
