/*
 * Contract that supplies a single override name as a string.
 */
namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IWiringEditorLayoutOverride
    {
        string GetOverrideName();
    }
}
