namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    /// Distinguishes the process which triggered the import operation. 
    /// </summary>
    public enum ImportProcess
    {
        /// <summary>
        /// PLUS format import
        /// </summary>
        PlusImport,

        /// <summary>
        /// Classic format  import
        /// </summary>
        ClassicImport,
        
        /// <summary>
        /// PLUS format import triggered by device copy
        /// </summary>
        PlusUpload,

        /// <summary>
        /// KnowHow Protection deactivation triggered by charts import
        /// </summary>
        KnowHowProtectionDeactivation,

        /// <summary>
        /// Classic format import triggered by device copy
        /// </summary>
        ClassicUpload,
        /// <summary>
        /// PLUS format import called through the API (Openness); runs as the PLUS import
        /// </summary>
        ImportViaApi,
    }
}
