namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties
{
    /// <summary>
    /// The six different data types for properties.
    /// </summary>
    internal enum InternalPropertyType
    {
        /// <summary>
        /// Standard string property.
        /// </summary>
        String,

        /// <summary>
        /// Standard integer property.
        /// </summary>
        Integer,

        /// <summary>
        /// Standard float property.
        /// </summary>
        Real,

        /// <summary>
        /// Standard double property.
        /// </summary>
        Double,

        /// <summary>
        /// Standard GUID property.
        /// </summary>
        Guid,

        /// <summary>
        /// Standard boolean property.
        /// </summary>
        Bool
    }
}
