using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI
{
    /// <summary>
    /// Common activty to fetch child based on id
    /// </summary>
    public interface ITiaUiObject
    {
        /// <summary>
        /// Gets the id
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets browsable object
        /// </summary>
        IBrowsable BrowsableObject { get; }

        /// <summary>
        /// Children will be fetched based on id
        /// </summary>
        /// <param name="id">Id for child</param>
        /// <returns>Class holding browsable object</returns>
        ITiaUiObject GetChild(string id);
    }
}
