namespace Siemens.MC.Drives.Dcc.DccLogic.Compile
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides compile data persistency by wrapping a chart containers compile result core map.
    /// </summary>
    internal class ChartContainerCompileDataPersistency : ICompileDataPersistency
    {
        /// <summary>
        /// Reference to a chart container's core map holding the compiled libs CF and CPRT.
        /// </summary>
        private readonly IDictionary<string, byte[]> m_CoreMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartContainerCompileDataPersistency"/> class.
        /// </summary>
        /// <param name="compileResultCoreMap">The compile result map of a particular chart container.</param>
        public ChartContainerCompileDataPersistency(IDictionary<string, byte[]> compileResultCoreMap)
        {
            // The caller's map is kept, not copied, so stored data appears in it directly.
            this.m_CoreMap = compileResultCoreMap;
        }

        /// <summary>
        /// Stores a binary in the container core map by its unique key.
        /// </summary>
        /// <param name="chartName">Name of the chart.</param>
        /// <param name="dataKey">The key under which the supplied data should be stored.</param>
        /// <param name="data">The data.</param>
        public void PersistCompileData(string chartName, string dataKey, byte[] data)
        {
            // Entries are keyed by dataKey alone; adding a key already present throws
            // ArgumentException.
            this.m_CoreMap.Add(dataKey, data);
        }
    }
}
