namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Use this interface to set or unset bico or fixed values while keeping the last specific value.
    /// Note: all calls are changing the parameter sync state to out of sync.
    /// </summary>
    public interface IParameterStateModifier
    {
        /// <summary>
        /// Changes the bico connection to fixed (if existing) and does not change the last bico value while setting /unsetting the bico.
        /// If the bico source is not existing than it behaves like a  SetValue.
        /// If there is no bico connection then it changes the value to default value.
        /// </summary>
        void UnsetBico(IPin pin, bool silentSyncToSdr);

        /// <summary>
        /// Returns the last fixed value or the bico source value if there was a bico connection.
        /// </summary>
        /// <returns>The string value</returns>
        object GetValueToRestore(IPin pin);
    }
}
