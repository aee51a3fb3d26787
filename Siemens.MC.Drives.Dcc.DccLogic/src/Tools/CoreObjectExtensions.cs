namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Extension methods for core objects.
    /// </summary>
    internal static class CoreObjectExtensions
    {
        /// <summary>
        /// Compares the supplied object's persistence to object in this context.
        /// </summary>
        /// <param name="coreObject">One core object</param>
        /// <param name="otherCoreObject">The other core object</param>
        /// <returns>True if both persistences are equal else false</returns>
        internal static bool IsInTheSamePersistence(this ICoreObject coreObject, ICoreObject otherCoreObject)
        {
            // Both objects must be non-null; the result comes from Equals on their persistences,
            // so it depends on how Persistence defines equality.
            return coreObject.Persistence.Equals(otherCoreObject.Persistence);
        }
    }
}
