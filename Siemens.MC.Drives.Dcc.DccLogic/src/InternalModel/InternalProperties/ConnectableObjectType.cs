using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties
{
    /// <summary>
    /// Lists all object types being connectable at least in the DCC context.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Intended.")]
    internal enum ConnectableObjectType
    {
        /// <summary>
        /// This type is tied to the UBlockPin class.
        /// </summary>
        Pin,

        /// <summary>
        /// This type is tied to the UExternalVariable class.
        /// </summary>
        ExternalVariable,

        /// <summary>
        /// This type is tied to chart interfaces.
        /// </summary>
        ChartInterface,

        /// <summary>
        /// Type being currently unknown.
        /// </summary>
        Unknown
        
    }
}
