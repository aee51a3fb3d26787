/*
 * Abstract base for anything a Connection can join. Each subclass supplies its connection text,
 * its own equality and a Chart link. DriveObjectId defaults to 0 unless a subclass overrides it.
 */
using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal abstract class ConnectablePartner : InternalObjectBase, IEquatable<ConnectablePartner>
    {
        #region Properties

        internal abstract string ConnectionString { get; }

        public abstract bool Equals(ConnectablePartner other);

        internal abstract Chart Chart { get; set; }

        #endregion

        #region virtual methods
        /// <summary>
        /// ExternalVariable overrides this to take the id from its BICO parameter reference.
        /// </summary>
        internal virtual UInt16 DriveObjectId { get { return 0; } }
        #endregion

    }
}
