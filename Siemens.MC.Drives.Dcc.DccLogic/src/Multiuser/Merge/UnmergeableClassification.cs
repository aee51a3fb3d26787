/*
 * Classification that refuses every change: CanPendChange and CanProvideIdentity return false with
 * a null rationale, and CanPendChange also gives no alternative object.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Multiuser.Merge
{
    using System;
    using System.Collections.Generic;
    using Automation.Basics;
    using Automation.Multiuser.Classification;
    using Automation.ObjectFrame;
    using Siemens.MC.Drives.Dcc.Common.Utilities;

    /// <summary>
    /// Object classification for object containing non-mergeable parts.
    /// </summary>
    internal class UnmergeableClassification : IObjectClassification
    {
        /// <inheritdoc />
        public event EventHandler CanPendChangeInvalidated
        {
            // Handlers are passed to an empty sink and not kept, so this class never raises
            // CanPendChangeInvalidated.
            add
            {
                DummyFunctionForSQ.EmptyAddEvent(value);
            }

            remove
            {
                DummyFunctionForSQ.EmptyRemoveEvent(value);
            }
        }

        /// <inheritdoc />
        public bool CanPendChange(out MultilingualText rationale, out ICoreObject alternative)
        {
            rationale = null;
            alternative = null;
            return false;
        }

        /// <inheritdoc />
        public bool CanProvideIdentity(out MultilingualText rationale)
        {
            rationale = null;
            return false;
        }

        /// <inheritdoc />
        public IEnumerable<ICoreObject> GetDependentObjects()
        {
            // Callers must not ask this classification for dependent objects, because the call
            // always throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
