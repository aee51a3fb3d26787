namespace Siemens.Welrator.Testsuite.Common.Resources
{
    /// <summary>
    /// Product information of the test suite: the name and version the licence is asked for and the
    /// versions written into exported files.
    /// </summary>
    public static class GlobalInfo
    {
        public const string ProductName = "Testsuite";

        public const string ProductVersion = "2.0";

        public const string ProductVersionDisplayName = "V2.0";

        public const string DeploymentVersion = "2.0.0.0";

        public const string SchemaVersion = "2.0";
    }
}
