using Siemens.Automation.OMSPlus.Managed;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Oms
{
    /// <summary>
    ///     Provide additional functionality for the OMS SDK classes.
    /// </summary>
    internal static class SubscriptionAttributeReferenceExtension
    {
        /// <summary>
        /// Returns null instead of throwing when the access result flags a failure, lacks the valid
        /// flag, or reading the value fails.
        /// </summary>
        internal static Value GetTargetValue(this SubscriptionAttributeReference reference)
        {
            //Subscription attribute reference has unexpected result, not possible to use the value
            var result = reference.getAccessResult();
            // Mask 2 is checked before mask 1, so a failure gives null even when the valid flag is
            // set.
            if ((result & 2) != 0) // Value failure
                return null;

            if ((result & 1) == 0) // Not valid
                return null;

            var value = new Value();
            var error = reference.getTargetValue(ref value);
            if (error.Failed)
                return null;

            return value;
        }
    }
}
