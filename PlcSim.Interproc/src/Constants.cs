namespace PlcSim.Interproc
{
    public static class Constants
    {
        /// <summary>
        /// Shared by the compact view and the project view, so the taskbar groups their windows.
        /// </summary>
        public const string AppModelUserId = "Siemens.Welrator.PlcSim";
    }
}
