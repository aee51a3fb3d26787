using System;

namespace PlcSim.Pribevex {
    /// <summary>
    /// Thrown when the engineering API's install location is not registered, so its assemblies can't be loaded.
    /// </summary>
    class UnableToLoadEngineeringApiException : Exception {
        public UnableToLoadEngineeringApiException()
            : base("The engineering API is not installed: its path is missing from the registry.") {
        }
    }
}
