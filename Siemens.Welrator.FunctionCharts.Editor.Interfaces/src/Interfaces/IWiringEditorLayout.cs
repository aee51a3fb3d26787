/*
 * Read-only description of a layout: an Id of type object, a layout name, a default type string,
 * an EditorLayoutType and a description.
 */
using Siemens.Automation.Basics;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public interface IWiringEditorLayout
    {
        object Id { get; }
        string LayoutName { get; }
        string DefaultType { get; }
        EditorLayoutType LayoutType { get; }
        string Description { get; }
    }
}
