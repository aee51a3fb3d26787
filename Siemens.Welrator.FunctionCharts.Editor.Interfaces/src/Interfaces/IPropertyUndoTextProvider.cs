/*
 * Maps a property value to a multi-language undo text.
 */
using Siemens.Automation.Basics;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IPropertyUndoTextProvider
    {
        MultiLanguageString GetUndoText(object value);
    }
}
