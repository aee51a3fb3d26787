namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The layout override names the editor kernel's layouts define (IWiringEditorLayoutOverride.GetOverrideName).
    /// </summary>
    internal static class KeyNames
    {
        public const string InsertPointer = "InsertPointer";
        public const string ForTestAndFromType = "ForTestAndFromType";
        public const string ForTest = "ForTest";
        public const string Connected = "Connected";
        public const string FromType = "FromType";
    }
}
