using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;

namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Upgrade.Internal
{
    /// <summary>
    /// This interface is needed to export a callback which conditionally executes a specific pre-conversion step.
    /// </summary>
    public interface IConvertHook
    {
        /// <summary>
        /// Checks whether the CO is convertible and whether the precondition is fulfilled.
        /// </summary>
        /// <param name="objectToConvert">The object to determine whether the hook shall be included into conversion process.</param>
        /// <param name="conversionInfo">The conversion information.</param>
        /// <returns>true if the CO is convertible, else false.</returns>
        bool IsConvertedTestsuiteInstance(ICoreObject objectToConvert, IConvertInfo conversionInfo);        
    }
}
