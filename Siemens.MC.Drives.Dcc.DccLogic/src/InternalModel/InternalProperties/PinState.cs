using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties
{

    /// <summary>
    /// UI representation of direct connect semantic  
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Intended.")]
    internal enum PinState
    {
        /// <summary>
        /// Pin can be interconnected in a chart. No influence on parameter
        /// is triggered while active. Not defined by device and cannot be changed
        /// by the user. 
        /// </summary>
        Pin = 0,

        /// <summary>
        /// Pin cannot be interconnected. Device transfers the pin paramater's value.
        /// Not defined by device and cannot be changed by the user. 
        /// </summary>
        Parameter = 1,

        /// <summary>
        /// Pin cannot be interconnected. The pin parameter's value is set by a target signal. 
        /// Can be changed by the user (from Bico value to parameter) only.
        /// </summary>
        Bico
    }
}
