/*
 * Exposes a trend view's properties to data binding: GetNames fixes which properties exist, and
 * CreateAdapter builds the adapter that reads or writes each one.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerTrendView : PropertyContainerDomain<IDomainObject>
	{
		public PropertyContainerTrendView(IDomainObject trendView) : base(trendView)
		{
		}

		/// <summary>
		/// The order here is the property order; each name needs a matching case in CreateAdapter,
		/// or it gets no adapter.
		/// </summary>
		protected override IEnumerable<string> GetNames()
		{
			string[] strArray = new string[7];
			strArray[0] = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
			strArray[1] = "DisplayReadOnly";
			strArray[2] = "Multiuser.IsMarked";
			strArray[3] = "Status";
			strArray[4] = "Message";
			strArray[5] = "Icon";
			strArray[6] = "FunctionCharts.TimeSpan";
			return strArray;
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			string item = name;
			if (item != null)
			{
				switch (item)
				{
				case "Siemens.Automation.ObjectFrame.ICoreAttributes.Name":
					return new PropertyAdapterDomain(name, Owner, 1, typeof(string), "UndoName");
				case "DisplayReadOnly":
				case "Multiuser.IsMarked":
				case "Status":
				case "Message":
					// These four are not stored on the domain object; they come from the object
					// frame of the mapped core object.
					return PropertyContainerBase.GetAdapterFromObjectFrame(name, Tools.MapToCoreObject(Owner));
				case "Icon":
					return new PropertyAdapterConstant(name, Owner, typeof(ImageResource), SharedResources.GetImage("IconTrendView"));
				case "FunctionCharts.TimeSpan":
					// The time span is stored in attribute 73001 as an int, goes through
					// TrendViewTimeSpanConverter and has its own undo text.
					return new PropertyAdapterDomainConv(name, Owner, 73001, typeof(int), "UndoTimeSpan", new TrendViewTimeSpanConverter());
				}
			}
			// Null or unknown names get no adapter.
			return null;
		}
	}
}
