/*
 * Immutable IWiringEditorLayout value whose layout name also serves as its Id. The single-argument
 * constructor uses the default type as the name, with no description and the Default layout type.
 */
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class WiringEditorLayout : IWiringEditorLayout
	{
		public WiringEditorLayout(string layoutName, string defaultType, string description, EditorLayoutType type)
		{
			// A null layout name falls back to the default type, so LayoutName and Id are non-null
			// whenever defaultType is.
			LayoutName = layoutName ?? defaultType;
			DefaultType = defaultType;
			Description = description;
			LayoutType = type;
		}

		public WiringEditorLayout(string defaultType)
		{
			LayoutName = defaultType;
			DefaultType = defaultType;
			Description = null;
			LayoutType = EditorLayoutType.Default;
		}

		public object Id => LayoutName;

		public string LayoutName { get; }

		public string DefaultType { get; }

		public string Description { get; }

		public EditorLayoutType LayoutType { get; }
	}
}
