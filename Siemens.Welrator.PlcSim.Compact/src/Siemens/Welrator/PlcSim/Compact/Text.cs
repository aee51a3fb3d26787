namespace Siemens.Welrator.PlcSim.Compact
{
    /// <summary>
    /// The user-interface texts (Text.resx: English in the program itself, one satellite assembly
    /// per further language); DynamicLocalizedResourceLoader reads them by key under this name.
    /// </summary>
    public class Text
    {
    }
}
