/*
 * Defines the type id and the Parent relation id (-1) for one micro type. Both are built once at
 * type initialization, and the class is public, so other assemblies can use them.
 */
#pragma warning disable
namespace Siemens.Welrator.FunctionCharts.PublicMicroModel
{
	using Siemens.Automation.MicroFrame;
	
	/// <summary>
	/// Micro type description for the Type 5305089
	/// </summary>
	public static class InterfaceLinkableData
	{
		public static readonly MicroTypeId TypeId = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateTypeId(5305089);
		
		public static class Relations
		{
			public static readonly MicroRelationId Parent = global::Siemens.Automation.MicroFrame.Internal.GeneratedCodeHelper.CreateRelationId(-1);
		}
	}
}
