/*
 * Presents a trend view axis, backed by a core object, as an always-structured grid object. Min,
 * Max, Unit, Position, Mode and the core name are supported and editable. SectionType is supported
 * but read-only.
 */
using System.Collections;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class TrendViewGridObjectAxis : TrendViewGridObjectBase
	{
		public TrendViewGridObjectAxis(ICoreObject coreObject, string policy, IDomainGridObject parentItem, DomainGridCollectionCoreObjects parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
			: base(coreObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
		{
		}

		public override string GetTooltip(string attributeId)
		{
			switch (attributeId)
			{
				case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
					// A missing container, a missing adapter or a non-string value gives null
					// here, whereas other ids give an empty string.
					return PropertyContainer?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue as string;
			}
			return string.Empty;
		}

		public override bool IsAttributeSupported(string attributeId)
		{
			switch (attributeId)
			{
				case "FunctionCharts.Min":
				case "FunctionCharts.Max":
				case "FunctionCharts.Unit":
				case "FunctionCharts.Position":
				case "FunctionCharts.Mode":
				case "FunctionCharts.SectionType":
				case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
					return true;

				default:
					return false;
			}
		}

		public override bool IsAttributeReadOnly(string attributeId)
		{
			// SectionType is supported but falls into the default branch, so it is read-only like
			// any unknown id.
			switch (attributeId)
			{
				case "FunctionCharts.Min":
				case "FunctionCharts.Max":
				case "FunctionCharts.Unit":
				case "FunctionCharts.Position":
				case "FunctionCharts.Mode":
				case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
					return false;

				default:
					return true;
			}
		}

		public override bool IsStructured
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns an empty array rather than null, so callers always get a list they can
		/// enumerate.
		/// </summary>
		public override IList GetSupportedAttributeValues(string attributeId)
		{
			return new string[0];
		}
	}
}
