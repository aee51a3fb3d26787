using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Common attribute names
	/// </summary>
	public class CommonProperties
	{
		/// <summary>
		/// name of the attribute 'Name'
		/// </summary>
		public const string Name = "FunctionCharts.Name";
		/// <summary>
		/// name of the attribute 'Path'
		/// </summary>
		public const string Path = "FunctionCharts.Path";
		/// <summary>
		/// name of the attribute 'comment'
		/// </summary>
		public const string Comment = "FunctionCharts.Comment";
		/// <summary>
		/// name of the attribute 'comment' on instance or type
		/// </summary>
		public const string CommentInstanceOrType = "FunctionCharts.CommentInstanceOrType";
		/// <summary>
		/// name of the attribute 'task'
		/// </summary>
		public const string Task = "ControlFlow.Task";
		/// <summary>
		/// name of the attribute 'instance type name' or 'name'
		/// </summary>
		public const string CommentInstanceOrTypeOrName = "FunctionCharts.CommentInstanceOrTypeOrName";
		/// <summary>
		/// name of the attribute 'ConnectorName'
		/// </summary>
		public const string ConnectorName = "FunctionCharts.ConnectorName";
		/// <summary>
		/// name of the attribute 'SourceConnectorName'
		/// </summary>
		public const string SourceConnectorName = "FunctionCharts.SourceConnectorName";
		/// <summary>
		/// name of the attribute 'SinkConnectorName'
		/// </summary>
		public const string SinkConnectorName = "FunctionCharts.SinkConnectorName";
		/// <summary>
		/// name of the attribute 'NewConnectorName'
		/// </summary>
		public const string NewConnectorName = "FunctionCharts.NewConnectorName";
		/// <summary>
		/// name of the attribute 'Location'
		/// </summary>
		public const string Location = "FunctionCharts.Location";
		/// <summary>
		/// name of the attribute 'Size'
		/// </summary>
		public const string Size = "FunctionCharts.Size";
		/// <summary>
		/// name of the attribute 'Background'
		/// </summary>
		public const string Background = "FunctionCharts.Background";
		/// <summary>
		/// name of the attribute 'LineWidth'
		/// </summary>
		public const string LineWidth = "FunctionCharts.LineWidth";
		/// <summary>
		/// name of the attribute 'LineColor'
		/// </summary>
		public const string LineColor = "FunctionCharts.LineColor";
		/// <summary>
		/// name of the attribute 'Wallpaper'
		/// </summary>
		public const string Wallpaper = "FunctionCharts.WallpaperFile";
		/// <summary>
		/// name of the attribute 'WallpaperGamma'
		/// </summary>
		public const string Gamma = "FunctionCharts.WallpaperGamma";
		/// <summary>
		/// name of the attribute 'FontName'
		/// </summary>
		public const string Font = "FunctionCharts.Font";
		/// <summary>
		/// name of the attribute 'FontSize'
		/// </summary>
		public const string FontSize = "FunctionCharts.FontSize";
		/// <summary>
		/// name of the attribute 'FontStyle'
		/// </summary>
		public const string FontStyle = "FunctionCharts.FontStyle";
		/// <summary>
		/// name of the attribute 'Alignment'
		/// </summary>
		public const string Alignment = "FunctionCharts.Alignment";
		/// <summary>
		/// name of the attribute 'WordWrap'
		/// </summary>
		public const string AutoWrap = "FunctionCharts.AutoWrap";
		/// <summary>
		/// name of the attribute 'TextColor'
		/// </summary>
		public const string TextColor = "FunctionCharts.TextColor";
		/// <summary>
		/// name of the attribute 'BackColor'
		/// </summary>
		public const string BackColor = "FunctionCharts.BackColor";
		/// <summary>
		/// name of the attribute 'ForeColor'
		/// </summary>
		public const string ForeColor = "FunctionCharts.ForeColor";
		/// <summary>
		/// name of the attribute 'Address'
		/// </summary>
		public const string Address = "FunctionCharts.Address";
		/// <summary>
		/// name of the attribute 'Type'
		/// </summary>
		public const string Type = "FunctionCharts.Type";
		/// <summary>
		/// name of the attribute 'SectionType'
		/// </summary>
		public const string SectionType = "FunctionCharts.SectionType";
		/// <summary>
		/// name of the attribute 'SpecificHelp'
		/// </summary>
		public const string SpecificHelp = "FunctionCharts.SpecificHelp";
		/// <summary>
		/// This text describes the attribute but is an empty string for jump marks.
		/// </summary>
		public const string TargetTooltip = "Target.ObjectTooltip";
		/// <summary>
		/// name of the attribute 'GeneralHelp'
		/// </summary>
		public const string GeneralHelp = "FunctionCharts.GeneralHelp";
		/// <summary>
		/// Name of the attribute 'ValueFirstMember'
		/// </summary>
		public const string ValueFirstMember = "FunctionCharts.ValueFirstMember";
		/// <summary>
		/// Name of the attribute 'OfflineValueFirstMember'
		/// </summary>
		public const string OfflineValueFirstMember = "FunctionCharts.OfflineValueFirstMember";
		/// <summary>
		/// Name of the attribute 'UnitFirstMember'
		/// </summary>
		public const string UnitFirstMember = "FunctionCharts.UnitFirstMember";
		/// <summary>
		/// name of the attribute 'Icon'
		/// </summary>
		public const string Icon = "Icon";
		/// <summary>
		/// name of the attribute 'PageSize'
		/// </summary>
		public const string PageSize = "FunctionCharts.PageSize";
		/// <summary>
		/// name of the attribute 'Columns'
		/// </summary>
		public const string Columns = "FunctionCharts.Columns";
		/// <summary>
		/// name of the attribute 'Rows'
		/// </summary>
		public const string Rows = "FunctionCharts.Rows";
		/// <summary>
		/// name of the attribute 'MarginMode'
		/// </summary>
		public const string MarginMode = "FunctionCharts.MarginMode";
		/// <summary>
		/// name of the attribute 'MarginSizeLeft'
		/// </summary>
		public const string MarginSizeLeft = "FunctionCharts.MarginSize";
		/// <summary>
		/// name of the attribute 'MarginSizeRight'
		/// </summary>
		public const string MarginSizeRight = MarginSizeLeft;
		/// <summary>
		/// name of the attribute 'MarginTwoLines'
		/// </summary>
		public const string TwoLineMargin = "FunctionCharts.MarginTwoLine";

		/// <summary>
		/// name of the attribute 'ControlFlowPosition'
		/// </summary>
		public const string ControlFlowPosition = "ControlFlow.Position";
		/// <summary>
		/// name of the attribute 'InvisibleParams'
		/// </summary>
		public const string InvisibleParams = "FunctionCharts.InvisibleBlockParts";
		/// <summary>
		/// name of the attribute 'AddConnector'
		/// </summary>
		public const string AddConnector = "FunctionCharts.AddConnector";
		/// <summary>
		/// name of the attribute 'BlockEnable'
		/// </summary>
		public const string BlockEnable = "FunctionCharts.BlockEnable";
	}
}
