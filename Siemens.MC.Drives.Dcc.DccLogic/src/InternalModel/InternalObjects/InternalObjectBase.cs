/*
 * Common base giving internal model objects a name, a Guid, and a Context that starts as a fresh
 * object.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class InternalObjectBase
    {
        #region Fields and Interfaces

        public virtual string Name { get; set; }

        internal Guid Guid { get; set; }

        internal object Context { get; set; } = new object();
        #endregion

    }
}
