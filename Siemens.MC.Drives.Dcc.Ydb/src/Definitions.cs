#region Using directives



#endregion

namespace Siemens.MC.Drives.Dcc.Ydb
{
    /// <summary>
    /// YdbDefinitions enables interfacing with the main Ydb classes.
    /// </summary>
    public static class Definitions
    {
        /// <summary>
        /// Defines enum describing the parameter type (Input or Output).
        /// </summary>
        public enum ParameterType
        {
            /// <summary>
            /// Explicit values keep Input at 0 and Output at 1 if members are reordered.
            /// </summary>
            Input = 0,
            Output = 1,
        }
    }
}
