using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Oms
{
    /// <summary>
    ///     Collection extending methods for the OMS Subscription class.
    /// </summary>
    internal static class SubscriptionExtension
    {
        /// <summary>
        ///     Exposes the attributes of the subscription container as <see cref="IEnumerable{T}" />.
        /// </summary>
        internal static IEnumerable<SubscriptionAttributeReference> GetAttributes(this Subscription sub)
        {
            // This runs lazily, so nothing is read until enumeration. Cleanup runs on both the
            // empty path and the normal path, before dispose.
            using (var itr = sub.getAttributeReferenceIterator())
            {
                var attrRef = itr.Current;
                if (attrRef == null)
                {
                    itr.Cleanup();
                    yield break;
                }
                // If the first attribute was not transmitted, skip to the next transmitted one.
                // Otherwise clear its flag and yield it first.
                if (!attrRef.GetFlagTransmitted())
                    itr.AdvanceNextTransmitted(true);
                else // reset transmission flag
                    attrRef.SetFlagTransmitted(false);
                while ((attrRef = itr.Current) != null)
                {
                    yield return attrRef;
                    itr.AdvanceNextTransmitted(true);
                }
                itr.Cleanup();
            }
        }

        /// <summary>
        ///     Gets the EXscResultBytes value; which is the complete result buffer according to the TIS syntax.
        /// </summary>
        internal static byte[] GetResultBytes(this Subscription sub)
        {
            byte[] bytes = null;
            // SingleOrDefault throws if more than one attribute has AID 2695. With none, the
            // result is null.
            var resultVal = sub.GetAttributes()
                .Where(a => a.getTargetAID().AID == 2695)
                .Select(a => a.GetTargetValue())
                .SingleOrDefault();
            // resultVal is also null when GetTargetValue rejected the result, so this covers every
            // unusable case.
            if (resultVal == null || resultVal.ValType.ScalarVT != ScalarValueType.OSC_BYTE)
                return null; // no resultValue, byte type expected
            var err = resultVal.GetValue(ref bytes);
            if (err.Failed)
                throw new Exception();
            return bytes;
        }
    }
}
