namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling
{
    using global::System;

    /// <summary>
    /// This interface represents the block instance name info.
    /// </summary>
    internal interface IBlockInstanceNameInfo
    {
        /// <summary>
        /// Checks if block instance info conflicts with other.
        /// </summary>
        /// <param name="other">Other block instance name info</param>
        /// <returns>True if block instances conflicts. False otherwise</returns>
        bool ConflictsWith(IBlockInstanceNameInfo other);

        /// <summary>
        /// Checks if conflict with other block instance can be ruled out
        /// </summary>
        /// <param name="start">Start of the other block instance name</param>
        /// <returns>Returns true if two block instances cannot be in conflict.</returns>
        bool CanConflictBeRuledOut(string start);

        /// <summary>
        /// Gets block instance name hash.
        /// </summary>
        /// <returns>The block instance name hash</returns>
        string GetHash();
    }
}
