namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
    using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

    /// <summary>
    /// Provides compile data persistency by wrapping the ACx DCC part access interface.
    /// </summary>
    internal class AcxDccPartDataCompileDataPersistency : ICompileDataPersistency
    {
        /// <summary>
        /// Reference to the parameter manager for the drive object.
        /// </summary>
        private readonly ParameterManager m_ParameterManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcxDccPartDataCompileDataPersistency"/> class.
        /// </summary>
        /// <param name="parameterManager">The DCC Part access interface.</param>
        public AcxDccPartDataCompileDataPersistency(ParameterManager parameterManager)
        {
            // The manager is kept as given; it decides where the data is stored.
            this.m_ParameterManager = parameterManager;
        }

        /// <summary>
        /// Stores a binary in the persistency by its unique key.
        /// </summary>
        /// <param name="chartName">Name of the chart.</param>
        /// <param name="dataKey">The key under which the supplied data should be stored.</param>
        /// <param name="data">The data.</param>
        public void PersistCompileData(string chartName, string dataKey, byte[] data)
        {
            // Unlike the chart container version, the chart name is passed on with the key.
            this.m_ParameterManager.StoreCompilationResultFile(chartName, dataKey, data);
        }
    }
}
